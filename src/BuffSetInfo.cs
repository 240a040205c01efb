/*
 * Plain data record for a buff set with a time limit and three buff slots.
 */
using UnityEngine;

public class BuffSetInfo
{
	public int Index;
	public float fMaxTime;
	public string strIconName;
	public bool IsTimeLimit;
	public BaseBuff[] Buff = new BaseBuff[3];
}
