/*
 * Describes one preview move: its clip, clip length, end count and playback speed.
 */
using UnityEngine;

public class PreviewMoveActionInfo
{
	public int MoveIndex;
	public AnimationClip Clip;
	public float ClipLength;
	public int EndCount;
	public float AniSpeed = 1.0f;
}
