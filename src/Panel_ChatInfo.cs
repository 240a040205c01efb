/*
 * Shows a chat window whose single label accumulates lines drained from ChatManager's shared
 * message list. Update, and Open when the window is shown, append every queued message and then
 * clear the list, trimming the oldest line whenever the text reaches 1020 characters. OnOk echoes
 * the player's own line locally, sends it through ChatManager, and allows at most one send per two
 * seconds.
 */
using UnityEngine;

public class Panel_ChatInfo : MonoBehaviour
{
    private Transform thisTransform;

    private UILabel     m_labelTitle;
    private UILabel     m_ChatLabel;
    private UIInput     m_Input;
    private UILabel     m_labelOkButton;

    public bool IsSend { get; set; }    

    /// <summary>
    /// Earliest time, in milliseconds, at which OnOk accepts the next send; it is 0 until the first
    /// send, so that one always passes.
    /// </summary>
    private long        starttime;

    private void Awake()
    {
        thisTransform = transform;

        m_labelTitle = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        m_labelTitle.text = Helper.GetUIString("NickName_Title");

        m_ChatLabel = Helper.GetFindChildComponent<UILabel>(thisTransform, "ScrollView/ChatLabel");
        m_ChatLabel.text = string.Empty;

        m_Input = Helper.GetFindChildComponent<UIInput>(thisTransform, "Input");
        if (m_Input != null)
        {
            m_Input.defaultText = string.Empty;
            m_Input.value = string.Empty;
        }        

        m_labelOkButton = Helper.GetFindChildrenComponent<UILabel>(thisTransform, "Button_Ok/Label_ButtonOk");
        if (m_labelOkButton != null)
        {
            m_labelOkButton.text = Helper.GetUIString("Button_Ok");
        }
    }
    private void Update()
    {
        if (Singleton<ChatManager>.Instance.m_listMessage.Count > 0)
        {
            for (int i = 0; i < Singleton<ChatManager>.Instance.m_listMessage.Count; ++i)
            {
                m_ChatLabel.text += "[-]" + Singleton<ChatManager>.Instance.m_listMessage[i] + "\n";

                // Cuts everything up to and including the first newline, the oldest line, once the
                // text reaches 1020 characters; one line is cut per appended message.
                if(m_ChatLabel.text.Length >= 1020)
                {
                    m_ChatLabel.text = m_ChatLabel.text.Substring(m_ChatLabel.text.IndexOf("\n") + 1);
                }
            }
        }

        // Cleared after draining so each queued message is appended once.
        Singleton<ChatManager>.Instance.m_listMessage.Clear();
    }
    public void Open()
    {
        TouchScreenKeyboard.hideInput = true;

        if (Singleton<ChatManager>.Instance.m_listMessage.Count > 0)
        {
            for (int i = 0; i < Singleton<ChatManager>.Instance.m_listMessage.Count; ++i)
            {
                m_ChatLabel.text += "[-]" + Singleton<ChatManager>.Instance.m_listMessage[i] + "[-]\n";

                if (m_ChatLabel.text.Length >= 1020)
                {
                    m_ChatLabel.text = m_ChatLabel.text.Substring(m_ChatLabel.text.IndexOf("\n") + 1);
                }
            }
        }

        Singleton<ChatManager>.Instance.m_listMessage.Clear();
    }

    public void OnOk()
    {
        string strMsg = m_Input.value.Trim();

        if (strMsg.Length == 0)
            return;

        // Ticks count 100 ns, so Ticks / 10000 is milliseconds; a send within 2000 ms of the
        // previous one is ignored and the input is kept.
        if ((System.DateTime.Now.Ticks / 10000) < starttime)
            return;

        // 사운드
        Singleton<SoundManager>.Instance.UIClickSound();

        // Square brackets are stripped only from the local echo so typed text is not read as NGUI
        // markup; the trimmed text with brackets is what gets sent.
        string message = strMsg.Replace("[", string.Empty).Replace("]", string.Empty);
        m_ChatLabel.text += "[-]" + Singleton<MyAccount>.Instance.Nickname + " : " + message + "[-]\n";
        
        // 채팅 메세지 보내기
        Singleton<ChatManager>.Instance.SendChattingMessage(strMsg);

        m_Input.value = string.Empty;
        if (m_ChatLabel.text.Length >= 1020)
        {
            m_ChatLabel.text = m_ChatLabel.text.Substring(m_ChatLabel.text.IndexOf("\n") + 1);
        }

        starttime = (System.DateTime.Now.Ticks / 10000) + 2000;
    }

    public void OnClose()
    {
        // 사운드
        Singleton<SoundManager>.Instance.UIClickSound();

        thisTransform.gameObject.SetActive(false);
    }
}
