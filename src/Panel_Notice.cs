/*
 * Notice popup whose title is localized in Awake and then extended with a subtitle from the
 * caller. Tapping the image opens the shop on its money tab and hides the popup; the close button
 * only hides it.
 */
using UnityEngine;

public class Panel_Notice : MonoBehaviour 
{
    Transform thisTransform = null;

    UILabel m_TitleLable = null;

    private void Awake()
    {
        thisTransform = transform;

        m_TitleLable = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        m_TitleLable.text = Helper.GetUIString("Event_Title");

        Transform btnTr = thisTransform.FindChild("CloseBtn");
        UILabel closeLabel = Helper.GetFindChildComponent<UILabel>(btnTr, "Label");
        closeLabel.text = Helper.GetUIString("Button_Close");
    }

    public void SetInfo(string title)
    {
        // Appends to the current title text, so each call adds another suffix: two calls with A
        // and B give "T - A - B".
        m_TitleLable.text = Helper.GetAppendString("{0} - {1}", m_TitleLable.text, title);
    }

    #region Click

    public void OnClick_Image()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        UI.ShopUI.Popup(ShopDefine.e_ShopMenuType.Money);

        thisTransform.gameObject.SetActive(false);
    }

    public void OnClickCloseBtn()
    {
        thisTransform.gameObject.SetActive(false);
    }

    #endregion
}
