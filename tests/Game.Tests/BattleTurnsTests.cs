using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleTurnsTests
	{
		/// <summary>Test-only hook: changes the server stand-in's account of this data folder's user.</summary>
		static void SetAccount(Action<GameServer.Account> change)
		{
			lock (GameServer.Account.Gate)
				change(GameServer.Account.Find(PlayerPrefs.GetString("UserID", string.Empty)));
		}

		/// <summary>A new guest up to the battle, its account changed on the server, then the returning user's start into the battle.</summary>
		static Session StartWith(Action<GameServer.Account> change, out string log)
		{
			string dataDir;
			using (Session first = new Session())
			{
				dataDir = first.DataDir;
				first.PlayToBattle();
				SetAccount(change);
			}
			Session session = new Session(dataDir);
			log = session.Play("wait 6", "tap Panel_Login.OnLoginButtonClick", "wait 8");
			return session;
		}

		/// <summary>Plays second by second until the log holds that text (at most the given seconds).</summary>
		static string PlayUntil(Session session, string text, int seconds, string log = "")
		{
			int start = log.Length;
			for (int i = 0; i < seconds && log.IndexOf(text, start, StringComparison.Ordinal) < 0; i++)
				log += session.Play("wait 1");
			Assert.True(log.IndexOf(text, start, StringComparison.Ordinal) >= 0, "no '" + text + "' within " + seconds + " s:\n" + log);
			return log;
		}

		/// <summary>Plays second by second until the condition holds (at most the given seconds).</summary>
		static string PlayUntil(Session session, Func<bool> done, string what, int seconds, string log = "")
		{
			for (int i = 0; i < seconds && !done(); i++)
				log += session.Play("wait 1");
			Assert.True(done(), "no " + what + " within " + seconds + " s:\n" + log);
			return log;
		}

		[Fact]
		public void Scratch()
		{
			string log;
			using (Session session = StartWith(a => { a.Stage = 25; a.MaxStage = 25; a.Cash = 100; }, out log))
			{
				try {
				log += session.Play("screen", "tap Menu_UI.OnClick_Timeleap", "screen", "tap Panel_Timeleap.OnClick_Area1", "screen", "tap Panel_Timeleap.OnClick_AddOk", "screen",
					"tap Panel_Timeleap.OnClick_MoveAds", "wait 1", "screen", "wait 3", "screen", "wait 10", "screen");
				} finally {
				File.WriteAllText("/tmp/bt-scratch.log", log);
				}
			}
		}
	}
}
