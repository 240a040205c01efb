/*
 * Wraps just one value label for an option stat row, with no name label.
 */
using UnityEngine;

public struct OptionStatInfo
{
	public UILabel m_Value;
}
