/*
 * Loads and shows rewarded video ads through the shared Google Mobile Ads RewardBasedVideoAd.
 * Start builds one AdRequest that every later load reuses. It then calls RequestInterstitial,
 * which loads an ad and wires the event handlers. ShowAds plays a loaded ad and at once requests
 * the next one, and the close and rewarded handlers also request again. Only the rewarded handler
 * reports to the server, through NetworkManager.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class ADMOBHelper : MonoBehaviour {

	RewardBasedVideoAd rewardBasedVideo;
	AdRequest request;
	/// <summary>
	/// Read once from Helper.s_AdmobId when the component is created; every load uses this unit id.
	/// </summary>
	string adUnitId = Helper.s_AdmobId;

	void Start ()
	{
		// Start must run before LoadAD or ShowAds, because both use the request built here and the
		// rewardBasedVideo that RequestInterstitial assigns.
		request = new AdRequest.Builder().Build();
		RequestInterstitial();
	}

	public void RequestInterstitial()
	{
		// Each call detaches the handlers before attaching them to the shared RewardBasedVideoAd.Instance,
		// so each handler stays attached only once.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.LoadAd(request, adUnitId);
		rewardBasedVideo.OnAdOpening -= HandleOpen;
		rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdLoaded -= HandleOnAdLoaded;
		rewardBasedVideo.OnAdClosed -= HandleClose;
		rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdLeavingApplication -= HandleLeave;
		rewardBasedVideo.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleOpen;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdLoaded += HandleOnAdLoaded;
		rewardBasedVideo.OnAdClosed += HandleClose;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdLeavingApplication += HandleLeave;
		rewardBasedVideo.OnAdFailedToLoad += HandleOnAdFailedToLoad;
	}

    public void LoadAD()
    {
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void ShowAds ()
	{
		// When no ad has loaded yet nothing happens, and the caller gets no sign that the ad was
		// not shown.
		if (rewardBasedVideo.IsLoaded())
		{
			GoogleAnalyticsController.Instance.EventLog("Ads", "ViewCall", "AdMob", 1);
			rewardBasedVideo.Show();
            // RequestInterstitial right after this reassigns the same shared instance and starts
            // loading the next ad.
            rewardBasedVideo = null;
            RequestInterstitial();
        }
	}


	// AdRewardedMobMobileScript Start // 

	public void HandleOpen (object sender, EventArgs args)
	{
	}


	public void HandleRewardBasedVideoStarted (object sender, EventArgs args)
	{
	}

	public void HandleClose (object sender, EventArgs args)
	{
        rewardBasedVideo = null;
        RequestInterstitial();
    }

	public void HandleRewardBasedVideoRewarded (object sender, EventArgs args)
	{
		rewardBasedVideo = null;
        RequestInterstitial();

        // Only the reward event reports to the server; a close without a reward only reloads.
        Singleton<NetworkManager>.Instance.Send_AdsDiaView();
    }

	public void HandleLeave (object sender, EventArgs args)
	{
	}

	public void HandleOnAdLoaded (object sender, EventArgs args)
	{
	}

    public void HandleOnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
	}
	
	// AdRewardedMobMobileScript End // 

}
