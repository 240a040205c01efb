/*
 * Signs the player in to Google Play Games through Unity's Social API and gates achievement and
 * leaderboard calls on that sign-in. Awake activates PlayGamesPlatform as the Social
 * implementation, which has to happen before initGoogleLogin calls Social.localUser.Authenticate.
 * callbackGoogleLogin stores the result in the shared static flag, saves the player id and sends
 * the same choice of network request as the Facebook flow. The static helpers return silently
 * until that flag is true.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
public class CGooglePlayService : MonoBehaviour
{
    private bool IsLoginApply = true;
    /// <summary>
    /// Static, so one successful sign-in on any instance enables every static helper; a failed
    /// callback sets it back to false.
    /// </summary>
    private static bool isAuthenticate = false;

    private void Awake()
    {
        PlayGamesClientConfiguration config =
            new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = false;

        PlayGamesPlatform.Activate();
    }

    public void initGoogleLogin(bool IsLogin = true)
    {
        IsLoginApply = IsLogin;

        // Once signed in, later calls go straight to the sign-in callback.
        if (isAuthenticate)
        {
            // Skips Authenticate and reuses the current localUser id, sending the network request
            // chosen by the new IsLoginApply.
            callbackGoogleLogin(true);
            return;
        }


        Social.localUser.Authenticate(callbackGoogleLogin);
    }


    void callbackGoogleLogin(bool success)
    {
        isAuthenticate = success;
        if (success)
        {
            // The cast relies on Activate in Awake having made Play Games the active Social
            // platform.
            MyPlayerPrefs.SaveGoogleToken(((PlayGamesLocalUser)Social.localUser).id);
            if (IsLoginApply)
            {
                if (PlayerPrefs.HasKey("UserID"))
                {
                    Singleton<NetworkManager>.Instance.Send_Login();
                }
                else
                {
                    Singleton<NetworkManager>.Instance.Send_LoginGoogle();
                }
            }
            else
            {
                Singleton<NetworkManager>.Instance.Send_FindAuth();
            }
        }
        else
        {

        }
    }

	public static void UnlockAchievement(string id)
    {
	    if (!isAuthenticate) {
		    return;
	    }

	    // Reporting 100.0 percent progress unlocks the achievement; the result is ignored.
	    Social.ReportProgress(id, 100.0, success => { });
	}

	public static void IncrementingAchievement(string id, int score)
    {
	    if (!isAuthenticate) {
		    return;
	    }

	    // Adds score steps to an incremental achievement rather than setting a total.
	    PlayGamesPlatform.Instance.IncrementAchievement(
		    id, score, success => { });
	}

	public static void PostLeaderBoard(string id, int score)
    {
	    if (!isAuthenticate) {
		    return;
	    }

	    Social.ReportScore(score, id, success => { });
	}

    public static void ShowAchivement()
    {
        if (!isAuthenticate)
        {
            return;
        }

        Social.ShowAchievementsUI();
    }


    public static void ShowLeaderboard()
    {
        if (!isAuthenticate)
        {
            return;
        }

        Social.ShowLeaderboardUI();
    }
}
