/*
 * Pairs a name label with a value label for one character stat row.
 */
using UnityEngine;

public struct CharacterStatInfo
{
	public UILabel m_Label;
	public UILabel m_Value;
}
