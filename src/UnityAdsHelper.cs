/*
 * Wraps Unity Ads. Init starts the SDK with test mode tied to debug builds, ShowAd plays a
 * placement, and HandleShowResult reacts to the outcome. A static flag set by ShowAd(bool) routes
 * every outcome, including an ad that is not ready. Shop views report to the server through
 * NetworkManager, using the dia variant when bEnableAdmob is set, and other views tell the
 * Timeleap UI the ad has ended. Finished, skipped and failed ads take the same route and differ
 * only in the log.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour
{
	private static bool m_IsShopView = true;
	
	public static bool bEnableAdmob;
	
	// Use this for initialization
	public void Init () {
		
		bool debugCheck = Debug.isDebugBuild;
		
		string gameId = null;
		
		if(debugCheck)
		{
			gameId = "YOUR_UNITY_ADS_GAME_ID";
		}
		else
		{
			gameId = "YOUR_UNITY_ADS_GAME_ID";
		}
		
		// A null or empty ID logs an error and skips initialization entirely.
		if (string.IsNullOrEmpty (gameId)) 
		{
			Debug.LogError ("A valid game ID is required to initialize Unity Ads.");
			return;
		}
		
		// perform automatic setup:
		Advertisement.debugMode = debugCheck;
		Helper.Log (string.Format ("Initializing Unity Ads for game ID {0} with test mode {1}...", gameId, debugCheck ? "enabled" : "disabled"));
		Advertisement.Initialize (gameId, debugCheck);
	}
	
	public void setEnableDia(bool b)
	{
		// Sets the static flag that selects the dia report for shop views.
		bEnableAdmob = b;
	}

	/// <summary>
	/// Shows the ad.
	/// </summary>
	/// <returns><c>true</c>, if ad was shown, <c>false</c> otherwise.</returns>
	/// <param name="zone">Zone.</param>
	public static bool ShowAd(string zone = null) {

		GoogleAnalyticsController.Instance.EventLog("Ads","ViewCall","Unity",1);

		// The zone determines behaviour of ad - rewarded, promotion etc. Feel free to use it as per your game needs: 
		// http://unityads.unity3d.com/help/Advanced/Multiple%20Placements
		if (string.IsNullOrEmpty (zone))
			zone = null;
		
		// abort if unity is not ready yet:
		if (!Advertisement.IsReady (zone)) 
		{
			// When no ad can play, the same completion route as a shown ad still runs before
			// returning false.
			if(m_IsShopView)
			{
				if ( !bEnableAdmob )
				{
					Singleton<NetworkManager>.Instance.Send_AdsView();
				}
				else
				{
					Singleton<NetworkManager>.Instance.Send_AdsDiaView();
				}
			}
			else
			{
				if(UI.Timeleap != null)
				{
					UI.Timeleap.AdsEnd();
				}
			}

			Debug.LogWarning (string.Format ("Unable to show ad. The ad placement zone ({0}) is not ready.", zone ?? "default"));
			return false;
		}
		
		// configure show options:
		ShowOptions options = new ShowOptions ();
		// The outcome arrives later through HandleShowResult, so a true return means only that
		// Show was called.
		options.resultCallback = HandleShowResult;
		
		
		// show interstitial ad:
		Advertisement.Show (zone, options);
		return true;
		
	}
	
	private static void HandleShowResult(ShowResult result)
	{
		switch(result)
		{
		case ShowResult.Finished:
			if(m_IsShopView)
			{
				if ( !bEnableAdmob )
				{
					Singleton<NetworkManager>.Instance.Send_AdsView();
				}
				else
				{
					Singleton<NetworkManager>.Instance.Send_AdsDiaView();
				}
			}
			else
			{
				if(UI.Timeleap != null)
				{
					UI.Timeleap.AdsEnd();
				}
			}

			Helper.Log("The ad was successfully shown.");

			break;
		case ShowResult.Skipped:
			if(m_IsShopView)
			{
				if ( !bEnableAdmob )
				{
					Singleton<NetworkManager>.Instance.Send_AdsView();
				}
				else
				{
					Singleton<NetworkManager>.Instance.Send_AdsDiaView();
				}
			}
			else
			{
				if(UI.Timeleap != null)
				{
					UI.Timeleap.AdsEnd();
				}
			}

			Helper.Log("The ad was skipped before reaching the end.");

			break;
		case ShowResult.Failed:
			if(m_IsShopView)
			{
				if ( !bEnableAdmob )
				{
					Singleton<NetworkManager>.Instance.Send_AdsView();
				}
				else
				{
					Singleton<NetworkManager>.Instance.Send_AdsDiaView();
				}
			}
			else
			{
				if(UI.Timeleap != null)
				{
					UI.Timeleap.AdsEnd();
				}
			}

			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	public void ShowAd(bool IsShopView)
	{
		// Sets the static route flag before showing the rewardedVideo placement. The flag stays in
		// place for later calls of the static ShowAd.
		m_IsShopView = IsShopView;

		ShowAd("rewardedVideo");
	}
}
