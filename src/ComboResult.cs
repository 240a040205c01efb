/*
 * A popup that reports a learning result, optionally with a diamond cost row. Init finds its child
 * labels and sprites once and fills their text from UI strings. Both Show overloads open it: one
 * shows and formats the cost, the other hides the cost row and works only in the battle scene.
 * Opening activates the object and pushes it to UIPopupManager; OK closes through that manager,
 * while Execute only deactivates it.
 */
using UnityEngine;

public class ComboResult : MonoBehaviour , IEscProcessor
{
    UILabel m_Title;
    UILabel m_MessageLabel;
    UISprite m_SpriteLine;
    UISprite m_CashIcon;
    UILabel m_Cash;

    /// <summary>
    /// Guards Init so the child lookups and text setup run once, whichever of Awake or Open comes
    /// first.
    /// </summary>
    bool m_binit = false;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        if (!m_binit)
        {
            m_Title = Helper.GetFindChildComponent<UILabel>(transform, "Label_Title");
            m_MessageLabel = Helper.GetFindChildComponent<UILabel>(transform, "Label_Message");
            m_SpriteLine = Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Line");
            m_CashIcon = Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Cash");
            m_CashIcon.spriteName = ItemHelper.GetMoneyIconName(ItemDefine.e_MoneyType.Diamond);
            m_Cash = Helper.GetFindChildComponent<UILabel>(transform, "Label_Cash");
            SetUIString();
            m_binit = true;
        }       
    }


    public void SetUIString()
    {
        m_Title.text = Helper.GetUIString("HardCoreResult_Title");
        m_MessageLabel.text = Helper.GetUIString("Combo_LearnResult");

        UILabel okText = Helper.GetFindChildrenComponent<UILabel>(this.transform, "Label");
        if (okText != null)
            okText.text = Helper.GetUIString("Button_Ok");
    }

    void Open()
    {
        // Unity runs Awake only when the object first becomes active, so Show may be called before
        // Awake has run.
        Init();
        // Pushing only when inactive keeps repeated Show calls from adding the popup to the
        // manager twice.
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            Singleton<UIPopupManager>.Instance.PushPopupUI(this);
        }
    }

    public void Show(int CashCost)
    {
        Open();
        
        m_SpriteLine.gameObject.SetActive(true);
        m_CashIcon.gameObject.SetActive(true);
        m_Cash.gameObject.SetActive(true);

        // For example, 1234567 shows as "1,234,567" under an English culture.
        m_Cash.text = CashCost.ToString("#,##0");        
    }

    public void Show()
    {
        // Outside the battle scene this overload does nothing.
        if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Battle)
            return;

        Open();

        m_SpriteLine.gameObject.SetActive(false);
        m_CashIcon.gameObject.SetActive(false);
        m_Cash.gameObject.SetActive(false);
    }


    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnClickOk()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        Singleton<UIPopupManager>.Instance.Close(this);  
    }    

    public void Execute()
    {
        this.Close();
    }
}
