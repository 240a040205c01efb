// Part of the server stand-in (stubs/GameServer): the combo packets. comboboxlv / pvpcomboboxlv (combo slot use
// rate up for gold), combotree (a hero's researched combos, or its special combos), unlock (start researching a
// tree node), unlocknow (finish the research for cash), comboequip (a researched combo into a slot),
// excomboequip (a special combo into an extra slot, 0 = take it out).
// Rules, from the client and its tables:
// - A slot raise costs slotboxgoldinfo's price of the slot's current whole rate and adds one whole rate, up to 90
//   (ComboSlotInfo.IsMaxRate); b_max keeps raising while the gold lasts (MyAccount.UpdateGoldCostSlotProbability).
// - unlock: the node's parents researched, the hero's level, i_GoldRequired gold and i_PointRequired points;
//   the research takes i_TimeRequired minutes (0 = done at once, l_Time 1).
// - unlocknow: Helper.GetCompleteCost of the research time left, in cash.
// - Special combos are owned per hero (Account.AddSpecialCombo, called by the shop's buyitem); a MiscInfo row with
//   that i_ComboId and i_Type 4-8 names its extra slot 2-6 (ComboTree_SpecialSlot.UpdateExSlot).
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;

namespace GameServer
{
	partial class Account
	{
		/// <summary>Special combos (MiscInfo i_ComboId) each hero owns, by character UID.</summary>
		public Dictionary<string, List<int>> SpecialCombos = new Dictionary<string, List<int>>();

		/// <summary>Gives the hero a special combo (the shop's buyitem calls this for a ComboTreeEx item).</summary>
		public void AddSpecialCombo(string charUid, int comboId)
		{
			List<int> list;
			if (!SpecialCombos.TryGetValue(charUid, out list))
				SpecialCombos[charUid] = list = new List<int>();
			if (!list.Contains(comboId))
				list.Add(comboId);
		}

		public bool HasSpecialCombo(string charUid, int comboId)
		{
			List<int> list;
			return SpecialCombos.TryGetValue(charUid, out list) && list.Contains(comboId);
		}
	}

	static class Combo
	{
		const float MaxRate = 90f;      // ComboSlotInfo.IsMaxRate

		public static void Map(WebApplication app)
		{
			Packets.RouteAccount(app, "comboboxlv", (account, req) => SlotLevelUp(account, req, false));
			Packets.RouteAccount(app, "pvpcomboboxlv", (account, req) => SlotLevelUp(account, req, true));
			Packets.RouteCharacter(app, "combotree", "s_charIndx", ComboTree);
			Packets.RouteAccount(app, "unlock", Unlock);
			Packets.RouteAccount(app, "unlocknow", UnlockNow);
			Packets.RouteCharacter(app, "comboequip", "s_charIndx", EquipCombo);
			Packets.RouteCharacter(app, "excomboequip", "s_charIndx", EquipExCombo);
		}

		static Dictionary<string, object> SlotLevelUp(Account account, Request req, bool pvp)
		{
			int slot = req.Int("i_slot", -1);
			ComboSlot[] slots = pvp ? account.PvpComboSlots : account.ComboSlots;
			if (slot < 0 || slot >= slots.Length)
				return Packets.Error(ErrorId.NotExistIndex);
			// The battle's slot must hold a combo (MyAccount.UpdateGoldCostSlotProbability).
			if (!pvp)
			{
				Character hero = account.CurrentSlot < account.Characters.Count ? account.Characters[account.CurrentSlot] : null;
				if (hero == null || hero.Combo[slot] == 0)
					return Packets.Error(ErrorId.NotExistIndex);
			}
			ComboSlot box = slots[slot];
			if (box.Rate >= MaxRate)
				return Packets.Error(ErrorId.AlreadyUnlock);
			int price = Tables.SlotUpgradeGold(box.Rate, slot, pvp);
			if (price > account.Gold)
				return Packets.Error(ErrorId.NotEnoughGold);

			do
			{
				account.Gold -= price;
				box.Rate = Math.Min(MaxRate, (float)Math.Floor(box.Rate) + 1f);
				price = Tables.SlotUpgradeGold(box.Rate, slot, pvp);
			}
			while (req.Bool("b_max") && box.Rate < MaxRate && price <= account.Gold);

			Dictionary<string, object> reply = Packets.Ok();
			reply["i_Gold"] = account.Gold;
			reply["i_Slot"] = slot;
			reply["f_ComboProbability"] = box.Rate;
			reply["i_SlotUpgradePrice"] = Tables.SlotUpgradeGold(box.Rate, slot, pvp);
			return reply;
		}

