using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Missions (achievements), the hero window and its passives, coupons, options and the SNS link.</summary>
	public class AccountTests
	{
		[Fact]
		public void MissionsCountTheBattleAndAFinishedOnePaysItsReward()
		{
			using (Session session = new Session())
			{
				string log = session.PlayToBattle() + session.Play("screen");
				Assert.Contains("Label_Mission0: Defeat 10 monsters 0/10", log);
				Assert.Contains("Label_Mission1: Reach floor 10 1/10", log);
				Assert.Contains("Label_Mission2: Win 1 duels 0/1", log);

				// Signed in to Google Play (linked from the options), the battle's level and stage reach its leaderboards.
				string user = "gpgs" + Guid.NewGuid().ToString("N");
				Session.WithSetting("GAME_GOOGLE_USER", user, () => log = session.Play("tap Menu_UI.OnClick_Option", "tap Panel_Option.OnClick_Google",
					"tap UIButton.OnClick@BtnOK", "tap Panel_Option.OnClick_Cancel", "wait 1"));
				Assert.Contains("[Send] overrideauth {\"s_Token\":\"" + user + "\"", log);
				Assert.Equal(user, Session.Server(a => a.SnsToken));

				// Each kill's count arrives with the reply that counted it (the reciveachivement push).
				log = string.Empty;
				for (int i = 0; i < 20 && !log.Contains("Label_Mission0: Defeat 10 monsters 10/10"); i++)
					log += session.Play("wait 20", "screen");
				log += session.Play("tap Menu_UI.OnClick_Mission", "wait 0.1", "screen");
				Assert.Contains("[Push] reciveachivement", log);
				Assert.Contains("Google Play Games stand-in: score", log);
				Assert.Contains("on LEADERBOARD_ID_STAGE", log);
				Assert.Contains("on LEADERBOARD_ID_CHARACTER_LEVEL", log);
				Assert.Contains("[Panel_Achievement]", log);
				Assert.Contains("Label_Title: Monster Hunter 1", log);
				Assert.Contains("Label_Count: 10/10", log);
				Assert.Contains("Label_Title: Climber 1", log);

				// The finished mission's row claims its reward (10 powder); the chain moves on to its next step.
				long powder = Session.Server(a => (long)a.Powder);
				log = session.Play("tap Achieve_Content.OnClick_Reward", "wait 0.1", "screen");
				Assert.Contains("[Send] rewardachivements", log);
				Assert.Contains("\"i_Index\":600101}", log);
				Assert.Contains("\"list_reward\":[{\"i_Type\":1,\"i_EA\":10}]", log);
				Assert.Contains("Label_Title: Monster Hunter 2", log);
				Assert.Contains("Label_Mission0: Defeat 100 monsters", log);
				Assert.DoesNotContain("Label_Title: Monster Hunter 1", log);
				Assert.True(Session.Server(a => (long)a.Powder) >= powder + 10);
			}
		}

		[Fact]
		public void HeroWindowShowsItsTabsAndAPassiveLevelUpCostsPowderAndRunsItsTimer()
		{
			string dataDir;
			using (Session session = new Session())
			{
				dataDir = session.DataDir;
				session.PlayToBattle();
				string screen = session.Play("tap Menu_UI.OnClick_CharacterInfo", "wait 0.1", "screen");
				Assert.Contains("[Character_UI]", screen);
				Assert.Contains("NameLabel: Lexi Dias", screen);
				Assert.Contains("NameLabel: Sherin Leonhardt", screen);
				Assert.Contains("Stat2: Monsters defeated", screen);
				Assert.Contains("NameLabel: Floor Rewards", screen);
				Assert.DoesNotContain("ItemName: Gold", screen);

				screen = session.Play("tap UIToggle.Set@Caption1 true", "wait 0.1", "screen");
				Assert.DoesNotContain("NameLabel: Floor Rewards", screen);
				Assert.Contains("ItemName: Gold", screen);
				Assert.Contains("ReinforceLabel: 0/50", screen);
				Assert.Contains("ReqTime: 1m 10s", screen);
				Assert.Contains("Cost: 110", screen);

				// Without powder the server refuses; the message bar says so.
				string log = session.Play("tap Character_PassiveSkill.OnClickLevelUpBtn", "screen");
				Assert.Contains("[Recv] passiveup {\"i_Result\":2003}", log);
				Assert.Contains("Not enough powder.", log);

				Session.OnServer(a => a.Powder += 200);
				int before = Session.Server(a => a.Powder);
				log = session.Play("tap Character_PassiveSkill.OnClickLevelUpBtn", "wait 5", "screen");
				Assert.Contains("[Recv] passiveup {\"i_Result\":0", log);
				Assert.Contains("\"i_Powder\":" + (before - 110) + ",\"iLevel\":1,", log);
				Assert.DoesNotContain("Not enough powder.", log);   // the message bar has faded out
				Assert.Contains("Label: Time left", log);
				Assert.Matches("ReqTime: 1m [0-6]s", log);     // counting down from 1m 10s

				screen = session.Play("wait 67", "screen");
				Assert.Contains("ReinforceLabel: 1/50", screen);
				Assert.Contains("Stat0: 1.00%", screen);
				Assert.Contains("Cost: 121", screen);
			}

			// The server's timer runs on the real clock, so the returning user's passive is still upgrading there: its timer
			// starts at login, before the battle UI exists, and still ends in the level.
			using (Session session = Session.Return(dataDir, out _))
			{
				string screen = session.Play("tap Menu_UI.OnClick_CharacterInfo", "tap UIToggle.Set@Caption1 true", "wait 0.1", "screen");
				Assert.Contains("ReinforceLabel: 0/50", screen);
				Assert.Contains("Label: Time left", screen);
				screen = session.Play("wait 70", "screen");
				Assert.Contains("ReinforceLabel: 1/50", screen);
				Assert.DoesNotContain("Label: Time left", screen);
			}
		}

		[Fact]
		public void CouponsPayOnceAndUnknownOrOldCodesAreRefused()
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
				string screen = session.Play("tap Menu_UI.OnClick_Option", "tap Panel_Option.OnClick_Coupon", "input Input NOPE", "tap Panel_Coupon.OnClick_Ok", "screen");
				Assert.Contains("[Send] couponuse {\"s_UUID\":\"" + PlayerPrefs.GetString("UserID", string.Empty) + "\",\"s_Coupon\":\"NOPE\"}", screen);
				Assert.Contains("Label_Error: Coupon code not found.", screen);

				screen = session.Play("input Input OLDEVENT", "tap Panel_Coupon.OnClick_Ok", "screen");
				Assert.Contains("Label_Error: This coupon has expired.", screen);

				long gold = Singleton<MyAccount>.Instance.Money_Gold;
				screen = session.Play("input Input WELCOME", "tap Panel_Coupon.OnClick_Ok", "screen");
				Assert.Contains("[Panel_CouponReward]", screen);
				Assert.Contains("Label: 10,000", screen);
				Assert.DoesNotContain("[Panel_Coupon]", screen);
				Assert.Contains("[Recv] couponuse {\"i_Result\":0,\"list_CouponUse\":[{\"i_Type\":0,\"i_EA\":10000},{\"i_Type\":1,\"i_EA\":100}]}", screen);
				Assert.True(Singleton<MyAccount>.Instance.Money_Gold >= gold + 10000);
				Assert.True(Singleton<MyAccount>.Instance.Money_Powder >= 100);

				screen = session.Play("tap Panel_CouponReward.OnClick_Ok", "tap Panel_Option.OnClick_Coupon", "input Input welcome", "tap Panel_Coupon.OnClick_Ok", "screen");
				Assert.Contains("Label_Error: Coupon already used.", screen);
				Assert.DoesNotContain("[Panel_CouponReward]", screen);

				// The next coupon's popup lists only its own reward (100 diamonds).
				screen = session.Play("input Input DIAMOND", "tap Panel_Coupon.OnClick_Ok", "screen");
				Assert.Contains("[Panel_CouponReward]", screen);
				Assert.Contains("Label: 100", screen);
				Assert.DoesNotContain("Label: 10,000", screen);
			}
		}

		[Fact]
		public void OptionsAreKeptAcrossARestartAndFacebookLinksOrRecoversTheAccount()
		{
			string fb = "fb" + Guid.NewGuid().ToString("N");
			string dataDir, linkedUuid, nick;
			using (Session session = new Session())
			{
				dataDir = session.DataDir;
				session.PlayToBattle();
				nick = Session.Server(a => a.NickName);
				string screen = session.Play("tap Menu_UI.OnClick_Option", "tap UISlider.set_value@Label_Bgm 0.3", "tap Panel_Option.OnChange_Bgm",
					"tap UISlider.set_value@Label_EffectSound 0.8", "tap Panel_Option.OnChange_EffectSound", "tap Panel_Option.OnClick_BlurOff",
					"tap Panel_Option.OnClick_ScreenUpdate24", "tap Panel_Option.OnClick_LanKor", "screen");
				Assert.Contains("Label_Value: 30", screen);
				Assert.Contains("Label_Value: 80", screen);
				Assert.Equal("Common_option_check", GameObject.Find("Button_BlurOff").GetComponent<UIButton>().normalSprite);
				Assert.Equal("Common_option_check", GameObject.Find("Button_24").GetComponent<UIButton>().normalSprite);
				Assert.Equal("Common_option_check", GameObject.Find("Button_Kor").GetComponent<UIButton>().normalSprite);

				// Link: the token belongs to no account yet, so this one is linked to it.
				string log = null;
				Session.WithSetting("GAME_FB_USER", fb, () => log = session.Play("tap Panel_Option.OnClcik_Facebook", "screen", "tap UIButton.OnClick@BtnOK", "wait 1"));
				Assert.Contains("Label_Msg: Link this account to the SNS account?", log);
				Assert.Contains("[Recv] findauth {\"i_Result\":0,\"s_UUID\":\"\"}", log);
				Assert.Contains("[Send] overrideauth {\"s_Token\":\"" + fb + "\"", log);
				Assert.Equal(fb, Session.Server(a => a.SnsToken));
				Assert.False(GameObject.Find("Button_Facebook").GetComponent<UIButton>().isEnabled);
				linkedUuid = PlayerPrefs.GetString("UserID", string.Empty);

				screen = session.Play("tap Panel_Option.OnClick_GameExit", "screen");
				Assert.Contains("Label_Msg: Quit the game?", screen);
				Assert.Contains("Application.Quit", session.Play("tap GameManager.OnOK_Exit"));
				Assert.True(session.HasQuit);
			}

			// The returning user's start is in Korean, with the options as they were left.
			using (Session session = new Session(dataDir))
			{
				string screen = session.Play("wait 6", "screen");
				Assert.Contains("Label: 시작하기", screen);
				screen = session.Play("tap Panel_Login.OnLoginButtonClick", "wait 8", "tap Menu_UI.OnClick_Option", "screen");
				Assert.Contains("Label_Title: 옵션", screen);
				Assert.Contains("Label_Value: 30", screen);
				Assert.Contains("Label_Value: 80", screen);
				Assert.False(GameOption.Is_Bluer_On);
				Assert.Equal(GameOption.e_FPSLimitType.FPS24Limit, GameOption.eFPSType);
				Assert.Equal(GameOption.e_Language.Kor, GameOption.eLanguage);
				Assert.Equal("Common_option_check", GameObject.Find("Button_BlurOff").GetComponent<UIButton>().normalSprite);
				Assert.Equal("Common_option_check", GameObject.Find("Button_24").GetComponent<UIButton>().normalSprite);
			}

			// Another device's guest finds the Facebook account linked already and recovers that account.
			using (Session session = new Session())
			{
				session.PlayToBattle();
				string log = null;
				Session.WithSetting("GAME_FB_USER", fb, () => log = session.Play("tap Menu_UI.OnClick_Option", "tap Panel_Option.OnClcik_Facebook",
					"tap Panel_Option.OnClick_FacebookOk", "wait 1", "screen"));
				Assert.Contains("[Recv] findauth {\"i_Result\":0,\"s_UUID\":\"" + linkedUuid + "\"}", log);
				Assert.Contains("Label_Msg: This SNS account is already linked to another game account.", log);
				Assert.Contains("Label: Load that account", log);
				Assert.Contains("Label: Link this account", log);

				log = session.Play("tap UIButton.OnClick@BtnOK", "wait 8", "screen");
				Assert.Contains("[Send] Auth {\"s_UUID\":\"" + linkedUuid + "\"", log);
				Assert.DoesNotContain("[Send] overrideauth", log);   // the box closed: the scene change runs no Cancel
				Assert.Contains("Scene loaded: Battle", log);
				Assert.Contains("Label_NickName: [00B0EA]" + nick, log);
				Assert.Equal(linkedUuid, PlayerPrefs.GetString("UserID", string.Empty));
			}
		}
	}
}
