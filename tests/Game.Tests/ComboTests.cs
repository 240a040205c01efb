using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>The combo box slots of the battle HUD, the combo tree, the special combos.</summary>
	public class ComboTests
	{
		static GameServer.Character Hero()
		{
			return Session.Server(a => a.Characters[a.CurrentSlot]);
		}

		/// <summary>The last reply of that packet in the log.</summary>
		static string LastReply(string log, string packet)
		{
			MatchCollection replies = Regex.Matches(log, @"\[Recv\] " + packet + @" (\{.*\})");
			Assert.NotEmpty(replies);
			return replies[replies.Count - 1].Groups[1].Value;
		}

		static long Number(string json, string key)
		{
			return long.Parse(Regex.Match(json, "\"" + key + "\":(-?\\d+)").Groups[1].Value);
		}

		[Fact]
		public void SlotRateRisesForGoldAndLongPressRaisesToWhatTheGoldPays()
		{
			using Session session = new Session();
			session.PlayToBattle();
			string log = session.Play("wait 60", "screen");
			Assert.Contains("ProbLabel: 50%", log);
			Assert.Contains("UpgradeGold: 110", log);

			// The server's gold went elsewhere (the HUD still shows the old amount): the raise is refused.
			// Then the test gives the account 1,000 gold, so that the prices after the raise show.
			Session.OnServer(a => a.Gold = 0);
			log = session.Play("tap Button_Battle_Slot.OnClick_SlotUp@Slot0", "screen", "tap UIButton.OnClick@BtnOK");
			Assert.Contains("[Recv] comboboxlv {\"i_Result\":2001}", log);
			Assert.Contains("Label_Msg: Not enough gold.", log);
			Assert.Equal(50f, Session.Server(a => a.ComboSlots[0].Rate));
			Session.OnServer(a => a.Gold = 1000);

			log = session.Play("tap Button_Battle_Slot.OnClick_SlotUp@Slot0", "screen");
			Assert.Contains("\"i_slot\":0,\"b_max\":false", log);
			string reply = LastReply(log, "comboboxlv");
			Assert.Equal(51, Number(reply, "f_ComboProbability"));
			Assert.Equal(112, Number(reply, "i_SlotUpgradePrice"));
			Assert.Contains("ProbLabel: 51%", log);
			Assert.Contains("UpgradeGold: 112", log);
			Assert.DoesNotContain("[Panel_CommonBox]", log);   // its OK closed the message box
			Assert.Equal(890, Number(reply, "i_Gold"));
			Assert.Equal(51f, Session.Server(a => a.ComboSlots[0].Rate));

			// Long press: raised while the gold lasts.
			log = session.Play("tap Button_Battle_Slot.OnPress_Long@Slot0", "wait 0.5", "screen");
			Assert.Contains("\"i_slot\":0,\"b_max\":true", log);
			reply = LastReply(log, "comboboxlv");
			long rate = Number(reply, "f_ComboProbability");
			Assert.True(rate > 51);
			Assert.True(Number(reply, "i_Gold") < Number(reply, "i_SlotUpgradePrice"));
			Assert.Contains("ProbLabel: " + rate + "%", log);
			Assert.Equal((float)rate, Session.Server(a => a.ComboSlots[0].Rate));
			Assert.Equal((float)rate, Singleton<MyAccount>.Instance.GetComboSlotInfo(GameDefine.e_ComboBoxSlotType.Slot0).UseRate);

			// What is left does not pay the next raise: the price is hidden and a tap sends nothing.
			log = session.Play("tap Button_Battle_Slot.OnClick_SlotUp@Slot0", "screen");
			Assert.DoesNotContain("[Send] comboboxlv", log);
			Assert.DoesNotContain("UpgradeGold:", log);

			// Gold from a coupon: the price comes back, the one the raise left.
			log = session.Play("tap Menu_UI.OnClick_Option", "tap Panel_Option.OnClick_Coupon", "input Input WELCOME", "tap Panel_Coupon.OnClick_Ok", "wait 1",
				"tap Panel_CouponReward.OnClick_Ok", "tap Panel_Option.OnClick_Cancel", "screen");
			Assert.Contains("UpgradeGold: " + Number(reply, "i_SlotUpgradePrice"), log);
		}

		[Fact]
		public void ComboTreeUnlocksFinishesNowForCashEquipsIntoTheBattleAndPreviews()
		{
			using Session session = new Session();
			session.PlayToBattle();
			// Concept 2's tab, then back to concept 1's.
			string log = session.Play("tap Menu_UI.OnClick_Combo", "tap UIToggle.Set@ConceptTabBtn0 true", "tap UIToggle.Set@ConceptTabBtn1 true",
				"tap UIToggle.Set@ConceptTabBtn0 true", "tap ComboTree_ComboSlot.OnClick@ComboSlot01", "screen", "key Escape", "key Escape");
			Assert.Contains("StateLabel: Equipped", log);
			Assert.Contains("Name: Rising Blade", log);
			Assert.Contains("Notify: Requires level 3", log);
			Assert.Contains("MultiActLabel: Locked", log);

			// Two minutes of battle: level 3, gold for the research.
			log = session.Play("wait 120", "tap Menu_UI.OnClick_Combo", "tap ComboTree_ComboSlot.OnClick@ComboSlot01", "screen");
			Assert.Contains("MultiActLabel: Learn", log);
			Assert.Contains("ReqGold: 200", log);
			log = session.Play("tap ComboBoxWindow_UI.OnclickMultiAct", "screen");
			string reply = LastReply(log, "unlock");
			Assert.Equal(0, Number(reply, "i_Result"));
			Assert.Contains("Label_Gold: " + Number(reply, "i_Gold").ToString("#,##0"), log);
			Assert.Contains("StateLabel: Training", log);
			Assert.True(Hero().ComboTree[110101] > 1);

			// Finish now without diamonds: refused.
			log = session.Play("tap ComboTree_ComboSlot.OnClick@ComboSlot01", "tap ComboBoxWindow_UI.OnclickMultiAct", "screen",
				"tap ComboTree_CompleteNow.OnClickExecute", "screen");
			Assert.Contains("MultiActLabel: Complete", log);
			// The price of the time left (Helper.GetCompleteCost): a diamond a minute.
			int cost = int.Parse(Regex.Match(log, "Label_ReqCashVal: (\\d+)").Groups[1].Value);
			Assert.InRange(cost, 1, 2);
			Assert.Contains("[Recv] unlocknow {\"i_Result\":2002}", log);
			Assert.Contains("Label: Not enough diamonds.", log);

			// With 100 diamonds, finish now.
			Session.OnServer(a => a.Cash = 100);
			log = session.Play("tap ComboTree_ComboSlot.OnClick@ComboSlot01", "tap ComboBoxWindow_UI.OnclickMultiAct",
				"tap ComboTree_CompleteNow.OnClickExecute", "screen");
			long cash = Number(LastReply(log, "unlocknow"), "i_Cash");
			Assert.InRange(cash, 98, 99);
			Assert.Contains("Label_Message: Combo learned!", log);
			Assert.Contains("Label_Cash: " + cash, log);
			Assert.Contains("StateLabel: Usable", log);
			Assert.Contains("MultiActLabel: Equip", log);
			Assert.Equal(cash, Session.Server(a => a.Cash));
			Assert.Equal(1L, Hero().ComboTree[110101]);

			// Equipped into slot 1: the HUD slot gets its rate, the battle's hero the combo.
			log = session.Play("tap ComboResult.OnClickOk", "tap ComboTree_ComboSlot.OnClick@ComboSlot01", "tap ComboBoxWindow_UI.OnclickMultiAct", "screen");
			Assert.Contains("[Send] comboequip {\"s_charIndx\":\"" + Hero().Uid + "\",\"i_comboIdx\":210106002,\"i_slot\":1}", log);
			Assert.Contains("ProbLabel: 40%", log);
			Assert.Equal(210106002, Hero().Combo[1]);
			Assert.Equal(210106002, Singleton<MyCharacter>.Instance.CurrentCharInfo.SlotComboIndex[1]);

			// The next node now waits for level 5; the equipped one previews.
			log = session.Play("tap ComboTree_ComboSlot.OnClick@ComboSlot02", "screen", "tap ComboTree_ComboSlot.OnClick@ComboSlot01",
				"tap ComboBoxWindow_UI.OnClickPreview", "wait 1");
			Assert.Contains("Notify: Requires level 5", log);
			Assert.NotEqual(0, ShopScene.Instance.Action[0].ActionTableIndex);
			log = session.Play("wait 10");
			Assert.Contains("종료 Coroutine_Action", log);
			Assert.Equal(0, ShopScene.Instance.Action[0].ActionTableIndex);
		}

		/// <summary>Each node of the tree equips into its own slot: node 2's combo equipped with node 1's left in the tree
		/// leaves slot 1 empty, and the hero's combos run on past it while the battle goes on.</summary>
		[Fact]
		public void AComboEquippedPastAnEmptySlotKeepsTheBattleGoing()
		{
			string dataDir;
			using (Session first = new Session())
			{
				dataDir = first.DataDir;
				first.PlayToBattle();
				// Slots 0 and 2 at the most that gold raises them to (long to play), seen at the next login.
				Session.OnServer(a => { a.ComboSlots[0].Rate = 90; a.ComboSlots[2].Rate = 90; });
			}
			using Session session = Session.Return(dataDir, out _);
			session.PlayUntil(_ => Hero().Level >= 5, "level 5", 300);
			Session.OnServer(a => a.Cash = 100);
			string log = session.Play("tap Menu_UI.OnClick_Combo",
				"tap ComboTree_ComboSlot.OnClick@ComboSlot01", "tap ComboBoxWindow_UI.OnclickMultiAct", "tap ComboTree_ComboSlot.OnClick@ComboSlot01",
				"tap ComboBoxWindow_UI.OnclickMultiAct", "tap ComboTree_CompleteNow.OnClickExecute", "tap ComboResult.OnClickOk",
				"tap ComboTree_ComboSlot.OnClick@ComboSlot02", "tap ComboBoxWindow_UI.OnclickMultiAct", "tap ComboTree_ComboSlot.OnClick@ComboSlot02",
				"tap ComboBoxWindow_UI.OnclickMultiAct", "tap ComboTree_CompleteNow.OnClickExecute", "tap ComboResult.OnClickOk",
				"tap ComboTree_ComboSlot.OnClick@ComboSlot02", "tap ComboBoxWindow_UI.OnclickMultiAct", "key Escape");
			Assert.Contains("\"i_comboIdx\":210106003,\"i_slot\":2}", log);
			Assert.Equal(new[] { 210106001, 0, 210106003, 0, 0 }, Hero().Combo);

			int stage = Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel;
			log = session.PlayUntil(_ => Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel >= stage + 2, "two more clears", 120);
			Assert.DoesNotContain("NullReferenceException", log);
		}

		[Fact]
		public void SpecialCombosAreBoughtEquippedAndUnequipped()
		{
			using Session session = new Session();
			session.PlayToBattle();
			string log = session.Play("tap Menu_UI.OnClick_Combo", "tap UIToggle.Set@ConceptTabBtn2 true", "screen");
			// The shop table's two special combos of Lexi.
			Assert.Contains("TypeLabel0: Air Combo", log);
			Assert.Equal(2, Regex.Matches(log, "StateLabel: Learnable").Count);

			log = session.Play("tap ComboTree_SpecialSlot.OnClick_ComboItem", "screen", "tap ComboBoxWindow_UI.OnclickMultiAct", "screen");
			Assert.Contains("Name: Iron Wall", log);
			Assert.Contains("ReqGold: 100", log);
			Assert.Contains("[Recv] buyitem {\"i_Result\":2002}", log);
			Assert.Contains("Label: Not enough diamonds.", log);
			Assert.False(Session.Server(a => a.HasSpecialCombo(a.Characters[a.CurrentSlot].Uid, 210106004)));

			Session.OnServer(a => a.Cash = 100);
			log = session.Play("tap ComboBoxWindow_UI.OnclickMultiAct", "screen");
			Assert.Contains("\"i_buyidx\":8", log);
			Assert.Contains("Label_Cash: 0", log);
			Assert.Contains("StateLabel: Owned", log);
			Assert.True(Session.Server(a => a.HasSpecialCombo(a.Characters[a.CurrentSlot].Uid, 210106004)));

			// Equipped into its extra slot (2, the air combo) ...
			log = session.Play("tap ComboTree_SpecialSlot.OnClick_ComboItem", "screen", "tap ComboBoxWindow_UI.OnclickMultiAct", "screen");
			Assert.Contains("MultiActLabel: Equip", log);
			Assert.Contains("\"i_comboIdx\":210106004,\"i_slot\":2}", log);
			Assert.Contains("StateLabel: In Use", log);
			Assert.Equal(210106004, Hero().ExCombo[2]);
			Assert.Equal(210106004, Singleton<MyCharacter>.Instance.CurrentCharInfo.SlotExComboIndex[2]);

			// ... and out again.
			log = session.Play("tap ComboTree_SpecialSlot.OnClick_ComboItem", "screen", "tap ComboBoxWindow_UI.OnclickMultiAct", "screen");
			Assert.Contains("MultiActLabel: Unequip", log);
			Assert.Contains("\"i_comboIdx\":0,\"i_slot\":2}", log);
			Assert.Equal(0, Hero().ExCombo[2]);
			Assert.Equal(0, Singleton<MyCharacter>.Instance.CurrentCharInfo.SlotExComboIndex[2]);
			Assert.Contains("StateLabel: Owned", log.Substring(log.LastIndexOf("> screen")));

			// Each unequip empties the slot, however soon the server answers.
			for (int i = 0; i < 3; i++)
			{
				log = session.Play("tap ComboTree_SpecialSlot.OnClick_ComboItem", "tap ComboBoxWindow_UI.OnclickMultiAct",
					"tap ComboTree_SpecialSlot.OnClick_ComboItem", "tap ComboBoxWindow_UI.OnclickMultiAct", "screen");
				Assert.Contains("StateLabel: Owned", log.Substring(log.LastIndexOf("> screen")));
				Assert.Equal(0, Singleton<MyCharacter>.Instance.CurrentCharInfo.SlotExComboIndex[2]);
			}
		}
	}
}
