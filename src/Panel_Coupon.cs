/*
 * Coupon entry popup. Awake fills the localized labels, OK sends the typed code to the server, and
 * Cancel hides the panel. SetErrorMsg writes into the error label, which starts empty.
 */
using UnityEngine;

public class Panel_Coupon : MonoBehaviour
{
    Transform thisTransform;

    UIInput m_inputCoupon;
    UILabel m_labelError;

    void Awake()
    {
        thisTransform = transform;

        UILabel Title = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        Title.text = Helper.GetUIString("Coupon_Title");

        m_inputCoupon = Helper.GetFindChildComponent<UIInput>(thisTransform, "Input");
        m_inputCoupon.defaultText = Helper.GetUIString("Coupon_Input");
        m_labelError = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Error");
        m_labelError.text = string.Empty;

        Transform trans;
        trans = Helper.FindChild(thisTransform, "BtnOK");
        Title = Helper.GetFindChildComponent<UILabel>(trans, "Label");
        Title.text = Helper.GetUIString("Option_CouponOk");

        trans = Helper.FindChild(thisTransform, "BtnCancel");
        Title = Helper.GetFindChildComponent<UILabel>(trans, "Label");
        Title.text = Helper.GetUIString("Option_CouponCancel");
    }

    /* public 함수 */
    public void SetInfo()
    {
        // Fills the input with the same localized text used as its placeholder.
        m_inputCoupon.value = Helper.GetUIString("Coupon_Input");
    }

    /* delegate 함수 */
    public void OnClick_Ok()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        // Sends the current input value unchanged and leaves the panel open.
        Singleton<NetworkManager>.Instance.Send_UseCoupon(m_inputCoupon.value);
    }

    public void OnClick_Cancel()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        thisTransform.gameObject.SetActive(false);
    }

    public void SetErrorMsg(string str)
    {
        m_labelError.text = str;
    }
}
