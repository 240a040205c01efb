/*
 * Holds a stat's name, value and after-value labels together with an arrow sprite.
 */
using UnityEngine;

public struct ItemStatInfo
{
	public UILabel m_Label;
	public UILabel m_Value;
	public UILabel m_AfterValue;
	public UISprite m_Arrow;
}
