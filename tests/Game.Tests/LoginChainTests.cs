using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The login chain: guest login with a new nickname, a returning user's Start, Facebook and Google login.</summary>
	public class LoginChainTests
	{
		static readonly string[] Chain = { "[Send] inquirypvpcombo", "[Recv] inquirypvpcombo", "[Send] inquiryachivements", "[Recv] inquiryachivements",
			"[Send] getcharacterstatus", "[Recv] getcharacterstatus", "[Send] inquirypassive", "[Recv] inquirypassive", "[Send] endhard", "[Recv] endhard" };

		[Fact]
		public void GuestGetsANicknameThenPreviewsTheHeroesAndGoesToBattle()
		{
			using (Session session = new Session())
			{
				session.PlayToLogin();
				string log = session.Play("tap Panel_Login.OnClcik_Guest", "wait 3", "screen");
				Assert.Contains("[Send] Auth {\"s_UUID\":\"\"", log);
				Assert.Contains("[GameServer] new account", log);
				Assert.Contains("[Panel_NickName]", log);
				Assert.Contains("Label_Char0: Lexi Dias", log);

				string screen = session.Play("input Input a", "tap Panel_NickName.OnOk", "screen");
				Assert.Contains("Label_Error: Enter at least 2 characters.", screen);
				Assert.DoesNotContain("[Send] nickname", screen);

				screen = session.Play("input Input Tester", "tap Panel_NickName.OnOk", "wait 1", "screen");
				Assert.Contains("[Recv] nickname {\"i_Result\":0", screen);
				Assert.DoesNotContain("[Panel_NickName]", screen);
				Assert.Contains("Label_ButtonBattle: COMBAT", screen);

				// The arrows step through a hero's costume sets (two each): the set's name and model show, Left goes back.
				screen = session.Play("tap Panel_CharPreview.OnClick_Char0Right", "screen");
				Assert.Contains("Label_Desc: Set A", screen);
				Assert.StartsWith("Lexi_SetA", Singleton<CharacterScene>.Instance.GetPlayer(ObjectDefine.e_PlayerType.Lexi).name);
				string back = session.Play("tap Panel_CharPreview.OnClick_Char0Left", "tap Panel_CharPreview.OnClick_Char1Left", "screen");
				Assert.DoesNotContain("Label_Desc: Set A", back);
				Assert.Equal("Lexi", Singleton<CharacterScene>.Instance.GetPlayer(ObjectDefine.e_PlayerType.Lexi).name.Replace("(Clone)", ""));
				Assert.NotNull(Singleton<CharacterScene>.Instance.GetPlayer(ObjectDefine.e_PlayerType.Sherin));
				Assert.DoesNotContain("Error:", log + screen + back);

				AssertChainToBattle(PlayUntilBattle(session, "tap Panel_CharPreview.OnClick_BattleButton"));
			}
		}

		[Fact]
		public void AReturningUserSeesStartAndGoesStraightToBattle()
		{
			string dataDir;
			string nick = "Back" + Guid.NewGuid().ToString("N").Substring(0, 6);
			using (Session session = new Session())
			{
				dataDir = session.DataDir;
				session.PlayToNickname(nick);
			}

			using (Session session = new Session(dataDir))
			{
				string screen = session.Play("wait 6", "screen");
				Assert.Contains("[Panel_Login]", screen);
				Assert.True(UI.Panel_Login.transform.Find("Button_Start").gameObject.activeInHierarchy);
				Assert.False(UI.Panel_Login.transform.Find("Panel_SelectLogin").gameObject.activeInHierarchy);

				string log = PlayUntilBattle(session, "tap Panel_Login.OnLoginButtonClick");
				Assert.Contains("[Send] Auth {\"s_UUID\":\"" + PlayerPrefs.GetString("UserID", string.Empty) + "\"", log);
				Assert.Contains("\"s_NickName\":\"" + nick + "\"", log);
				Assert.DoesNotContain("Scene loaded: Character", log);
				AssertChainToBattle(log);
			}
		}

		/// <summary>The account reset on the login screen forgets what the device kept: the next start downloads the data again and asks how to
		/// log in; the new guest account is refused the old account's nickname, which is taken.</summary>
		[Fact]
		public void ResetForgetsTheAccountAndTheDownloadedData()
		{
			string dataDir;
			string nick = "Old" + Guid.NewGuid().ToString("N").Substring(0, 6);
			using (Session session = new Session())
			{
				dataDir = session.DataDir;
				session.PlayToNickname(nick);
			}

			using (Session session = new Session(dataDir))
			{
				string screen = session.Play("wait 6", "tap Panel_Login.OnClick_Reset", "screen");
				Assert.Contains("계정 정보가 초기화 되었습니다", screen);
				Assert.Equal(string.Empty, PlayerPrefs.GetString("UserID", string.Empty));
			}

			using (Session session = new Session(dataDir))
			{
				Assert.Contains("Download now?", session.Play("wait 3", "screen"));
				session.Play("tap AssetBundleManager.OnClick_MainDownload", "wait 5");
				Assert.True(UI.Panel_Login.transform.Find("Panel_SelectLogin").gameObject.activeInHierarchy);
				Assert.False(UI.Panel_Login.transform.Find("Button_Start").gameObject.activeInHierarchy);

				string screen = session.Play("tap Panel_Login.OnClcik_Guest", "wait 3", "input Input " + nick, "tap Panel_NickName.OnOk", "screen");
				Assert.Contains("[GameServer] new account", screen);
				Assert.Contains("[Recv] nickname {\"i_Result\":5012", screen);
				Assert.Contains("Label_Error: That nickname is taken.", screen);
			}
		}

		[Fact]
		public void FacebookLoginMakesAnAccount()
		{
			AssertSnsLoginMakesAnAccount("GAME_FB_USER", "tap Panel_Login.OnClick_Facebook", "\"i_Type\":1", "Facebook sign-in stand-in: signed in as ");
		}

		[Fact]
		public void GoogleLoginMakesAnAccount()
		{
			AssertSnsLoginMakesAnAccount("GAME_GOOGLE_USER", "tap Panel_Login.OnClick_GooglePlay", "\"i_Type\":2", "Google Play Games sign-in stand-in: signed in as ");
		}

		/// <summary>From a fresh data folder the sign-in stand-in answers with the setting's user; AuthSNS makes the account and the new user names a hero.</summary>
		static void AssertSnsLoginMakesAnAccount(string setting, string tap, string type, string signedIn)
		{
			string user = "sns" + Guid.NewGuid().ToString("N");
			Session.WithSetting(setting, user, () =>
			{
				using (Session session = new Session())
				{
					session.PlayToLogin();
					string log = session.Play(tap, "wait 3", "screen");
					Assert.Contains(signedIn + user, log);
					Assert.Contains("[Send] AuthSNS {\"s_Token\":\"" + user + "\"", log);
					Assert.Contains(type, log);
					Assert.Contains("[GameServer] new account", log);
					Assert.Contains("[Recv] AuthSNS {\"i_Result\":0", log);
					Assert.NotEqual(string.Empty, PlayerPrefs.GetString("UserID", string.Empty));
					Assert.Contains("[Panel_NickName]", log);
					Assert.DoesNotContain("Error:", log);
				}
			});
		}

		/// <summary>Runs the command, then plays on until the Battle scene has loaded; returns the log up to that load.</summary>
		static string PlayUntilBattle(Session session, string command)
		{
			const string marker = "Scene loaded: Battle";
			string log = session.PlayUntil(l => l.Contains(marker), "Battle scene load", 20, session.Play(command));
			return log.Substring(0, log.IndexOf(marker, StringComparison.Ordinal) + marker.Length);
		}

		/// <summary>Each packet of the chain, in order, then the Battle load, with no error on the way.</summary>
		static void AssertChainToBattle(string log)
		{
			int at = 0;
			foreach (string step in Chain)
			{
				int next = log.IndexOf(step, at, StringComparison.Ordinal);
				Assert.True(next >= 0, "missing " + step + " after position " + at + ":\n" + log);
				at = next;
			}
			Assert.True(log.IndexOf("Scene loaded: Battle", at, StringComparison.Ordinal) > at);
			Assert.DoesNotContain("Error:", log);
		}
	}
}
