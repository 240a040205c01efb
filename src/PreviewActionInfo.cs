/*
 * Holds an action table index and three preview move steps.
 */
using UnityEngine;

public class PreviewActionInfo
{
	public int ActionTableIndex;
	public PreviewMoveActionInfo[] MoveUnit = new PreviewMoveActionInfo[3];
}
