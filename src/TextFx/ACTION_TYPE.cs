/*
 * Lists TextFx action kinds: an animation sequence (0) or a break (1).
 */
using UnityEngine;

namespace TextFx
{
	public enum ACTION_TYPE
	{
		ANIM_SEQUENCE,
		BREAK,
	};

}
