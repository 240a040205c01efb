using System;
using System.IO;
using System.Reflection;
using System.Text;
using Player;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>One run of the Player, as the README starts it, on a data folder of its own; the game server stand-in runs once for all tests.</summary>
	public sealed class Session : IDisposable
	{
		static string s_Server;
		readonly Host m_Host = new Host();
		public readonly string DataDir;

		public Session(string dataDir = null) : this(dataDir, host => host.Start())
		{
		}

		Session(string dataDir, Func<Host, string> start)
		{
			if (s_Server == null)
				s_Server = GameServer.Server.Start(0);
			Environment.SetEnvironmentVariable("GAME_SERVER", s_Server);
			DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			ClearSignIn();
			// The same rolls on every run: a battle plays out alike whatever ran before it.
			UnityEngine.Random.InitState(1);
			start(m_Host);
		}

		/// <summary>The README's tool command: a tool scene with those inspector values instead of the start.</summary>
		public static Session OpenTool(string tool, params string[] values)
		{
			// A tool scene is entered as a fresh Play: no start scene has switched the game to bundles.
			GameManager.IsAssetBundle = false;
			return new Session(null, host => host.StartTool(tool, values));
		}

		/// <summary>A new start of the app is signed in nowhere: the sign-in state that outlives a session in this test process is cleared.</summary>
		static void ClearSignIn()
		{
			typeof(CGooglePlayService).GetField("isAuthenticate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			typeof(Facebook.Unity.FB).GetProperty("IsInitialized").SetValue(null, false);
			typeof(Facebook.Unity.AccessToken).GetProperty("CurrentAccessToken").SetValue(null, null);
		}

		public bool HasQuit => m_Host.HasQuit;

		/// <summary>Runs the command lines and returns all that they printed.</summary>
		public string Play(params string[] lines)
		{
			StringBuilder output = new StringBuilder();
			foreach (string line in lines)
				output.Append(m_Host.Command(line));
			return output.ToString();
		}

		/// <summary>Plays second by second until the condition holds, of the game or of what was printed (at most the given
		/// seconds); returns the given log and what was printed.</summary>
		public string PlayUntil(Func<string, bool> done, string what, int seconds, string log = "")
		{
			for (int i = 0; i < seconds && !done(log); i++)
				log += Play("wait 1");
			Assert.True(done(log), "no " + what + " within " + seconds + " s:\n" + log);
			return log;
		}

		/// <summary>The language choice and the download prompt of a first start, up to the login scene.</summary>
		public string PlayToLogin(string language = "Eng")
		{
			return Play("wait 1", "tap Panel_SelectLanguage.OnClick_" + language, "tap Panel_SelectLanguage.OnClick_Ok", "wait 2",
				"tap AssetBundleManager.OnClick_MainDownload", "wait 5");
		}

		/// <summary>A new guest with a nickname of its own, through the login chain into the main battle.</summary>
		public string PlayToBattle(string language = "Eng")
		{
			return PlayToNickname("T" + Guid.NewGuid().ToString("N").Substring(0, 8), language) + Play("tap Panel_CharPreview.OnClick_BattleButton", "wait 5");
		}

		/// <summary>A first start to a new guest account that takes that nickname, up to the hero preview.</summary>
		public string PlayToNickname(string nick, string language = "Eng")
		{
			return PlayToLogin(language) + Play("tap Panel_Login.OnClcik_Guest", "wait 3", "input Input " + nick, "tap Panel_NickName.OnOk", "wait 1");
		}

		/// <summary>A new start on that data folder: the returning user's Start, through the login chain into the main battle.</summary>
		public static Session Return(string dataDir, out string log)
		{
			Session session = new Session(dataDir);
			log = session.Play("wait 6", "tap Panel_Login.OnLoginButtonClick", "wait 8");
			Assert.Contains("Scene loaded: Battle", log);
			return session;
		}

		/// <summary>Test-only hook: changes the account of this data folder's user on the server stand-in (the client sees
		/// it in the server's next replies, all of it at its next login).</summary>
		internal static void OnServer(Action<GameServer.Account> change)
		{
			lock (GameServer.Account.Gate)
				change(GameServer.Account.Find(PlayerPrefs.GetString("UserID", string.Empty)));
		}

		/// <summary>Test-only hook: reads the account of this data folder's user on the server stand-in.</summary>
		internal static T Server<T>(Func<GameServer.Account, T> read)
		{
			lock (GameServer.Account.Gate)
				return read(GameServer.Account.Find(PlayerPrefs.GetString("UserID", string.Empty)));
		}

		/// <summary>Runs the play with that environment setting, then puts the setting back.</summary>
		public static void WithSetting(string name, string value, Action play)
		{
			string previous = Environment.GetEnvironmentVariable(name);
			Environment.SetEnvironmentVariable(name, value);
			try
			{
				play();
			}
			finally
			{
				Environment.SetEnvironmentVariable(name, previous);
			}
		}

		public void Dispose()
		{
			m_Host.Quit();
			m_Host.Dispose();
		}
	}
}
