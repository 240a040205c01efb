/*
 * Collects the player's nickname. Awake localizes the labels and clears the error text. OnOk,
 * which input submit also reaches, checks the length and sends the name to the server once. If the
 * account already has a nickname, OK moves on to the character scene instead. SetErrorMessage and
 * NickNameCreated let other code report the result on this panel.
 */
using UnityEngine;

public class Panel_NickName : MonoBehaviour
{
	Transform thisTransform = null;

	/// <summary>
	/// Set after the first request so that repeated OK presses do not send again; nothing in this
	/// class resets it.
	/// </summary>
	public bool IsSend
	{
		set;
		get;
	}

	UILabel m_labelTitle = null;
	UILabel m_lbaelExplain = null;
	UIInput m_Input = null;
	UILabel m_labelError = null;
	UILabel m_labelOkButton = null;

	private void Awake()
	{
		thisTransform = transform;

		m_labelTitle = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
		m_labelTitle.text = Helper.GetUIString("NickName_Title");

		m_lbaelExplain = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Explain");
		m_lbaelExplain.text = Helper.GetUIString("NickName_Explain");

		m_Input = Helper.GetFindChildComponent<UIInput>(thisTransform, "Input");
		if (m_Input != null)
		{
			m_Input.defaultText = Helper.GetUIString("NickName_Input");
		}

		m_labelError = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Error");
		m_labelError.text = string.Empty;

		m_labelOkButton = Helper.GetFindChildrenComponent<UILabel>(thisTransform, "Label_ButtonOk");
		if (m_labelOkButton != null)
		{
			m_labelOkButton.text = Helper.GetUIString("Button_Ok");
		}
	}

	public void OnOk()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		if (Singleton<MyAccount>.Instance.Nickname == string.Empty)
		{
			// Names shorter than two characters show an error. For example, "A" has Length 1 and
			// is rejected, while "AB" passes.
			if (m_Input.value.Length < 2)
			{
				m_labelError.text = Helper.GetUIString("NickName_Error_Over2Char");
			}
			else
			{
				if (false == IsSend)
				{
					//NickName
					Singleton<NetworkManager>.Instance.Send_NickName(m_Input.value);
					IsSend = true;
				}
			}
		}
		else
		{
			Singleton<UIManager>.Instance.ChangeCharacterScene();
		}
	}

	public void OnSubmit_InputNickname()
	{
		OnOk();
	}

	public void SetErrorMessage(string strMsg)
	{
		m_labelError.text = strMsg;
	}

	public void NickNameCreated()
	{
		m_labelTitle.text = Helper.GetUIString("NickName_Succeed");
		m_labelError.text = Helper.GetUIString("NickName_Succeed_Explain");
	}
}
