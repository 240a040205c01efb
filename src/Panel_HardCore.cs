/*
 * Confirmation popup for starting a hard mode run with a ticket. SetInfo shows the player's ticket
 * count and offers the start button, or with no tickets hides it and shows zero counts in red. OK
 * starts the run through the server when connected, or loads the battle scene locally otherwise.
 */
using UnityEngine;

public class Panel_HardCore : MonoBehaviour
{
    Transform thisTransform;

    UILabel m_labelTitle;
    UILabel m_labelExplain;
    UISprite m_spriteTicket;
    UILabel m_labelHave;
    UILabel m_labelHaveCount;
    UILabel m_labelUse;
    UILabel m_labelUseCount;

    UIButton m_buttonOk;
    UIButton m_buttonCancel;
    /// <summary>
    /// Cancel button x position taken from the layout, restored whenever tickets are available.
    /// </summary>
    float m_CanelPosX;

    void Awake()
    {
        thisTransform = transform;

        m_labelTitle = Helper.GetFindChildrenComponent<UILabel>(thisTransform, "Label_Title");
        m_labelExplain = Helper.GetFindChildrenComponent<UILabel>(thisTransform, "Label_Explain");
        m_buttonOk = Helper.GetFindChildrenComponent<UIButton>(thisTransform, "Button_Ok");
        UILabel Title = Helper.GetFindChildComponent<UILabel>(m_buttonOk.transform, "Label");
        Title.text = Helper.GetUIString("HardCore_Use");

        m_buttonCancel = Helper.GetFindChildrenComponent<UIButton>(thisTransform, "Button_Cancel");
        Title = Helper.GetFindChildComponent<UILabel>(m_buttonCancel.transform, "Label");
        Title.text = Helper.GetUIString("Button_Cancel");
        m_CanelPosX = m_buttonCancel.transform.localPosition.x;

        m_spriteTicket = Helper.GetFindChildrenComponent<UISprite>(thisTransform, "Sprite_TicketInfo");
        m_labelHave = Helper.GetFindChildrenComponent<UILabel>(m_spriteTicket.transform, "Label_Have");
        m_labelHaveCount = Helper.GetFindChildrenComponent<UILabel>(m_spriteTicket.transform, "Label_Have_Count");
        m_labelUse = Helper.GetFindChildrenComponent<UILabel>(m_spriteTicket.transform, "Label_Use");
        m_labelUseCount = Helper.GetFindChildrenComponent<UILabel>(m_spriteTicket.transform, "Label_Use_Count");

        m_labelTitle.text = Helper.GetUIString("HardCore_Title");
        m_labelHave.text = Helper.GetUIString("HardCore_Have");
        m_labelUse.text = Helper.GetUIString("HardCore_Use");
    }

    public void SetInfo()
    {
        if (Singleton<MyAccount>.Instance.HardCoreTicket > 0)
        {
            m_labelExplain.text = Helper.GetUIString("HardCore_Yes");
            m_labelHaveCount.text = Singleton<MyAccount>.Instance.HardCoreTicket.ToString("#,##0");
            // The display always shows a cost of one ticket.
            m_labelUseCount.text = "1";

            m_buttonOk.gameObject.SetActive(true);
            m_buttonCancel.transform.localPosition = new Vector3(m_CanelPosX, m_buttonCancel.transform.localPosition.y, 0.0f);
        }
        else
        {
            m_labelExplain.text = Helper.GetUIString("HardCore_No");
            // [FF0000] is NGUI colour markup, so the zero shows in red.
            m_labelHaveCount.text = "[FF0000]0";
            m_labelUseCount.text = "[FF0000]0";

            m_buttonOk.gameObject.SetActive(false);
            // With OK hidden, Cancel moves to a fixed x of 275.
            m_buttonCancel.transform.localPosition = new Vector3(275.0f, m_buttonCancel.transform.localPosition.y, 0.0f);
        }
    }

    /* delegate 함수 */
    public void OnClick_Ok()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        // Online, the server request carries the current character index. Offline, the hard mode
        // level is set to 1 and the battle scene loads directly. The panel hides either way.
        if (NetworkManager.IsConnectServer)
        {
            Singleton<NetworkManager>.Instance.Send_HardCoreStart(Singleton<MyCharacter>.Instance.GetCurrentCharIndex());
        }
        else
        {
            Singleton<MyAccount>.Instance.BattleHardInfo.SetCurLevel(1);
            Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Battle_HardCore);
        }

        thisTransform.gameObject.SetActive(false);
    }

    public void OnClick_Cancel()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        thisTransform.gameObject.SetActive(false);
    }
}
