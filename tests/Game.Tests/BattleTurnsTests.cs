using System;
using Xunit;

namespace Game.Tests
{
	/// <summary>The battle's other turns: death and continue, timeleap, hardcore, hero switch, leaving a mode.
	/// A dialog's OK is pressed as a finger would (tap UIButton.OnClick@BtnOK).</summary>
	public class BattleTurnsTests
	{
		/// <summary>A new guest up to the battle, its account changed on the server, then the returning user's start into the battle.</summary>
		static Session StartWith(Action<GameServer.Account> change, out string log)
		{
			string dataDir;
			using (Session first = new Session())
			{
				dataDir = first.DataDir;
				first.PlayToBattle();
				Session.OnServer(change);
			}
			return Session.Return(dataDir, out log);
		}

		static int Stage => Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel;

		/// <summary>The level-1 hero falls to the boss of stage 20; the first time 50 diamonds (Continueinfo zone 5) continue,
		/// the second time 10 diamonds are too few (Panel_Purchase), and the countdown's end falls back to stage 19.</summary>
		[Fact]
		public void DeathContinuesForDiamondsThenFallsBackWhenTheCountdownEnds()
		{
			string log;
			using (Session session = StartWith(a => { a.Stage = 20; a.MaxStage = 20; a.Cash = 60; }, out log))
			{
				log = session.PlayUntil(_ => UI.BattlePopup.IsActiveRebirth, "rebirth popup", 120, log);
				log = session.Play("wait 0.5", "screen");
				Assert.Contains("[Panel_Rebirth]", log);
				Assert.Contains("Label_Title: Continue?", log);
				Assert.Contains("Label: 50", log);
				Assert.Matches(@"Label_Time: \d\.\d", log);

				log = session.Play("tap Panel_Rebirth.OnClick_Rebirth", "wait 1", "screen");
				Assert.Contains("[Recv] stagecontinue {\"i_Result\":0,\"i_Cash\":10}", log);
				Assert.DoesNotContain("[Panel_Rebirth]", log);
				Assert.Contains("Label_Cash: 10", log);
				Assert.Equal(10, Session.Server(a => a.Cash));
				Assert.False(Singleton<ObjectManager>.Instance.CurrentPlayer.IsDead);
				Assert.Equal(20, Stage);

				// The second fall, made certain: the boss back at full HP, the hero left with 1 HP for its next hit.
				Singleton<ObjectManager>.Instance.CurrentEnemy.thisStackInfo.SetMaxHp();
				Singleton<ObjectManager>.Instance.CurrentPlayer.thisStackInfo.SetHp(1);
				session.PlayUntil(_ => UI.BattlePopup.IsActiveRebirth, "second rebirth popup", 120);
				log = session.Play("tap Panel_Rebirth.OnClick_Rebirth", "wait 1", "screen");
				Assert.DoesNotContain("[Send] stagecontinue", log);
				Assert.Contains("[Panel_Purchase]", log);
				Assert.Contains("Label_Desc: Not enough diamonds. Buy more?", log);

				// OK closes the purchase prompt and the countdown goes on; at its end the stage is lost.
				log = session.Play("tap Panel_Purchase.OnClick_Ok", "wait 12", "screen");
				Assert.Contains("[Recv] stagefail {\"i_Result\":0,\"i_Stage\":19}", log);
				Assert.DoesNotContain("[Panel_Rebirth]", log);
				Assert.Contains("Label_Info1: 4F [4/5]", log);
				Assert.Equal(19, Stage);
				Assert.Equal(19, Session.Server(a => a.Stage));
				Assert.Equal(10, Singleton<MyAccount>.Instance.Cash);
			}
		}

