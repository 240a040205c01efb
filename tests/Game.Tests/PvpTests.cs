using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>PvP: the duel from Panel_Pvp (shield, search, fight in the Pvp scene, result, back to the
	/// battle) and Panel_PvpRank (ranking, battle log, season reward once).</summary>
	public class PvpTests
	{
		/// <summary>A new guest in the battle whose account the server then gives the search price and the slot
		/// upgrade (16,360 gold needed) and a level-30 hero; the client sees it at its next login.</summary>
		static string NewDuelist(Action<GameServer.Account> more = null)
		{
			using (Session session = new Session())
			{
				session.PlayToBattle();
				Session.OnServer(a =>
				{
					a.Gold = 20000;
					a.Characters[0].Level = 30;
					more?.Invoke(a);
				});
				return session.DataDir;
			}
		}

		/// <summary>The returning level-30 duelist's start into the battle and its play, then, whether that passed or not, a
		/// shield that keeps it out of later tests' searches (their opponent must be weaker).</summary>
		static void Duel(string dataDir, Action<Session> play)
		{
			try
			{
				using (Session session = Session.Return(dataDir, out _))
					play(session);
			}
			finally
			{
				Session.OnServer(a => a.ShieldMs = GameServer.Account.NowMs() + 3600 * 1000);
			}
		}

		/// <summary>The PvP panel with its first combo slot raised to the top (the search button waits for that).</summary>
		static string OpenPvp(Session session)
		{
			return session.Play("tap Menu_UI.OnClick_Pvp", "wait 1", "tap Button_Battle_Slot.OnPress_Long@ComboSlotInfo", "wait 1", "screen");
		}

		/// <summary>Fight, then plays until the result (the duel lasts at most Pvpinfo's 60 s), touching the opponent
		/// whenever its tap window is open (both duelists are Lexi; the opponent's hero is the second). Once the
		/// opponent dies it is removed before pvpend's reply is read: with no enemy, the loop waits on.</summary>
		static string Fight(Session session)
		{
			string log = session.Play("tap Panel_Pvp.OnClick_Start", "wait 3");
			Assert.Contains("Scene loaded: Pvp", log);
			Assert.IsType<OtherPlayerObject>(Singleton<ObjectManager>.Instance.CurrentEnemy);
			for (int i = 0; i < 70 && !log.Contains("[Recv] pvpend"); i++)
			{
				var enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;
				log += session.Play(enemy != null && enemy.IsClickEvent ? "touch Lexi#2" : "wait 1");
			}
			Assert.Contains("[Recv] pvpend", log);
			return log + session.Play("wait 1", "screen");
		}

		[Fact]
		public void DuelThroughTheShieldToTheResultAndBack()
		{
			Duel(NewDuelist(a => a.ShieldMs = GameServer.Account.NowMs() + 3600 * 1000), session =>
			{
				string log = OpenPvp(session);
				Assert.Contains("\"i_Slot\":0,\"f_ComboProbability\":90", log);
				Assert.Contains("Label_SearchGold: 10,000", log);
				Assert.Contains("Label_TargetNick: Search for an opponent.", log);
				Assert.Contains("Label: 59m", log);   // the shield's time left

				// The shield is up: the search asks first, and OK drops the shield and searches for 10,000 gold.
				long gold = Session.Server(a => a.Gold);
				log = session.Play("tap Panel_Pvp.OnClick_Search", "wait 1", "screen");
				Assert.DoesNotContain("[Send] pvpsearch", log);
				Assert.Contains("Label_Desc: Searching removes your shield. Continue?", log);
				log = session.Play("tap Panel_Shield.OnClick_Ok", "wait 1", "screen");
				Assert.Contains("[Recv] pvpsearch {\"i_Result\":0", log);
				// (a monster of the battle behind the panel may bring a few coins meanwhile)
				Assert.InRange(Singleton<MyAccount>.Instance.Money_Gold, gold - 10000, gold - 10000 + 100);
				string opponent = Singleton<MyPvpInfo>.Instance.PvpTargetInfo.NickName;
				Assert.Contains("Label_TargetNick: [  " + opponent + "  ]", log);
				Assert.Equal(0L, Session.Server(a => a.ShieldMs));

				// The level-30 hero beats the opponent before the time is up: three stars, +30 points.
				log = Fight(session);
				Assert.Contains("\"b_Win\":true,\"f_targetHP\":0}", log);
				Assert.Contains("Label_Win: Victory", log);
				Assert.Contains("Label_PvpPoint_Count: 30", log);
				Assert.Equal(30, Session.Server(a => a.PvpPoint));
				Assert.Equal(Session.Server(a => a.Gold), Singleton<MyAccount>.Instance.Money_Gold);

				log = session.Play("tap Panel_Result.OnClick_Ok", "wait 5", "screen");
				Assert.Contains("Scene loaded: Battle", log);
				Assert.Contains("Label: Shop", log);

				// A stun of the opponent (its stun gauge a fraction of its HP) opens the tap window by chance (the slot's
				// 90 in per mille), and the touch there hits: duel on, each win paying the next search, until it opens.
				for (int i = 0; i < 60 && !log.Contains("### TouchEvent Damage : "); i++)
				{
					session.Play("tap Menu_UI.OnClick_Pvp", "wait 1", "tap Panel_Pvp.OnClick_Search", "wait 1");
					log = Fight(session);
					Assert.Contains("Label_Win: Victory", log);
					session.Play("tap Panel_Result.OnClick_Ok", "wait 5");
				}
				Assert.Contains("### TouchEvent Damage : ", log);
			});
		}

		[Fact]
		public void RankingAndHistoryShowTheDuelAndTheSeasonRewardIsClaimedOnce()
		{
			Duel(NewDuelist(), session =>
			{
				OpenPvp(session);
				session.Play("tap Panel_Pvp.OnClick_Search", "wait 1");
				string opponent = Singleton<MyPvpInfo>.Instance.PvpTargetInfo.NickName;
				Assert.Contains("Label_Win: Victory", Fight(session));
				session.Play("tap Panel_Result.OnClick_Ok", "wait 5");

				string log = session.Play("tap Panel_AccoutInfo.OnClick_Rank", "wait 1", "screen");
				string nick = Singleton<MyAccount>.Instance.Nickname;
				Assert.Contains("Label_MyScore: Score  30", log);
				Assert.Contains("Label_Nick: " + nick + "\n    Label_Score: 30", log.Replace("\r", ""));
				Assert.Contains("Label_SeasonExplain: Season ends", log);

				log = session.Play("tap Panel_PvpRank.OnClick_ButtonHistory", "wait 1", "screen");
				Assert.Contains("Label_Nick: " + opponent, log);
				Assert.Contains("Label_Result: Victory", log);
				Assert.Contains("Label_Point: +30", log);

				// The reward is a piece of equipment of the kind the reply names, new in the hero's bag.
				List<string> bag = Session.Server(a => a.Characters[0].Inventory.ConvertAll(i => i.Uid));
				log = session.Play("tap Panel_PvpRank.OnClick_ButtonReward", "wait 1");
				Match reward = Regex.Match(log, "\\[Recv\\] rewardseason \\{\"i_Result\":0,\"list_Reward\":\\[\\{\"i_Type\":(\\d),\"i_EA\":1\\}\\]\\}");
				Assert.True(reward.Success, log);
				Assert.True(Session.Server(a => a.Characters[0].Inventory.Exists(i => !bag.Contains(i.Uid) && i.IsNew
					&& i.Kind == int.Parse(reward.Groups[1].Value))));

				log = session.Play("tap Panel_PvpRank.OnClick_ButtonReward", "wait 1", "screen");
				Assert.Contains("[Recv] rewardseason {\"i_Result\":6011}", log);
				Assert.Contains("Label_Msg: Reward already taken.", log);
			});
		}
	}
}
