using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoginTests
	{
		[Fact]
		public void FirstStartReachesTheLoginScreenAndTheTermsThenASecondStartSkipsLanguageAndDownload()
		{
			string dataDir;
			using (Session session = new Session())
			{
				dataDir = session.DataDir;
				string screen = session.PlayToLogin() + session.Play("screen");
				Assert.Empty(UnityEngine.Engine.Exceptions);
				Assert.Contains("[Panel_Login]", screen);
				Assert.Contains("[License_UI]", screen);
				Assert.Contains("Terms of Service", screen);
				Assert.Contains("Privacy Policy", screen);

				// A new user chooses how to log in: the Facebook and Google Play buttons show, Start and Reset do not.
				Transform login = UI.Panel_Login.transform;
				Assert.True(login.gameObject.activeInHierarchy);
				Assert.True(login.Find("Panel_SelectLogin/Button_Facebook").gameObject.activeInHierarchy);
				Assert.True(login.Find("Panel_SelectLogin/Button_Gps").gameObject.activeInHierarchy);
				Assert.False(login.Find("Button_Start").gameObject.activeInHierarchy);
				Assert.False(login.Find("Button_Reset").gameObject.activeInHierarchy);

				// OK is refused until both boxes are ticked.
				UIButton ok = UI.LicenseUI.transform.Find("Panel_License/OKBtn").GetComponent<UIButton>();
				Assert.False(ok.isEnabled);
				screen = session.Play("tap License_UI.OnClickOKBtn", "screen");
				Assert.Contains("[License_UI]", screen);

				Tick(session, "AccessTerms");
				Assert.False(ok.isEnabled);
				screen = session.Play("tap License_UI.OnClickOKBtn", "screen");
				Assert.Contains("[License_UI]", screen);

				Tick(session, "AgreementInfo");
				Assert.True(ok.isEnabled);
				screen = session.Play("tap License_UI.OnClickOKBtn", "screen");
				Assert.DoesNotContain("[License_UI]", screen);
				Assert.Contains("[Panel_Login]", screen);
			}

			// Same data folder: the kept bundle version takes the no-patch path straight to the tables and Login.
			using (Session session = new Session(dataDir))
			{
				string screen = session.Play("wait 1", "screen");
				Assert.DoesNotContain("[Panel_SelectLanguage]", screen);
				Assert.DoesNotContain("Download now?", screen);
				screen = session.Play("wait 5", "screen");
				Assert.DoesNotContain("Download now?", screen);
				Assert.Contains("[Panel_Login]", screen);
				Assert.Empty(UnityEngine.Engine.Exceptions);
			}
		}

		[Fact]
		public void AServerWithANewerAppVersionShowsTheStoreMessageAndStops()
		{
			Session.WithSetting("GAME_APKVER", "5", () =>
			{
				using (Session session = new Session())
				{
					string screen = session.Play("wait 1", "tap Panel_SelectLanguage.OnClick_Eng", "tap Panel_SelectLanguage.OnClick_Ok", "wait 2", "screen");
					Assert.Contains("A new version of the app is available. Please update it from the store.", screen);

					screen = session.Play("wait 5", "screen");
					Assert.Contains("A new version of the app is available.", screen);
					Assert.DoesNotContain("Download now?", screen);
					Assert.DoesNotContain("[Panel_Login]", screen);

					// The box's OK opens the store.
					Assert.Contains("Application.OpenURL: market://", session.Play("tap AssetBundleManager.OnClick_GoStore"));
				}
			});
		}

		/// <summary>A first start with the patch server at version 2 takes each bundle from the newest version that lists it. When the
		/// server cannot be reached during the download, the failure shows and its OK downloads again.</summary>
		[Fact]
		public void AFirstDownloadTakesTheNewestBundlesAndOneThatFailsIsOfferedAgain()
		{
			Session.WithSetting("GAME_PATCHVER", "2", () =>
			{
				using (Session session = new Session())
				{
					string screen = session.Play("wait 1", "tap Panel_SelectLanguage.OnClick_Eng", "tap Panel_SelectLanguage.OnClick_Ok", "wait 2");
					Session.WithSetting("GAME_SERVER", "localhost:1", () => screen = session.Play("tap AssetBundleManager.OnClick_MainDownload", "wait 5", "screen"));
					Assert.Contains("The download failed. Please try again.", screen);
					Assert.DoesNotContain("Scene loaded: Login", screen);

					screen = session.Play("tap AssetBundleManager.OnClick_ReAllDownload", "wait 5", "screen");
					Assert.Contains("[Panel_Login]", screen);
					Assert.Equal(2, PlayerPrefs.GetInt("Resource_prefabs_ui"));
				}
			});
		}

		/// <summary>Ticks the box of that agreement block, whose toggle reports to the block.</summary>
		static void Tick(Session session, string block)
		{
			session.Play("tap UIToggle.Set@" + block + " true");
		}
	}
}
