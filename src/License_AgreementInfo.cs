/*
 * One agreement entry on the license screen: a checkbox plus scrollable text loaded from
 * Resources, reporting its checked state by ID.
 */
using UnityEngine;

public class License_AgreementInfo : MonoBehaviour
{
    private UIToggle m_Check;
    private UILabel m_CheckLabel;
    private UILabel m_Text;

    private int ID;

    // Use this for initialization
    void Awake()
    {
        m_Check = Helper.GetFindChildComponent<UIToggle>(this.transform, "Check");
        m_CheckLabel = Helper.GetFindChildComponent<UILabel>(m_Check.transform, "Label");

        Transform tr = transform.FindChild("ScrollView");
        m_Text = Helper.GetFindChildComponent<UILabel>(tr, "Label");
    }

    /// <summary>
    /// ID 0 uses the terms checkbox label and any other ID uses the agreement label. If the named
    /// text asset is missing, the text label is left as it was.
    /// </summary>
    public void SetInfo(int Id, string strFileName)
    {
        ID = Id;
        if (ID == 0)
            m_CheckLabel.text = Helper.GetUIString("Check_Terms");
        else
            m_CheckLabel.text = Helper.GetUIString("Check_Agreement");

        TextAsset textAsset = Resources.Load(strFileName) as TextAsset;
        if (textAsset != null)
        {
            m_Text.text = textAsset.text;
        }
    }

    /// <summary>
    /// Forwards this entry's ID and checkbox value to the license UI.
    /// </summary>
    public void OnChangeValue()
    {
        UI.LicenseUI.SetCheck(ID, m_Check.value);
    }
}
