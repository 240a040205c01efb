/*
 * Enumerates resource path categories and material types. Both start at 0 and end with a Max count
 * sentinel.
 */
using UnityEngine;

namespace ResourceDefine
{
	public enum e_PathType
	{
		Material_Body = 0,
		Material_Cloth,
		Material_Hair,
		Material_Effect,
		Material_Weapon,
		
		
		Prefab_Monster,
		Prefab_Character,
		Prefab_Effect,
		Prefab_Sound,
		Prefab_Weapon,
		Prefab_UI,

		Sound,
		Texture,
		Font,
		Max,
	}

	public enum e_MaterialType
	{
		Body = 0,
		Hair,
		Cloth,
		Max,
	}
}