		/// <summary>Past stage 20 the timeleap opens the two areas behind; the boosted move (100 diamonds, x2) with the ad
		/// (+50%) pays three times the preview, goes back to stage 11, shows the result and opens the second hero's slot.</summary>
		[Fact]
		public void TimeleapWithThePaidAndAdBonusPaysThePreviewAndOpensTheSecondHero()
		{
			string log;
			using (Session session = StartWith(a => { a.Stage = 25; a.MaxStage = 25; a.Cash = 100; }, out log))
			{
				Assert.Equal(25, Stage);
				Assert.Equal(0, Singleton<MyCharacter>.Instance.LastOpenSlot);
				log = session.Play("tap Menu_UI.OnClick_Timeleap", "tap Panel_Timeleap.OnClick_Area1", "screen");
				Assert.Contains("Label_Title: Timeleap", log);
				Assert.Contains("Label_Value: +100%", log);
				Assert.Contains("Label: X100", log);
				string preview = System.Text.RegularExpressions.Regex.Match(log, @"Label_Reward_Gold: ([\d,]+)").Groups[1].Value;
				long previewGold = long.Parse(preview.Replace(",", ""));
				Assert.True(previewGold > 0, log);

				log = session.Play("tap Panel_Timeleap.OnClick_AddOk", "screen");
				Assert.Contains("Label_Title: Boosted Timeleap", log);
				Assert.Contains("Label_Value: +50%", log);

				log = session.Play("tap Panel_Timeleap.OnClick_MoveAds", "wait 2", "screen");
				Assert.Contains("Unity Ads stand-in: ad rewardedVideo shown to the end", log);
				Assert.Contains("\"i_stage\":11,\"b_strength\":true,\"b_ads\":true}", log);
				Assert.Contains("\"i_timeleap\":1,\"i_stage\":11,\"i_GetGold\":" + previewGold * 3 + ",", log);
				Assert.Contains("Scene loaded: Battle", log);
				Assert.Contains("Label_Title: Timeleap Result", log);
				Assert.Contains("Label_TimeleapMapName: Old Fortress", log);
				Assert.Contains("Label_TimeleapResult_Count: 1", log);
				Assert.Contains("Label_Reward_Gold: " + (previewGold * 3).ToString("#,##0"), log);
				Assert.Contains("Label_Info1: 3F [1/5]", log);
				Assert.Contains("Label_Cash: 0", log);
				Assert.Equal(11, Stage);
				Assert.Equal(previewGold * 3, Singleton<MyAccount>.Instance.Money_Gold);
				Assert.Equal(1, Singleton<MyCharacter>.Instance.LastOpenSlot);
				Assert.Equal(0, Session.Server(a => a.Cash));
				Assert.Equal(1, Session.Server(a => a.Unlock));
			}
		}

