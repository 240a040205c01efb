/*
 * Holds one equipment stat row as name and value labels plus a separate sprite field, m_Diff.
 */
using UnityEngine;

public struct EquipStatInfo
{
	public UILabel m_Label;
	public UILabel m_Value;
	public UISprite m_Diff;
}
