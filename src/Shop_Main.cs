/*
 * Controls the shop window. Awake finds the second menu, result and multi-buy panels and hides the
 * window. Popup shows the window through the popup manager and selects a menu. Close asks the
 * popup manager to close the window, and Execute does the teardown. Buy results and failures go to
 * the result panel, and the menu is told of each purchase.
 */
using UnityEngine;

public class Shop_Main : MonoBehaviour, IEscProcessor 
{
    private UILabel m_Message;
    public Shop_SecondMenu Menu { get; private set;  }

    public Shop_Result Result { get; private set; }

    public Shop_MultiBuy MultiBuy { get; private set; }


    void Awake() {
        GameObject goSecondMenu = this.transform.FindChild("2ndMenu").gameObject;
        this.Menu = goSecondMenu.GetComponent<Shop_SecondMenu>();
        this.Result = Helper.GetFindChildComponent<Shop_Result>(transform, "ShopResultPanel");
        this.MultiBuy = Helper.GetFindChildrenComponent<Shop_MultiBuy>(transform, "ShopMultiBuyPanel");

        Transform trTitle = transform.FindChild("TitleImg");

        UILabel title = Helper.GetFindChildComponent<UILabel>(trTitle, "Caption");
        title.text = Helper.GetUIString("Title_Shop");

        m_Message = Helper.GetFindChildComponent<UILabel>(trTitle, "Message");
        // The window starts hidden; only Popup activates it.
        this.gameObject.SetActive(false);
        this.IsCallRebirth = false;
    }

    public void Start () {
	
	}

    public void OnDestroy()
    {
    }
    public void OnClickCloseBtn()
    {
        Singleton<SceneLoadingManager>.Instance.LoadScene( GameDefine.e_SceneType.Battle );
    }

    /// <summary>
    /// The grade effect plays only for equipment results. The menu is notified even when no result
    /// panel was found.
    /// </summary>
    public void ShowBuyResult( long MyGold, int OptionIndex = 0, ItemDefine.Equip equipItem = null )
    {
        if (Result != null)
        {
            Result.ShowBuyResult(MyGold, OptionIndex, equipItem);
        }

        if( equipItem != null )
        {
            UI.Menu.PlayItemGradeEffect(equipItem.Grade);
        }

        Menu.OnBuyItem();
    }

    public void ShowBuyFail( int MoneyType )
    {
        Result.ShowBuyFail(MoneyType);
    }

    public void OnEscProcess()
    {
        // Escape goes to the popup manager first. Only when that returns false does the shop load
        // the battle scene.
        if (!Singleton<UIPopupManager>.Instance.OnEscProcess())
        {
            OnClickCloseBtn();
        }
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    public void Popup( ShopDefine.e_ShopMenuType Type = ShopDefine.e_ShopMenuType.Money )
    {
        _Popup();
        Menu.SetMenu(Type );
    }

    private void _Popup()
    {
        BattlePopup_UI battlePopup = UI.BattlePopup;
        battlePopup.CheckActive();
        // Activation and the push onto the popup stack happen only while the window is hidden, so
        // calling Popup again on an open window just switches the menu.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            Singleton<UIPopupManager>.Instance.PushPopupUI(this);
        }

        m_Message.text = Helper.GetUIString("Shop_Advice");

        //이벤트, 액션, 라벨, 값
        GoogleAnalyticsController.Instance.EventLog("Shop", "Open", "Window", 1);

    }

    public bool IsCallRebirth { get; set; }
    public ObjectDefine.BaseCharacterInfo TargetCharInfo { get; set; }

    public void Close()
    {
        Singleton<UIPopupManager>.Instance.Close(this);
    }

    private void _Close()
    {
        // 부활창 기다리고 있다면 
        BattleObject _Player = Singleton<ObjectManager>.Instance.CurrentPlayer;
        // The rebirth popup is shown again only when IsCallRebirth is set and the player is dead
        // with the AI at StageEnd. The flag is then cleared, so later closes skip this.
        if ( _Player != null && _Player.IsDead
             && _Player.GetAIState() == AIDefine.e_AIState.StageEnd
             && IsCallRebirth == true
             && UI.BattlePopup != null )
        {
            UI.BattlePopup.SetActiveRebirth(true);
            IsCallRebirth = false;
        }

        Singleton<NetworkManager>.Instance.Send_BuffStatus();

        UI.ShopResult.OnClickOk();

        this.gameObject.SetActive(false);
    }

    public void Execute()
    {
        _Close();
    }
}
