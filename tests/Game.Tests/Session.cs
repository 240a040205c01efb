using System;
using System.IO;
using System.Reflection;
using System.Text;
using Player;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>One run of the Player, as the README starts it, on a data folder of its own; the game server stand-in runs once for all tests.</summary>
	public sealed class Session : IDisposable
	{
		static string s_Server;
		readonly Host m_Host = new Host();
		public readonly string DataDir;

		public Session(string dataDir = null)
		{
			if (s_Server == null)
				s_Server = GameServer.Server.Start(0);
			Environment.SetEnvironmentVariable("GAME_SERVER", s_Server);
			DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			ClearSignIn();
			m_Host.Start();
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

		/// <summary>The language choice and the download prompt of a first start, up to the login scene.</summary>
		public string PlayToLogin()
		{
			return Play("wait 1", "tap Panel_SelectLanguage.OnClick_Eng", "tap Panel_SelectLanguage.OnClick_Ok", "wait 2",
				"tap AssetBundleManager.OnClick_MainDownload", "wait 5");
		}

		/// <summary>A new guest with a nickname of its own, through the login chain into the main battle.</summary>
		public string PlayToBattle()
		{
			return PlayToLogin() + Play("tap Panel_Login.OnClcik_Guest", "wait 3", "input Input T" + Guid.NewGuid().ToString("N").Substring(0, 8),
				"tap Panel_NickName.OnOk", "wait 1", "tap Panel_CharPreview.OnClick_BattleButton", "wait 5");
		}

		public void Dispose()
		{
			m_Host.Quit();
			m_Host.Dispose();
		}
	}
}
