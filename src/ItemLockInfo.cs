/*
 * Ties the sUID string to a lock flag and an ItemDefine location type for one item.
 */
using UnityEngine;

public struct ItemLockInfo
{
	public string sUID;
	public bool Lock;
	public ItemDefine.e_ItemLocationType Location;
}