		/// <summary>i_Option 0: the hero's researched and researching tree nodes (l_Time 1 = done, else the end in ms);
		/// 1: its special combos.</summary>
		static Dictionary<string, object> ComboTree(Character hero, Request req)
		{
			List<object> list = new List<object>();
			if (req.Int("i_Option") == 1)
			{
				List<int> owned;
				if (hero.Owner.SpecialCombos.TryGetValue(hero.Uid, out owned))
					foreach (int comboId in owned)
						list.Add(new Dictionary<string, object> { { "i_Index", comboId }, { "l_Time", 1L } });
			}
			else
			{
				foreach (int index in new List<int>(hero.ComboTree.Keys))
					list.Add(new Dictionary<string, object> { { "i_Index", index }, { "l_Time", IsOpen(hero, index) ? 1L : hero.ComboTree[index] } });
			}
			Dictionary<string, object> reply = Packets.Ok();
			reply["s_CharIdx"] = hero.Uid;
			reply["list_ComboTree"] = list;
			return reply;
		}

		static Dictionary<string, object> Unlock(Account account, Request req)
		{
			Character hero = account.GetCharacter(req.Str("s_charIndx"));
			int index = req.Int("i_treeidx");
			Dictionary<string, object> node = hero == null ? null : TreeNode(hero, index);
			if (node == null)
				return Packets.Error(ErrorId.NotExistIndex);
			if (hero.ComboTree.ContainsKey(index))
				return Packets.Error(ErrorId.AlreadyUnlock);
			for (int i = 1; i <= 3; ++i)
			{
				int parent = Tables.Int(node, "i_UpperCombotreeIndex" + i);
				if (parent == 0)
					break;
				if (!IsOpen(hero, parent))
					return Packets.Error(ErrorId.NeedPrerequisites);
			}
			if (hero.Level < Tables.Int(node, "i_LevelRequired"))
				return Packets.Error(ErrorId.LowLevel);
			int gold = Tables.Int(node, "i_GoldRequired");
			if (account.Gold < gold)
				return Packets.Error(ErrorId.NotEnoughGold);
			int points = Tables.Int(node, "i_PointRequired");
			if (hero.RemainPoint < points)
				return Packets.Error(ErrorId.ReqSkillPoint);

			account.Gold -= gold;
			hero.RemainPoint -= points;
			int minutes = Tables.Int(node, "i_TimeRequired");
			hero.ComboTree[index] = minutes <= 0 ? 1 : Account.NowMs() + minutes * 60000L;

			Dictionary<string, object> reply = Packets.Ok();
			reply["s_CharIdx"] = hero.Uid;
			reply["i_ComboIdx"] = index;
			reply["i_Gold"] = account.Gold;
			reply["i_RemainPoint"] = hero.RemainPoint;
			reply["l_Time"] = hero.ComboTree[index];
			return reply;
		}

