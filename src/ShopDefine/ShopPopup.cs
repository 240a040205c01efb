/*
 * Declares the shop's menu, tab, mode and state enums. Most start at 0 and end with a Max count,
 * but e_ShopKind and e_MiscType start at 1, so their Max is one more than their member count.
 */
using UnityEngine;
using TextFx;
using DBDefine;
using ObjectDefine;
using NetworkDefine;
using ItemDefine;
using ResourceDefine;

namespace ShopDefine
{
	public enum e_ShopMenuType
	{
		Equipment = 0,
		Misc,
		Money,
		Max,
	}
	public enum e_SellMenu
	{
		Weapon = 0,
		Armor,
		Accessory,
		Misc,
		Max,
	}
	public enum e_WeponMenu
	{
		Knuckle = 0,
		Claw,
		Sword,
		Max,
	}

	public enum e_ArmorMenu
	{
		Clothes = 0,
		Top,
		Glove,
		Bottom,
		Shoes,
		Max,
	}
	public enum e_AccessoryMenu
	{
		Ring = 0,
		Amulet,
		Max,
	}
	public enum e_ComboMenu
	{
		Basic = 0,
		Chase,
		Speacial,
		Pose,
		Max,
	}
	public enum e_MoneyMenu
	{
		Gold = 0,
		Powder,
		Max,
	}
	public enum e_CashMenu
	{
		Crystal = 0,
		Max,
	}

	public enum e_ShopMode
	{
		Buy = 0,
		Sell,
	}

	/// <summary>
	/// Values 1 to 4 leave 0 unused, so a default-initialised e_ShopKind matches no member.
	/// </summary>
	public enum e_ShopKind
	{
		Equipment = 1,
		Misc,
		Combo,
		Money,
		Max,
	}

	public enum e_ExComboState
	{
		None = 0,
		InUse,
		Owned,
		CanBuy,
		CantBuy,
		Max,
	}

	public enum e_Equipment
	{
		Weapon = 0,
		Armor,
		Accesory,
	}

	public enum e_MiscType
	{
			Buff = 1,
			Event,
			Material,
			Max,
	}
}
