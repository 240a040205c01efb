using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>The inventory (list, item info, equip, lock), reinforce and upgrade, sell and auto-sell, the back key.</summary>
	public class InventoryTests
	{
		/// <summary>Test-only: a new piece of equipment (Itemdb index) in the current hero's bag, marked new as a drop is.</summary>
		static GameServer.Item Give(GameServer.Account account, int index)
		{
			GameServer.Item item = account.NewItem(index, false);
			item.IsNew = true;
			account.Characters[account.CurrentSlot].Inventory.Add(item);
			return item;
		}

		static GameServer.Character Hero(GameServer.Account account)
		{
			return account.Characters[account.CurrentSlot];
		}

		/// <summary>The returning user's start into the battle, on the same data folder.</summary>
		static Session Restart(Session session, out string log)
		{
			session.Dispose();
			return Session.Return(session.DataDir, out log);
		}

		/// <summary>Whether the item info window's Sell button (for the chosen item) can be pressed.</summary>
		static bool SellEnabled()
		{
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Character_ItemInfo_UI)))
			{
				Character_ItemInfo_UI info = (Character_ItemInfo_UI)o;
				if (info.gameObject.name == "ItemInfo")
					return info.transform.Find("SellBtn").GetComponent<UIButton>().isEnabled;
			}
			return false;
		}

		static long Last(string log, string pattern)
		{
			MatchCollection found = Regex.Matches(log, pattern);
			Assert.NotEmpty(found);
			return long.Parse(found[found.Count - 1].Groups[1].Value.Replace(",", ""));
		}

		[Fact]
		public void Inventory_ListsTheBag_EquipRaisesTheHerosStats_OutfitChangesTheModel_LockIsKept()
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
				// The outfit comes as a battle drop. Drops are rare (3% to 100% a clear by the monster's tier, then one of the
				// hero's nine pieces), so the server's rolls for this account are seeded: the play repeats, the outfit at stage 3.
				Session.OnServer(a => { Give(a, 620010000).Option = 1; a.Rng = new System.Random(28); });
				string log = session.PlayUntil(l => l.Contains("{\"i_Type\":20,\"i_EA\":1}"), "armour drop", 60);
				GameServer.Item outfit = Session.Server(a => Hero(a).Inventory.Find(i => i.Index == 620030000));
				Assert.NotNull(outfit);

				log = session.Play("tap Menu_UI.OnClick_CharacterInfo", "wait 1", "screen", "key Escape");
				long defBefore = Last(log, @"Lexi Dias[^\[]*?DEF_U: ([\d,]+)");

				log = session.Play("tap Menu_UI.OnClick_Inventory", "wait 1", "tap UIToggle.Set@Armor0 true", "screen");
				Assert.Contains("\"i_Index\":620010000", log);
				Assert.Contains("ItemName: Earth Helm", log);
				Assert.Contains("ItemCount: [3/100]", log);

				log = session.Play("tap Character_InvenItem.OnClickEquip", "wait 1", "screen");
				Assert.Contains("[Recv] changeequipment {\"i_Result\":0,\"i_Equipslot\":1", log);
				Assert.Contains("Label: In Use", log);
				// The helm's grade opens its first option line: 5% upper and lower attack.
				Assert.Contains("Option0: ATK +5.0%", log);

				// The weapon tab lists the weapons again.
				log = session.Play("tap UIToggle.Set@Weapon true", "screen");
				Assert.Contains("ItemName: Sky Gauntlet", log);
				Assert.DoesNotContain("ItemName: Earth Helm", log);

				// Item info of the outfit, then its lock, sent when the window closes.
				log = session.Play("tap UIToggle.Set@Armor2 true", "tap Character_InvenItem.OnClickItem", "wait 1", "screen");
				Assert.Contains("[Character_ItemInfo_UI] UIPopup_Root(Clone)/ItemInfoUI(Clone)/ItemInfoWindow/ItemInfo", log);
				Assert.Contains("ItemName: Earth Outfit", log);
				Assert.Contains("PowLabel0: Upper DEF", log);
				log = session.Play("tap UIToggle.Set@ItemInfo true", "tap Item_InfoWindow.OnClickClose", "wait 1");
				Assert.Contains("\"i_Lock\":1}]}", log);
				Assert.True(outfit.Lock);

				// Wearing the outfit turns Lexi into her costume set: the battle reloads with the new model.
				log = session.Play("tap Character_InvenItem.OnClickEquip", "wait 5");
				Assert.Contains("[Recv] changeequipment {\"i_Result\":0,\"i_Equipslot\":3", log);
				Assert.Contains("Scene loaded: Battle", log);
				Assert.Equal(110010101, Singleton<MyCharacter>.Instance.CurrentCharInfo.TableIdx);
				Assert.Equal(110010101, Session.Server(a => Hero(a).TableIdx));

				log = session.Play("key Escape", "tap Menu_UI.OnClick_CharacterInfo", "wait 1", "screen");
				Assert.True(Last(log, @"Lexi Dias[^\[]*?DEF_U: ([\d,]+)") > defBefore);
			}
		}

		[Fact]
		public void Reinforce_ShowsCostAndTime_TimerFinishes_FinishNowPaysDiamonds_ShortagesShowTheirMessage()
		{
			Session session = new Session();
			try
			{
				session.PlayToBattle();
				Session.OnServer(a => { a.Powder = 100; a.Cash = 1; });
				string log;
				session = Restart(session, out log);

				// No gold yet: the window shows cost and time; the server refuses the reinforce and the shortage shows.
				log = session.Play("tap Menu_UI.OnClick_Inventory", "wait 1", "tap Character_InvenItem.OnClickUpgrade", "wait 1", "screen",
					"tap ReinforceWindow.OnClickReinforceBtn", "wait 1", "screen");
				Assert.Contains("[ReinforceWindow] UIPopup_Root(Clone)/ReinforceUI(Clone)/ReinforcePanel/ReinforceWindow", log);
				long cost = Last(log, @"CostVal: ([\d,]+)");
				Assert.True(cost > 0);
				Assert.Matches(@"ReqTime: \d+s", log);
				Assert.Contains("[Recv] reinforce {\"i_Result\":2001}", log);
				Assert.Contains("Label_Msg: Not enough gold.", log);

				// With gold the reinforce runs, and its timer finishes into the result window with the new stats.
				Session.OnServer(a => a.Gold = 2000);
				session = Restart(session, out log);
				log = session.Play("tap Menu_UI.OnClick_Inventory", "wait 1", "tap Character_InvenItem.OnClickUpgrade", "wait 1",
					"tap ReinforceWindow.OnClickReinforceBtn", "wait 1", "screen");
				Assert.True(Last(log, @"\[Recv\] reinforce .*""i_Gold"":(\d+)") < 2000);
				Assert.True(Last(log, @"Label_Gold: ([\d,]+)") < 2000);
				Assert.Contains("Label: Reinforcing", log);
				log = session.Play("wait 3", "screen");
				Assert.Contains("[ReinforceResult] UIPopup_Root(Clone)/ReinforceUI(Clone)/ReinforceResultPanel", log);
				Assert.Contains("AfterUpLvVal: 1", log);
				Assert.Contains("ReinforceLabel: +1", log);
				// The server's clock is the real one: its end time moved up to now.
				Session.OnServer(a => Hero(a).Equip[0].CompleteMs = GameServer.Account.NowMs());

				// The next one is finished now for a diamond; the one after that finds none left.
				log = session.Play("key Escape", "tap Character_InvenItem.OnClickUpgrade", "wait 1", "tap ReinforceWindow.OnClickReinforceBtn", "wait 1",
					"tap Character_InvenItem.OnClickUpgrade", "wait 1", "tap ReinforceWindow.OnClickCompleteNowBtn", "wait 1", "screen");
				Assert.Contains("[Recv] reinforce {\"i_Result\":0", log);
				Assert.Contains("RemainTime: ", log);
				Assert.Contains("Label_ReqCashVal: 1", log);
				log = session.Play("tap ReinforceComplete.OnClickExecute", "wait 1", "screen");
				Assert.Contains("\"i_Cash\":0,", log);
				Assert.Contains("Label_Cash: 0", log);
				Assert.Contains("ReinforceLabel: +2", log);
				Assert.Equal(3, Session.Server(a => Hero(a).Equip[0].Level));

				log = session.Play("key Escape", "tap Character_InvenItem.OnClickUpgrade", "wait 1", "tap ReinforceWindow.OnClickReinforceBtn", "wait 1",
					"tap Character_InvenItem.OnClickUpgrade", "wait 1", "tap ReinforceWindow.OnClickCompleteNowBtn", "wait 1", "tap ReinforceComplete.OnClickExecute", "wait 1", "screen");
				Assert.Contains("[Recv] itemcompleteknow {\"i_Result\":2002}", log);
				Assert.Contains("Label_Message: Not enough diamonds. Buy more?", log);

				// The completion check at the next battle start finds the finished upgrade (its end time moved up: the server's clock is real).
				Session.OnServer(a => Hero(a).Equip[0].CompleteMs = GameServer.Account.NowMs());
				session = Restart(session, out log);
				Assert.Contains("[Recv] itemcheck {\"i_Result\":0,\"b_Complete\":true}", log);
				log = session.Play("tap Menu_UI.OnClick_Inventory", "wait 1", "screen");
				Assert.Contains("ReinforceLabel: +3", log);
			}
			finally
			{
				session.Dispose();
			}
		}

		[Fact]
		public void Sell_LockedItemCannot_UnlockedSellsForGold_AutoSellFromFloor101SellsNewDrops()
		{
			Session session = new Session();
			try
			{
				session.PlayToBattle();
				GameServer.Item helm = null;
				Session.OnServer(a => { helm = Give(a, 620010000); helm.Lock = true; a.MaxStage = 501; });

				// The next stage clear reports floor 101: auto-sell unlocks.
				string log = session.Play("wait 15", "screen", "tap UIButton.OnClick@BtnOK");
				Assert.Contains("Label_Msg: Auto-sell unlocked!", log);

				log = session.Play("tap Menu_UI.OnClick_Inventory", "wait 1", "tap UIToggle.Set@Armor0 true", "tap Character_InvenItem.OnClickItem", "wait 1", "screen");
				Assert.Contains("Label: Auto Sell", log);
				Assert.Contains("ItemName: Earth Helm", log);
				Assert.False(SellEnabled());
				session.Play("tap UIToggle.Set@ItemInfo false");
				Assert.True(SellEnabled());
				log = session.Play("tap Item_InfoWindow.OnClickClose", "wait 1", "screen");
				Assert.Contains("\"i_Lock\":0}]}", log);
				long goldBefore = Last(log, @"Label_Gold: ([\d,]+)");
				long count = Last(log, @"ItemCount: \[(\d+)/");

				// A sale cancelled, then the finish-now popup of the weapon (not upgrading) executed: the helm is not sold.
				log = session.Play("tap Character_InvenItem.OnClickItem", "wait 1", "tap Character_ItemInfo_UI.OnClickSell@ItemInfo", "tap ReinforceComplete.OnClickCancel",
					"tap Item_InfoWindow.OnClickClose", "tap UIToggle.Set@Weapon true", "tap Character_InvenItem.OnClickUpgrade", "wait 1",
					"tap ReinforceWindow.OnClickCompleteNowBtn", "tap ReinforceComplete.OnClickExecute", "wait 1", "tap UIButton.OnClick@BtnOK", "key Escape", "tap UIToggle.Set@Armor0 true");
				Assert.DoesNotContain("[Send] sellitem", log);

				// A sale the server refuses (the helm locked there meanwhile) leaves the helm in the bag.
				log = session.Play("tap Character_InvenItem.OnClickItem", "wait 1", "tap Character_ItemInfo_UI.OnClickSell@ItemInfo", "wait 1", "screen");
				Assert.Contains("Label_Message: Sell this item?", log);
				long price = Last(log, @"Label_ReqCashVal: ([\d,]+)");
				Session.OnServer(a => helm.Lock = true);
				log = session.Play("tap ReinforceComplete.OnClickExecute", "wait 1", "tap UIButton.OnClick@BtnOK", "screen");
				Assert.Contains("[Recv] sellitem {\"i_Result\":3012}", log);
				Assert.Equal(count, Last(log, @"ItemCount: \[(\d+)/"));
				Session.OnServer(a => helm.Lock = false);
				log = session.Play("tap Character_ItemInfo_UI.OnClickSell@ItemInfo", "tap ReinforceComplete.OnClickExecute", "wait 3", "screen");
				Assert.Equal(count - 1, Last(log, @"ItemCount: \[(\d+)/"));
				long gold = Last(log, @"\[Recv\] sellitem .*""i_Gold"":(\d+)");
				Assert.True(Last(log, @"Label_Gold: ([\d,]+)") >= gold);
				Assert.True(gold >= goldBefore + price);
				Assert.DoesNotContain(helm, Session.Server(a => Hero(a).Inventory));

				// Auto-sell up to grade 2 (Uncommon): the bag's grade-1 pieces go at once, then each new drop of that grade,
				// its gold riding on the next reply (here the inventory's refresh).
				Session.OnServer(a => Give(a, 620040000));
				log = session.Play("tap EquipInven_UI.OnClickAutoSellBtn", "wait 1", "screen", "tap Panel_AutoSell.SelectGrade 2", "tap UIToggle.Set@ApplyOn true",
					"tap Panel_AutoSell.Close", "wait 1");
				Assert.Contains("Label: Up to Uncommon", log);
				Assert.Contains("[Send] setautosell {\"s_UUID\"", log);
				Assert.Contains("\"i_SellGrade\":2}", log);
				Assert.Contains("[Push] autosell", log);
				GameServer.Item drop = null;
				Session.OnServer(a => drop = Give(a, 620040000));
				log = session.Play("tap Menu_UI.OnClick_Inventory", "wait 3", "screen");
				Assert.Contains("[Push] autosell", log);
				Assert.DoesNotContain(drop, Session.Server(a => Hero(a).Inventory));
				Assert.True(Last(log, @"Label_Gold: ([\d,]+)") > gold);

				// Grade 4 chosen; at the panel's first opening after a return, closing it keeps and sends grade 4.
				session.Play("tap EquipInven_UI.OnClickAutoSellBtn", "tap Panel_AutoSell.SelectGrade 4", "tap Panel_AutoSell.Close", "wait 1");
				session = Restart(session, out log);
				log = session.Play("tap Menu_UI.OnClick_Inventory", "wait 1", "tap EquipInven_UI.OnClickAutoSellBtn", "wait 1", "tap Panel_AutoSell.Close", "wait 1");
				Assert.Contains("\"i_SellGrade\":4}", log);
			}
			finally
			{
				session.Dispose();
			}
		}

		[Fact]
		public void BackKey_ClosesTheTopPopup_ThenAsksToQuit()
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
				string log = session.Play("tap Menu_UI.OnClick_Inventory", "wait 1", "tap Character_InvenItem.OnClickItem", "wait 1", "key Escape", "wait 1", "screen");
				Assert.DoesNotContain("[Item_InfoWindow]", log.Substring(log.LastIndexOf("> screen")));
				Assert.Contains("[EquipInven_UI]", log.Substring(log.LastIndexOf("> screen")));
				log = session.Play("key Escape", "wait 1", "screen");
				Assert.DoesNotContain("[EquipInven_UI]", log);
				log = session.Play("key Escape", "wait 1", "screen");
				Assert.Contains("Label_Msg: Quit the game?", log);
				Assert.False(session.HasQuit);
			}
		}
	}
}
