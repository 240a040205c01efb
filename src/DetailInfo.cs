/*
 * Groups three labels for one detail row: the name, the current value and the maximum value.
 */
using UnityEngine;

public struct DetailInfo
{
	public UILabel m_Label;
	public UILabel m_Value;
	public UILabel m_MaxVal;
}
