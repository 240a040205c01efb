/*
 * Runs a popup where the player picks an equipment grade threshold for auto-selling and turns
 * auto-sell on or off. Awake sets the localized labels, wires the six grade buttons to
 * OnClickFilter and hides the panel. Popup shows the panel and loads the account's saved choice.
 * Close saves the choice to the account, and when auto-sell is on it removes items from the
 * current character's inventory and sends the grade to the server; otherwise it sends 0.
 */
using UnityEngine;

// 일정 품질 이하의 장비는 자동으로 판매한다.
public class Panel_AutoSell : MonoBehaviour, IEscProcessor
{
    static int MAX_GRADE;

    UIButton[]              m_GradeBtn = new UIButton[6];
    Button_AutoSell[]       m_GradeBtnScript = new Button_AutoSell[6];
    UIToggle                m_ApplyBtn;
    UIToggle                m_DontApplyBtn;
    /// <summary>
    /// Holds a grade, not a button index: grade equals index plus two.
    /// </summary>
    int                     Selected = 0;
    
    void Awake()
    {
        // Localize
        Transform title = transform.FindChild("TitleImg");
        UILabel label = Helper.GetFindChildComponent<UILabel>(title, "Caption");
        label.text = Helper.GetUIString("Title_AutoSell");

        label = Helper.GetFindChildComponent<UILabel>(transform, "Select");
        label.text = Helper.GetUIString("AutoSell_SelectGrade");

        label = Helper.GetFindChildComponent<UILabel>(transform, "Desc");
        label.text = Helper.GetUIString("AutoSell_Desc");

        m_ApplyBtn = Helper.GetFindChildComponent<UIToggle>(transform, "ApplyOn");
        m_DontApplyBtn = Helper.GetFindChildComponent<UIToggle>(transform, "ApplyOff");

        label = Helper.GetFindChildComponent<UILabel>(m_ApplyBtn.transform, "Label");
        label.text = Helper.GetUIString("Button_Apply");

        label = Helper.GetFindChildComponent<UILabel>(m_DontApplyBtn.transform, "Label");
        label.text = Helper.GetUIString("Button_NotApply");

        Transform gradeRoot = transform.FindChild("GradeRoot");
        for (int i = 0; i < 6; ++i)
        {
            m_GradeBtnScript[i] = Helper.GetFindChildComponent<Button_AutoSell>(gradeRoot, Helper.GetAppendString("Filter{0}", i));
            m_GradeBtn[i] = Helper.GetFindChildComponent<UIButton>(gradeRoot, Helper.GetAppendString("Filter{0}", i));
            label = Helper.GetFindChildComponent<UILabel>(m_GradeBtn[i].transform, "Label");
            // The text keys are offset by two so that Filter0 shows the text for grade 2, matching
            // the index-to-grade mapping.
            label.text = Helper.GetUIString(Helper.GetAppendString("AutoSell_Grade{0}", i + 2));

            EventDelegate EventDel = new EventDelegate(this, "OnClickFilter");
            // The parameter order must match OnClickFilter(int, UIButton), so each button passes
            // its own index.
            EventDel.parameters[0].value = i;
            EventDel.parameters[1].value = m_GradeBtn[i];
            EventDelegate.Set(m_GradeBtn[i].onClick, EventDel);
        }

        // The panel stays hidden until Popup activates it.
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        SelectGrade(Selected);
    }

    // 선택한 단계 이하의 장비는 자동으로 판매한다.


    // Popup
    public void Popup()
    {
        // The panel is pushed to the popup manager only when it was inactive, so calling Popup
        // twice does not register it twice.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            Singleton<UIPopupManager>.Instance.PushPopupUI(this);
        }

        if (Singleton<MyAccount>.Instance.IsAutoSell == true)   m_ApplyBtn.value = true;
        else m_DontApplyBtn.value = true;

        SelectGrade(Singleton<MyAccount>.Instance.GetAutoSellGrade());
        
    }

    // Select Grade
    public void SelectGrade(int Grade)
    {
        int SelectIndex = Grade - 2;
        // A grade below 2 gives a negative index and falls back to the default. For example, Start
        // passes the initial 0, which gives -2 and selects grade 2.
        if (SelectIndex >= 0)   OnClickFilter(SelectIndex, m_GradeBtn[SelectIndex]);
        else    SetDefault();
    }

    // Set to Default
    public void SetDefault()
    {
        OnClickFilter(0, m_GradeBtn[0]);
    }

    // Filter Onclick
    public void OnClickFilter(int iBtn, UIButton Btn)
    {
        for (int i = 0; i < 6; ++i)
        {
            // Highlights every button up to the clicked one. For example, iBtn 3 lights Filter0 to
            // Filter3 and sets Selected to 5.
            m_GradeBtnScript[i].SelectBtn((i <= iBtn));
        }
        Selected = iBtn + 2;
    }

    // Cancel
    void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void Close()
    {
        Singleton<MyAccount>.Instance.SetAutoSell(Selected, m_ApplyBtn.value);
        if (m_ApplyBtn.value == true)
        {
            // Remove Item Immediatly
            CharInventory Inven = Singleton<MyInventory>.Instance.GetInventory(Singleton<MyCharacter>.Instance.CurrentCharInfo.CharacterUID);
            // The inventory removal uses the same Selected grade that was just saved.
            Inven.RemoveItem(Selected);
            UI.EquipInven.RefreshInven();
            Singleton<NetworkManager>.Instance.Send_ItemSetAutoSell(Selected);
        }
        else
        {
            Singleton<NetworkManager>.Instance.Send_ItemSetAutoSell(0);
        }

        Singleton<UIPopupManager>.Instance.Close(this);
    }

    public void Execute()
    {
        // The Esc key only hides the panel, so nothing is saved or sent, unlike Close.
        OnClose();
    }
}
