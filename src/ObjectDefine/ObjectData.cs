/*
 * Declares the object, character, monster, combo, body-part, pool and socket enums shared across
 * gameplay code. Each one numbers from 0 and ends with a Max equal to the count of the members
 * before it, so Max can size arrays or bound loops.
 */
using UnityEngine;
using ItemDefine;
using DBDefine;

namespace ObjectDefine
{
	#region Const
	public enum e_ObjectType
	{
		None = 0,
		Player,
		OtherPlayer,
		Monster,
		DropItem,
		Projectile,
		Max,
	}

	public enum e_PlayerType
	{
		Lexi = 0,
		Sherin,
		Max,
	}

	public enum e_ObjectSetType
	{
		Default = 0,
		Set_1,
		Set_2,
		Set_3,
		Set_4,
		Set_5,
		Set_6,
		Set_7,
		Set_8,
		Set_9,
		Set_10,
		Max,
	}

	public enum e_MonsterLevel
	{
		Normal = 0,
		MiddleBoss,
		Boss,
		SceneBoss,
		Max,
	}

	public enum e_KnockComboType
	{
		KnockUp		= 0,
		KnockDown	= 1,
		KnockBack	= 2,
		Max			= 3,
	}

	public enum e_DefaultActionType
	{
		/// <summary>
		/// Normal0 to Normal2 are consecutive, so a normal step index of 0–2 maps straight to a
		/// member. Counter and Finish follow at 3 and 4.
		/// </summary>
		Normal0		= 0,
		Normal1		= 1,
		Normal2		= 2,
		Counter		= 3,
		Finish		= 4,
		Max			= 5,
	}

	public enum e_ObjectPartsType
	{
		/// <summary>
		/// None takes 0, so the real parts run from 1 to 11 and Max (12) counts None as well.
		/// </summary>
		None	= 0,
		Hair,
		Face,
		Body,
		ArmL,
		ArmR,
		HandL,
		HandR,
		LegL,
		LegR,
		FootL,
		FootR,
		Max,
	}

	public enum e_ObjectPoolType
	{
		None = 0,
		Effect,
		Character,
		Stage,
		GUI,
        Etc,
		Weapon,
		Max,
	}

	public enum e_SocketType
	{
		None	= 0,
		Head,
		Body,
		Breast_L,
		Breast_R,
		Center,
		Hip,
		Hand_L,
		Hand_R,
		Elbow_L,
		Elbow_R,
		Knee_L,
		Knee_R,
		Back,
		Foot_L,
		Foot_R,
		HeadOn,
		Weapon_L,
		Weapon_R,
		Max,
	}
	#endregion
}
