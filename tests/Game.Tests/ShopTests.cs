/*
 * Drives a fresh guest through the shop, ad, daily-reward and money-purchase flows, and checks
 * both the printed client log and the server's account. Each test opens its own Session and plays
 * to the battle first, so each starts with a new account holding no diamonds. Row turns a Shopinfo
 * index into the "#n" suffix that picks one row for a tap, and UseCoupon runs the option panel's
 * coupon flow. Session.Server reads the server account at each point, and Session.OnServer edits
 * it between logins.
 */
using System;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop, ads, daily attendance, daily packages and diamonds for money.</summary>
	public class ShopTests
	{
		/// <summary>The "#n" of the shop row showing that Shopinfo index, in the order screen lists the rows (what `tap ...#n` picks).</summary>
		static string Row(int shopIndex)
		{
			// The counter is 1-based and counts every Shop_Item found, including items with no
			// DBInfo, so a row's number is its place in the enumeration order, not among matching
			// rows.
			int n = 0;
			foreach (Shop_Item item in UnityEngine.Object.FindObjectsOfType(typeof(Shop_Item)))
			{
				++n;
				if (item.DBInfo != null && item.DBInfo.iIndex == shopIndex)
					return "#" + n;
			}
			// With the shop closed or the tab holding no such row, no Shop_Item matches, and the
			// test fails here instead of tapping an unrelated row.
			throw new InvalidOperationException("no shop row " + shopIndex);
		}

		static void UseCoupon(Session session, string code)
		{
			// Confirms the reward panel and closes the options again, so the next command starts
			// from the battle screen.
			session.Play("tap Menu_UI.OnClick_Option", "tap Panel_Option.OnClick_Coupon", "input Input " + code, "tap Panel_Coupon.OnClick_Ok", "wait 1",
				"tap Panel_CouponReward.OnClick_Ok", "tap Panel_Option.OnClick_Cancel");
		}

		[Fact]
		public void ShopListsTheTabsAndBuysWithGoldAndDiamondsOrSaysWhatIsShort()
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
				string screen = session.Play("tap Menu_UI.OnClick_Shop", "wait 1", "screen");
				Assert.Contains("[Shop_Main]", screen);
				Assert.Contains("Label: Equipment", screen);
				Assert.Contains("Name: Attack Potion", screen);
				Assert.Contains("Name: Diamond x80", screen);
				Assert.Contains("Value: ₩1,100", screen);

				// No diamonds: the shop says so and sends nothing.
				screen = session.Play("tap Shop_Item.OnClickBuyButton" + Row(5), "screen");
				Assert.Contains("Label_Message: Not enough diamonds. Buy more?", screen);
				Assert.DoesNotContain("[Send] buyitem", screen);

				// The two coupons together bring the cash to exactly 100, which the later ticket
				// purchase spends down to 0.
				session.Play("tap Shop_Result.OnClickOk", "tap Shop_Main.Close");
				UseCoupon(session, "WELCOME");
				UseCoupon(session, "DIAMOND");
				Assert.Equal(100, Singleton<MyAccount>.Instance.Cash);

				// Equipment for gold: a new piece in the bag.
				int bag = Session.Server(a => a.Characters[a.CurrentSlot].Inventory.Count);
				session.Play("tap Menu_UI.OnClick_Shop", "tap Shop_SecondMenu.OnClick_Equipment");
				long gold = Session.Server(a => a.Gold);
				string log = session.Play("tap Shop_Item.OnClickBuyButton" + Row(3), "wait 1", "screen");
				// The request names the account's UUID, the current hero's Uid, the Shopinfo index
				// (3) and a count of 1.
				Assert.Contains("[Send] buyitem {\"s_UUID\":\"" + Session.Server(a => a.Uuid) + "\",\"s_charIndx\":\""
					+ Session.Server(a => a.Characters[a.CurrentSlot].Uid) + "\",\"i_buyidx\":3,\"i_Count\":1}", log);
				Assert.Contains("Label_Message: Purchase complete.", log);
				Assert.Contains("Label_ItemName: Earth Helm", log);
				Assert.Contains("[Recv] buyitem {\"i_Result\":0,\"i_Gold\":" + (gold - 500) + ",", log);
				// The label uses thousands separators: if the gold before the purchase were 1,700,
				// the reply would say 1200 and the label "1,200".
				Assert.Contains("Label_Money: " + (gold - 500).ToString("#,##0"), log);
				Assert.Equal(bag + 1, Session.Server(a => a.Characters[a.CurrentSlot].Inventory.Count));

				// Two hardcore tickets for diamonds through the multi-buy panel.
				session.Play("tap Shop_Result.OnClickOk", "tap Shop_SecondMenu.OnClick_Misc");
				// Max fills the count to what the cash affords: 100 diamonds buy 2 tickets for a
				// price of 100, leaving 0.
				screen = session.Play("tap Shop_Item.OnClickBuyButton" + Row(7), "tap Shop_MultiBuy.OnClick_Max", "screen");
				Assert.Contains("Label_ItemName: Hardcore Ticket", screen);
				Assert.Contains("Label_Count: 2", screen);
				Assert.Contains("Label_Price: 100", screen);
				log = session.Play("tap Shop_MultiBuy.OnClick_Ok", "wait 1", "screen");
				Assert.Contains("\"i_buyidx\":7,\"i_Count\":2}", log);
				Assert.Contains("Label_ItemName: Hardcore Ticket", log);
				Assert.Contains("Label_Cash: 0", log);
				Assert.Equal(0, Session.Server(a => a.Cash));
				Assert.Equal(2, Session.Server(a => a.Ticket));
				Assert.Equal(2, Singleton<MyAccount>.Instance.HardCoreTicket);
			}
		}

		[Fact]
		public void ARowTooDearWhenTheShopOpenedCanBeBoughtOnceABuyLeavesEnoughGold()
		{
			using (Session session = new Session())
			{
				// Battle gold for the helm (500) but not for the 800-gold row; the battle goes on earning behind the open shop.
				session.PlayToBattle();
				// The gold comes only from battle income, so the test waits up to 120 s of play
				// until the helm's 500 is covered.
				session.PlayUntil(_ => Singleton<MyAccount>.Instance.Money_Gold >= 500, "500 gold", 120);
				session.Play("tap Menu_UI.OnClick_Shop", "tap Shop_SecondMenu.OnClick_Equipment");
				Assert.True(Singleton<MyAccount>.Instance.Money_Gold < 800);
				// Row 4 costs 800, so while gold is below it, a press on its button sends no
				// request.
				Assert.DoesNotContain("[Send] buyitem", session.Play("tap UIButton.OnClick@BuyBtn" + Row(4)));

				// Enough for both: buying the helm rechecks the rows, and the 800-gold row's button now buys.
				session.PlayUntil(_ => Singleton<MyAccount>.Instance.Money_Gold >= 1300, "1300 gold", 180);
				string log = session.Play("tap UIButton.OnClick@BuyBtn" + Row(3), "wait 1", "tap Shop_Result.OnClickOk");
				Assert.Contains("\"i_buyidx\":3,\"i_Count\":1}", log);
				// Row 4 is tapped again without reopening the shop, so this buy depends on the
				// helm purchase having rechecked the rows.
				log = session.Play("tap UIButton.OnClick@BuyBtn" + Row(4), "wait 1");
				Assert.Contains("\"i_buyidx\":4,\"i_Count\":1}", log);
			}
		}

		[Fact]
		public void ShopAdRowPlaysAnAdGivesItsRewardAndItsCooldownRefusesTheNext()
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
				session.Play("tap Menu_UI.OnClick_Shop", "wait 1");
				string ad = Row(6);
				string log = session.Play("tap Shop_Item.OnClick_UnityAds" + ad, "wait 1", "screen");
				Assert.Contains("Unity Ads stand-in: ad rewardedVideo shown to the end", log);
				// A view leaves 4 ads in the reply, the same count that is checked on the server
				// below.
				Assert.Contains("[Recv] viewads {\"i_Result\":0,\"i_RemainAdsCount\":4,", log);
				Assert.Contains("Label_Explain: You received the ad reward.", log);
				Assert.Contains("Label: 19m", log);
				Assert.Equal(1, Session.Server(a => a.Ticket));
				Assert.Single(Session.Server(a => a.ActiveBuffs()));
				// The cooldown of ad kind 1 is still above 1100 while the label shows 19m, so the
				// button below is pressed during it.
				Assert.True(Singleton<AdRewardInfo>.Instance.GetRemainTime(1) > 1100);

				// During the cooldown the ad button is disabled: a press sends nothing.
				log = session.Play("tap UIButton.OnClick@AdsBtn", "wait 1");
				Assert.DoesNotContain("[Send] viewads", log);
				Assert.Equal(1, Session.Server(a => a.Ticket));
				Assert.Equal(4, Session.Server(a => a.RemainAds));
			}
		}

		[Fact]
		public void DailyRewardIsTakenOnceADayThenTheNoticeOpensTheMoneyShop()
		{
			string dataDir;
			using (Session session = new Session())
			{
				// The folder is kept so that the second login reuses the same account after this
				// session is disposed.
				dataDir = session.DataDir;
				string log = session.PlayToBattle() + session.Play("screen");
				Assert.Contains("[Recv] inquirydaily {\"i_Result\":0,\"b_Daily\":true}", log);
				Assert.Contains("Label_Msg: Log in every day to get diamonds.", log);

				log = session.Play("tap Panel_DailyReward.OnClick_Image", "wait 1", "screen");
				Assert.Contains("[Send] takecash", log);
				Assert.Contains("Label_TodayReward_0: Today's reward (day 1)", log);
				Assert.Equal(10, Session.Server(a => a.Cash));

				log = session.Play("tap Panel_DailyRewardResult.OnClick_Ok", "wait 2", "screen");
				Assert.Contains("[Panel_Notice]", log);
				Assert.Contains("Label_Cash: 10", log);
				log = session.Play("tap Panel_Notice.OnClick_Image", "screen");
				Assert.Contains("Name: Gold x1000", log);
				Assert.DoesNotContain("[Panel_Notice]", log);
			}

			// The next day (the account's days moved back one): the notice broadcast rides on the first reply and day 2 pays 20.
			string yesterday = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd");
			// Setting both the daily-taken day and the notice day to yesterday makes this login
			// count as a new day for both the reward and the notice.
			Session.OnServer(a => { a.DailyTakenDay = yesterday; a.NoticeDay = yesterday; });
			using (Session session = Session.Return(dataDir, out string log))
			{
				log += session.Play("screen");
				Assert.Contains("[Push] noticebroadcasting", log);
				Assert.Contains("[Recv] inquirydaily {\"i_Result\":0,\"b_Daily\":true}", log);
				log = session.Play("tap Panel_DailyReward.OnClick_Image", "wait 1", "screen");
				Assert.Contains("Label_TodayReward_0: Today's reward (day 2)", log);
				// Day 1 paid 10 and day 2 pays 20, so the account holds 30.
				Assert.Equal(30, Session.Server(a => a.Cash));
				Assert.Equal(30, Singleton<MyAccount>.Instance.Cash);
			}
		}

		[Fact]
		public void MoneyPurchasesGoToBillingAndTheServerWhichGrantNothingUnlessATestAllowsIt()
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
				// No package bought: the daily package opens the money shop.
				string log = session.Play("tap Menu_UI.SetBasicDaily", "wait 1", "screen");
				// A today and remain of 0 means no package is owned, so the tap leads into the
				// money shop instead of a reward.
				Assert.Contains("\"i_Today\":0,\"i_Remain\":0}", log);
				Assert.Contains("Name: Gold x1000", log);

				session.Play("tap Shop_SecondMenu.OnClick_Misc");
				log = session.Play("tap Shop_Item.OnClickBuyButton" + Row(14), "wait 1", "tap Shop_Item.OnClickBuyButton" + Row(16), "wait 1");
				Assert.Contains("Billing stand-in: purchase of buydiamond80 not completed", log);
				Assert.Contains("Billing stand-in: purchase of basicdaily not completed", log);
				// Without the test flag the billing side completes no purchase, so neither an
				// iapandroid nor a buyitem request goes out.
				Assert.DoesNotContain("[Send] iapandroid", log);
				Assert.DoesNotContain("[Send] buyitem", log);
				Assert.Equal(0, Session.Server(a => a.Cash));
				Assert.Empty(Session.Server(a => a.PackageDays));

				// A receipt typed in as the store's answer: no store verifies it, so the server refuses it.
				log = session.Play("tap InAppBillingManager.PurchaseJson {\"productId\":\"buydiamond80\",\"OderID\":\"X1\"}", "wait 1");
				// No store verifies the typed receipt, so the server answers 3012 and grants no
				// cash.
				Assert.Contains("[Recv] iapandroid {\"i_Result\":3012}", log);
				Assert.Equal(0, Session.Server(a => a.Cash));

				// Both flags are set at once: the billing side completes the purchases and the
				// server accepts their receipts.
				Billing.IAPActivity.AllowPurchasesForTest = GameServer.Shop.AcceptReceiptsForTest = true;
				try
				{
					log = session.Play("tap Shop_Item.OnClickBuyButton" + Row(14), "wait 1", "tap Shop_Item.OnClickBuyButton" + Row(16), "wait 1");
				}
				finally
				{
					// Reset in finally so that later tests see purchases refused again even if a
					// buy above throws.
					Billing.IAPActivity.AllowPurchasesForTest = GameServer.Shop.AcceptReceiptsForTest = false;
				}
				Assert.Contains("[Recv] iapandroid {\"i_Result\":0,\"i_AddCash\":80}", log);
				// The package purchase adds no cash at once; its diamonds come from the daily
				// claim below.
				Assert.Contains("[Recv] iapandroid {\"i_Result\":0,\"i_AddCash\":0}", log);
				Assert.Equal(80, Singleton<MyAccount>.Instance.Cash);

				log = session.Play("tap Shop_Main.Close", "tap Menu_UI.SetBasicDaily", "wait 1", "screen");
				// The first claim pays 10 and leaves 29 days, so the cash is 80 from the diamonds
				// plus 10, which makes 90.
				Assert.Contains("\"i_Today\":10,\"i_Remain\":29}", log);
				Assert.Contains("[Panel_BasicDailyReward]", log);
				Assert.Contains("Label_Title: Daily Package Reward", log);
				Assert.Equal(90, Session.Server(a => a.Cash));
				Assert.Equal(90, Singleton<MyAccount>.Instance.Cash);
			}
		}
	}
}
