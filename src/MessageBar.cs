/*
 * Shows one message in a bar that starts hidden. ShowMessage restarts the attached tween from its
 * beginning on each call, and a click stops the tween and hides the bar at once.
 */
using UnityEngine;

public class MessageBar : MonoBehaviour
{
    UILabel m_Message;
    UITweener m_FadeOutTween;

    void Awake()
    {
        m_Message = Helper.GetFindChildrenComponent<UILabel>(transform, "Label");
        m_FadeOutTween = GetComponent<UITweener>();

        this.gameObject.SetActive(false);
    }

    public void ShowMessage(string strMsg)
    {
        gameObject.SetActive(true);

        m_Message.text = strMsg;
        m_FadeOutTween.ResetToBeginning();
        m_FadeOutTween.PlayForward();
    }

    public void HideMessage()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClick()
    {
        m_FadeOutTween.enabled = false;
        HideMessage();
    }
}