		static Dictionary<string, object> UnlockNow(Account account, Request req)
		{
			Character hero = account.GetCharacter(req.Str("s_charIndx"));
			int index = req.Int("i_treeidx");
			if (hero == null || TreeNode(hero, index) == null || !hero.ComboTree.ContainsKey(index))
				return Packets.Error(ErrorId.NotExistIndex);
			int cost = 0;
			if (!IsOpen(hero, index))
			{
				cost = Items.CompleteCost((hero.ComboTree[index] - Account.NowMs()) / 1000f);
				if (account.Cash < cost)
					return Packets.Error(ErrorId.NotEnoughCash);
			}
			account.Cash -= cost;
			hero.ComboTree[index] = 1;

			Dictionary<string, object> reply = Packets.Ok();
			reply["s_CharIdx"] = hero.Uid;
			reply["i_ComboIdx"] = index;
			reply["i_Cash"] = account.Cash;
			reply["i_Powder"] = account.Powder;
			reply["l_Time"] = 1L;
			return reply;
		}

		/// <summary>A researched combo (Comboboxdb index) into one of the hero's five slots.</summary>
		static Dictionary<string, object> EquipCombo(Character hero, Request req)
		{
			int comboIdx = req.Int("i_comboIdx");
			int slot = req.Int("i_slot", -1);
			if (slot < 0 || slot >= hero.Combo.Length)
				return Packets.Error(ErrorId.NotExistIndex);
			Dictionary<string, object> node = Tables.Row("Combotreedb", "SELECT * FROM Combotreedb WHERE i_ComboboxIndex = $0 AND i_Index / 100000 = $1", comboIdx, hero.HeroType);
			if (node == null || !hero.ComboTree.ContainsKey(Tables.Int(node, "i_Index")))
				return Packets.Error(ErrorId.NotExistIndex);
			if (!IsOpen(hero, Tables.Int(node, "i_Index")))
				return Packets.Error(ErrorId.RemainTimeCombo);
			if (hero.Combo[slot] == comboIdx)
				return Packets.Error(ErrorId.AlreadyEquiped);
			for (int i = 0; i < hero.Combo.Length; ++i)
				if (hero.Combo[i] == comboIdx)
					hero.Combo[i] = 0;
			hero.Combo[slot] = comboIdx;

			Dictionary<string, object> reply = Packets.Ok();
			reply["s_CharIdx"] = hero.Uid;
			for (int i = 0; i < hero.Combo.Length; ++i)
				reply["i_Slot" + i] = hero.Combo[i];
			return reply;
		}

		/// <summary>An owned special combo into its extra slot, or i_comboIdx 0 to empty the slot.</summary>
		static Dictionary<string, object> EquipExCombo(Character hero, Request req)
		{
			int comboId = req.Int("i_comboIdx");
			int slot = req.Int("i_slot", -1);
			if (slot < 0 || slot >= hero.ExCombo.Length)
				return Packets.Error(ErrorId.NotExistIndex);
			if (comboId != 0)
			{
				if (!hero.Owner.HasSpecialCombo(hero.Uid, comboId))
					return Packets.Error(ErrorId.NotExistIndex);
				Dictionary<string, object> misc = Tables.Row("Itemdb", "SELECT * FROM MiscInfo WHERE i_ComboId = $0", comboId);
				int type = misc == null ? 0 : Tables.Int(misc, "i_Type");
				if (type >= 4 && type <= 8 && slot != type - 2)
					return Packets.Error(ErrorId.NotExistIndex);
				for (int i = 0; i < hero.ExCombo.Length; ++i)
					if (hero.ExCombo[i] == comboId)
						hero.ExCombo[i] = 0;
			}
			hero.ExCombo[slot] = comboId;
			return Packets.Ok();
		}

		// ---- rules ----

		/// <summary>The Combotreedb row, if it is a node of this hero's tree.</summary>
		static Dictionary<string, object> TreeNode(Character hero, int index)
		{
			if (index / 100000 != hero.HeroType)
				return null;
			return Tables.Row("Combotreedb", "SELECT * FROM Combotreedb WHERE i_Index = $0", index);
		}

		/// <summary>Whether the node is researched; a research whose time has passed is marked done.</summary>
		static bool IsOpen(Character hero, int index)
		{
			long value;
			if (!hero.ComboTree.TryGetValue(index, out value))
				return false;
			if (value != 1 && value <= Account.NowMs())
				hero.ComboTree[index] = value = 1;
			return value == 1;
		}
	}
}
