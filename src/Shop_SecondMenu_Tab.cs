/*
 * Caches a shop tab's toggle, sprite and child label in Awake, so later calls can set its text,
 * show or hide it, and switch its toggle.
 */
using UnityEngine;

public class Shop_SecondMenu_Tab : MonoBehaviour 
{
	public UIToggle ToggleBtn { get; private set; }
	private UISprite m_TabImg;
	private UILabel m_Label;

	private void Awake()
	{
		ToggleBtn = GetComponent<UIToggle>();
		m_Label = Helper.GetFindChildComponent<UILabel>(transform, "Label");
		m_TabImg = GetComponent<UISprite>();
	}

	/// <summary>
	/// The text is set even when bShow is false and the tab is hidden.
	/// </summary>
	public void SetTabLabel(string Label, bool bShow = true)
	{
		m_Label.text = Label;
		gameObject.SetActive(bShow);
	}

	public void Show(bool bShow = true) { gameObject.SetActive(bShow); }
	public void Toggle(bool bToggle = true) { ToggleBtn.value = bToggle; }
}
