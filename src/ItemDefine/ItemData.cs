/*
 * Defines the item constants and the plain stat structs: enums for equipment slots, item kinds,
 * option and stat types, currencies and set prefixes, plus value-type holders for per-slot stats
 * and for summed equipment totals. Several enums take their numbers from other enums.
 * e_ItemEquipType shifts e_ItemKind and e_ItemArmorType reuses e_EquipPartType, so renumbering a
 * source enum silently changes its dependents.
 */
using UnityEngine;
using DBDefine;
using ObjectDefine;

namespace ItemDefine
{
	#region Const
	/// <summary>
	/// Max (8) counts the slots 0–7, and Unknown (9) sits past it.
	/// </summary>
	public enum e_EquipPartType
	{
		Weapon	= 0,
		Head	= 1,
		Hand	= 2,
		Outfit	= 3,
		Pants	= 4,
		Shoes	= 5,
		Ring	= 6,
		Amulet	= 7,
		Max		= 8,
		Unknown	= 9,
	}

	/// <summary>
	/// Each value shifts e_ItemKind left by 4 bits: Weapon is 16, ArmUp and ArmLo are both 32, and
	/// Accessory is 48.
	/// </summary>
	public enum e_ItemEquipType
	{
		Weapon		= ((int)e_ItemKind.Weapon   << 4),
		ArmUp		= ((int)e_ItemKind.Armor    << 4),
		ArmLo		= ((int)e_ItemKind.Armor    << 4),
		Accessory	= ((int)e_ItemKind.Accessory << 4),
	}

	/// <summary>
	/// 256 and 512 sit above the 4-bit-shifted kind values (at most 48), so the two sets of values
	/// do not share bits.
	/// </summary>
	public enum e_ItemEquipable
	{
		Equipable	= (1<<8),
		Unable		= (2<<8),
	}

	/// <summary>
	/// The numbers are copied from e_EquipPartType, and Body takes Hand's value of 2.
	/// </summary>
	public enum e_ItemArmorType
	{
		Head	= (int)e_EquipPartType.Head,
		Body	= (int)e_EquipPartType.Hand,
		Outfit	= (int)e_EquipPartType.Outfit,
		Pants	= (int)e_EquipPartType.Pants,
		Shoes	= (int)e_EquipPartType.Shoes,
		Unknown	= 6,
	}

	public enum e_ItemAccType
	{
		Ring = 1,
		Amulet = 2,
	}

	public enum e_ItemEtcType
	{
		Potion = 1,
		Bullet = 2,
		SellOnly = 3,
		Material = 4,
		EventMaterial = 5,
		Misc = 6,
		Max = 7,
	}

	public enum e_ItemOptionType
	{
		None = 0,
		UpLoAtk_Percent,
		UpLoAtk_Const,
		UpperAtk_Percent,
		UpperAtk_Const,
		LowerAtk_Percent,
		LowerAtk_Const,
		HP_Percent,
		HP_Const,
		UpLoDef_Percent,
		UpLoDef_Const,
		UpperDef_Percent,
		UpperDef_Const,
		LowerDef_Percent,
		LowerDef_Const,
		UpLoGuardProb_Percent,
		UpperGuardProb_Percent,
		LowerGuardProb_Percent,
		CriticalProb,
		DoubleCriticalProb,
	}

	public enum e_ItemStatType
	{
		Common = 0,
		Weapon = 1,
		ArmorUpper = 2,
		Outfit = 3,
		ArmorLower = 4,
		Amulet = 5,
		Ring = 6,
	}

	/// <summary>
	/// Max equals Etc (4), so ExCombo (5) lies above Max and a loop bounded by Max leaves it out.
	/// </summary>
	public enum e_ItemKind
	{
		Neutrality	= 0,
		Weapon		= 1,
		Armor		= 2,
		Accessory	= 3,
		Etc			= 4,
		ExCombo		= 5,
		Max			= Etc,
	}

	public enum e_ItemLocationType
	{
		Equip = 0,
		Inventory,
		BuyItem,
	}

	public enum e_UpgradeMode
	{
	    None = 0,
        Reinforce,
        Grade,
	}

	public enum e_MoneyType
	{
		Gold = 0,
		Diamond,
		PsyPowder,
		PsyEssence,
		Currency,
		Max,
	}

	/// <summary>
	/// Max is 3, the number of prefixes, not one past the last value of 62.
	/// </summary>
	public enum e_SetItemPrefix
	{
		Sky = 60,
		Balanced = 61,
		Earth = 62,
		Max = 3,
	}
	#endregion

	#region structs
	public struct AmuletStatInfo
	{
		public ulong UpperAtk;
		public ulong LowerAtk;
		public float DoubleCritical;
	}

	public struct ArmorStatInfo
	{
		public ulong Def;
		public float DefProb;
	}

	public struct WeaponStatInfo
	{
		public ulong UpperAtk;
		public ulong LowerAtk;
		public float Critical;
	}

	public struct OutfitStatInfo
	{
		public ulong UpperDef;
		public ulong LowerDef;
	}

	public struct RingStatInfo
	{
		public long HP;
		public float UpperDefProb;
		public float LowerDefProb;
	}

	public struct ItemBaseStats
	{
		public int Str;
		public int Dex;
		public int Dur;
		public int Luc;
	}

	public struct OptionInfo
	{
		public int BuffOptionIndex;
		public e_ItemOptionType Type;
		public int Var;
		public int Value;

		public ItemOptionInfo DBInfo;
	}

	public struct EquipStat
	{
		public ulong TotalUpAtk;
		public ulong TotalLoAtk;
		public ulong TotalUpDef;
		public ulong TotalLoDef;
		public long TotalHP;
		public float TotalUpGuard;
		public float TotalLoGuard;
		public float TotalCri;
		public float TotalDCri;
	}
	#endregion

}
