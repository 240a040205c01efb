using UnityEngine;

/// <summary>
/// Event banner of the battle screen. ChatManager passes each server notice with its order: 10 for
/// scheduled events, 0 for item drops. A notice stays for a few seconds; while it shows, a notice
/// of a lower order does not replace it.
/// </summary>
public class UserEvent : MonoBehaviour
{
	const float		SHOW_TIME		= 5.0f;

	UILabel			m_labelMessage	= null;
	int				m_iOrder		= 0;
	float			m_fEndTime		= 0.0f;

	public void OnInit(string strMessage, int Order)
	{
		if (gameObject.activeSelf && Order < m_iOrder)
			return;

		if (m_labelMessage == null)
			m_labelMessage = Helper.GetFindChildComponent<UILabel>(transform, "Label");

		if (m_labelMessage != null)
			m_labelMessage.text = strMessage;

		m_iOrder	= Order;
		// Real time, so a paused game does not keep the banner up.
		m_fEndTime	= Time.realtimeSinceStartup + SHOW_TIME;

		gameObject.SetActive(true);
	}

	void Update()
	{
		if (Time.realtimeSinceStartup >= m_fEndTime)
		{
			m_iOrder = 0;
			gameObject.SetActive(false);
		}
	}
}
