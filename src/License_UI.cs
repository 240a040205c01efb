/*
 * Shows a license panel with two agreement sections and a notification toggle, and keeps the OK
 * button disabled until both agreements are checked. Awake localizes the labels, clears all three
 * check bits and hides the panel. Open shows the panel and loads the texts for the current
 * language into the two sections. SetCheck updates one bit and re-evaluates the button, and
 * OnClickOKBtn closes the panel once bits 0 and 1 are set and stores the notification choice.
 */
using System.Collections;
using UnityEngine;

public class License_UI : MonoBehaviour
{
    private UIButton m_OkBtn;
    UIToggle m_ToggleNotification;
    /// <summary>
    /// Two sections: index 0 holds the terms and index 1 the agreement, and Open passes these same
    /// indices to SetInfo.
    /// </summary>
    private License_AgreementInfo[] m_LicenseInfo = new License_AgreementInfo[2];
    /// <summary>
    /// Bits 0 and 1 are the two required agreements and bit 2 is the notification toggle; all three
    /// start false.
    /// </summary>
    private BitArray Checks = new BitArray(3);

    void Awake()
    {
        Transform trans = this.transform.FindChild("Panel_License");

        m_OkBtn = Helper.GetFindChildrenComponent<UIButton>(trans, "OKBtn");
        UILabel label = Helper.GetFindChildComponent<UILabel>(m_OkBtn.transform, "Label");
        label.text = Helper.GetUIString("Button_Ok");

        m_LicenseInfo[0] = Helper.GetFindChildrenComponent<License_AgreementInfo>(trans, "AccessTerms");
        m_LicenseInfo[1] = Helper.GetFindChildrenComponent<License_AgreementInfo>(trans, "AgreementInfo");

        Transform tfTitle = trans.FindChild("InfoBg");

        label = Helper.GetFindChildComponent<UILabel>(tfTitle, "Label_Terms");
        label.text = Helper.GetUIString("Title_Terms");

        label = Helper.GetFindChildComponent<UILabel>(tfTitle, "Label_Agreement");
        label.text = Helper.GetUIString("Title_Agreement");

        m_ToggleNotification = Helper.GetFindChildComponent<UIToggle>(trans, "CheckNotification");

        label = Helper.GetFindChildComponent<UILabel>(m_ToggleNotification.transform, "Label");
        label.text = Helper.GetUIString("Notification_Agreement");

        Checks.SetAll(false);
        m_OkBtn.isEnabled = false;

        // The panel starts hidden, so it appears only when Open is called.
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);

        string szLICENSE = string.Empty;
        string szAGREEMENT = string.Empty;

        // A language not matched below leaves both keys empty, and the empty strings are still
        // passed to SetInfo.
        switch (MyPlayerPrefs.LoadLanguageType())
        {
            case (int)GameOption.e_Language.Kor:
                {
                    szLICENSE = "License_Kor";
                    szAGREEMENT = "Agreement_Kor";
                }
                break;
            case (int)GameOption.e_Language.Eng:
                {
                    szLICENSE = "License_Eng";
                    szAGREEMENT = "Agreement_Eng";
                }
                break;
            case (int)GameOption.e_Language.China:
                {
                    szLICENSE = "License_Chi";
                    szAGREEMENT = "Agreement_Chi";
                }
                break;
            case (int)GameOption.e_Language.Jpn:
                {
                    szLICENSE = "License_Jpn";
                    szAGREEMENT = "Agreement_Jpn";
                }
                break;
        }

        m_LicenseInfo[0].SetInfo(0, szLICENSE);
        m_LicenseInfo[1].SetInfo(1, szAGREEMENT);
    }

    public void SetCheck(int ix, bool bCheck)
    {
        // BitArray.Set throws ArgumentOutOfRangeException for an ix outside 0 to 2.
        Checks.Set(ix, bCheck);

        // Only bits 0 and 1 decide the button. For example, SetCheck(0, true) alone leaves it
        // disabled, and a following SetCheck(1, true) enables it; bit 2 never changes it.
        if (IsEnable())
            m_OkBtn.isEnabled = true;
        else
            m_OkBtn.isEnabled = false;
    }

    public bool IsEnable()
    {
        return (Checks.Get(0) && Checks.Get(1));
    }

    #region UIButtonMessage Event
    public void OnClickOKBtn()
    {
        // If the agreements are not both checked, the panel stays open, but the notification
        // preference below is still written.
        if (Checks.Get(0) && Checks.Get(1))
            gameObject.SetActive(false);

        // The "push" preference becomes 1 when the toggle bit is set and 0 otherwise.
        if (Checks.Get(2))
        {
            PlayerPrefs.SetInt("push", 1);
        }
        else if (Checks.Get(2) == false)
        {
            PlayerPrefs.SetInt("push", 0);
        }
    }

    public void OnChangeValue()
    {
        // Copies the toggle's current value into bit 2, which affects only the stored preference
        // and not the OK button.
        SetCheck(2, m_ToggleNotification.value);
    }
    #endregion UIButtonMessage Event
}