		/// <summary>A level-5 hero with one ticket plays hardcore; each cleared stage is a hardstage, the death ends the run
		/// (endhard) with the result, OK goes back to the main battle, and with no ticket left the panel refuses.</summary>
		[Fact]
		public void HardcoreRunWithATicketEndsOnDeathWithTheResult()
		{
			string log;
			using (Session session = StartWith(a => { a.Characters[0].Level = 5; a.Ticket = 1; }, out log))
			{
				log = session.Play("tap Menu_UI.OnClick_HardCore", "screen");
				Assert.Contains("Label_Explain: Use one ticket to enter hardcore mode.", log);
				Assert.Contains("Label_Have_Count: 1", log);

				log = session.Play("tap Panel_HardCore.OnClick_Ok", "wait 3");
				Assert.Contains("[Recv] starthard {\"i_Result\":0,\"i_MaxHard\":0,\"i_TotalKill\":0,\"i_Ticket\":0}", log);
				Assert.Equal(GameDefine.e_SceneType.Battle_HardCore, Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
				Assert.Equal(0, Session.Server(a => a.Ticket));

				log = session.PlayUntil(_ => UI.BattlePopup.IsActiveResult, "hardcore result", 400, log);
				log += session.Play("screen");
				int cleared = System.Text.RegularExpressions.Regex.Matches(log, @"\[Recv\] hardstage \{""i_Result"":0").Count;
				Assert.True(cleared > 0, log);
				Assert.Contains("[Recv] endhard {\"i_Result\":0,\"i_CurrentHard\":" + cleared + ",\"i_MaxHard\":" + cleared + ",\"i_TotalKill\":" + cleared + "}", log);
				Assert.Contains("Label_Title: Hardcore Result", log);
				Assert.Contains("Label_CurrentScore_Count: " + cleared, log);
				BattleModeInfo hard = Singleton<MyAccount>.Instance.BattleHardInfo;
				Assert.Contains("Label_Reward_Gold: " + hard.TotalRewardGold.ToString("#,##0"), log);
				Assert.True(hard.TotalRewardGold > 0);

				log = session.Play("tap Panel_Result.OnClick_Ok", "wait 5", "tap Menu_UI.OnClick_HardCore", "screen");
				Assert.Contains("Scene loaded: Battle", log);
				Assert.Equal(GameDefine.e_SceneType.Battle, Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
				Assert.Contains("Label_Explain: You have no hardcore ticket.", log);
				Assert.Contains("Label_Have_Count: [FF0000]0", log);
				Assert.False(UI.BattlePopup.transform.Find("Panel_HardCore/Button_Ok").gameObject.activeSelf);
			}
		}

		/// <summary>With Sherin's slot open (as the first timeleap leaves it) the switch asks, sends setcharacter and Sherin
		/// fights; a second switch at once is refused by the cooldown, one after it (60 s of play) is accepted.</summary>
		[Fact]
		public void HeroSwitchAndItsCooldown()
		{
			string log;
			using (Session session = StartWith(a => a.Unlock = 1, out log))
			{
				Assert.Equal(1, Singleton<MyCharacter>.Instance.LastOpenSlot);

				log = session.Play("tap Panel_CharInfo.OnClick_CharChange", "screen");
				Assert.Contains("Label_Msg: Switch heroes?", log);
				log = session.Play("tap UIButton.OnClick@BtnOK", "wait 2", "screen");
				Assert.Contains("[Recv] setcharacter {\"i_Result\":0}", log);
				Assert.Contains("Label: Lv 1 Sherin Leonhardt", log);
				Assert.Equal(1, Session.Server(a => a.CurrentSlot));
				string sherin = Singleton<MyCharacter>.Instance.GetCharIndex(1);
				Assert.Equal(sherin, Singleton<MyCharacter>.Instance.GetCurrentCharIndex());
				log = session.PlayUntil(_ => Session.Server(a => a.Characters[1].TotalExp) > 0, "stage cleared by Sherin", 60, log);
				Assert.Contains("[Send] getcharexp {\"s_UUID\":\"" + Singleton<MyAccount>.Instance.UserUID + "\",\"s_charIndx\":\"" + sherin + "\"", log);

				log = session.Play("tap Panel_CharInfo.OnClick_CharChange", "screen");
				Assert.Contains("Label: You cannot switch heroes yet.", log);
				Assert.DoesNotContain("Switch heroes?", log);
				Assert.DoesNotContain("[Send] setcharacter", log);

				// After the cooldown (60 s of play), with both fighters standing, the switch back goes through.
				session.PlayUntil(_ => !Singleton<MyCharacter>.Instance.IsChangeCoolTime && Singleton<ObjectManager>.Instance.CurrentEnemy != null
					&& !Singleton<ObjectManager>.Instance.CurrentEnemy.IsDead && !Singleton<ObjectManager>.Instance.CurrentPlayer.IsDead, "switch allowed again", 90);
				log = session.Play("tap Panel_CharInfo.OnClick_CharChange", "tap UIButton.OnClick@BtnOK", "wait 2", "screen");
				Assert.Contains("[Recv] setcharacter {\"i_Result\":0}", log);
				Assert.Contains("Label: Lv 1 Lexi Dias", log);
				Assert.Equal(0, Session.Server(a => a.CurrentSlot));
			}
		}

		/// <summary>Exit in hardcore asks, ends the run (endhard) with its result and goes back to the battle; Exit in a
		/// duel asks, ends it as a loss (pvpend) and goes back the same way.</summary>
		[Fact]
		public void ExitFromHardcoreAndPvpGoesBackToTheBattle()
		{
			string log;
			using (Session session = StartWith(a => { a.Characters[0].Level = 5; a.Ticket = 1; a.Gold = 20000; }, out log))
			{
				log = session.Play("tap Menu_UI.OnClick_HardCore", "tap Panel_HardCore.OnClick_Ok", "wait 3", "tap Menu_UI.OnClick_Exit", "screen");
				Assert.Contains("Label_Msg: Leave hardcore mode?", log);
				log = session.Play("tap UIButton.OnClick@BtnOK", "wait 1", "screen");
				Assert.Contains("[Recv] endhard {\"i_Result\":0,", log);
				Assert.Contains("Label_Title: Hardcore Result", log);
				log = session.Play("tap Panel_Result.OnClick_Ok", "wait 5", "screen");
				Assert.Contains("Scene loaded: Battle", log);
				Assert.Equal(GameDefine.e_SceneType.Battle, Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
				Assert.Equal(0, Session.Server(a => a.HardCurrent));

				log = session.Play("tap Menu_UI.OnClick_Pvp", "wait 1", "tap Button_Battle_Slot.OnPress_Long@ComboSlotInfo", "wait 1",
					"tap Panel_Pvp.OnClick_Search", "wait 1", "tap Panel_Pvp.OnClick_Start", "wait 3", "tap Menu_UI.OnClick_Exit", "screen");
				Assert.Contains("Scene loaded: Pvp", log);
				Assert.Contains("Label_Msg: Leave the duel?", log);
				log = session.Play("tap UIButton.OnClick@BtnOK", "wait 1", "screen");
				Assert.Contains("\"b_Win\":false", log);
				Assert.Contains("Label_Win: Defeat", log);
				log = session.Play("tap Panel_Result.OnClick_Ok", "wait 5", "screen");
				Assert.Contains("Scene loaded: Battle", log);
				Assert.Equal(GameDefine.e_SceneType.Battle, Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
				Assert.Contains("Label: Timeleap", log);
			}
		}
	}
}
