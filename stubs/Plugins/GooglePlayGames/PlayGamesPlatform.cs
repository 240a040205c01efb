// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): sign-in and achievements are
// not rebuilt. Activate() makes the platform UnityEngine.Social.Active, so Social.localUser is a PlayGamesLocalUser
// whose Authenticate succeeds at once (callback before it returns) with the id taken from the environment variable
// GAME_GOOGLE_USER, or "google-local-user" when it is not set. Achievement and score reports are accepted (callback
// true) and logged ("Google Play Games stand-in: ..."); the Play Games screens are not shown.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public string id { get; private set; } = string.Empty;

		public void Authenticate(Action<bool> callback)
		{
			string userId = Environment.GetEnvironmentVariable("GAME_GOOGLE_USER");
			if (string.IsNullOrEmpty(userId))
				userId = "google-local-user";
			id = userId;
			Debug.Log("Google Play Games sign-in stand-in: signed in as " + userId);
			if (callback != null)
				callback(true);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		PlayGamesPlatform()
		{
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			Debug.Log("Google Play Games stand-in: achievement " + achievementID + " +" + steps);
			if (callback != null)
				callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Google Play Games stand-in: achievement " + achievementID + " at " + progress + "%");
			if (callback != null)
				callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Google Play Games stand-in: score " + score + " on " + board);
			if (callback != null)
				callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Google Play Games stand-in: achievements screen asked for (not shown)");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Google Play Games stand-in: leaderboard screen asked for (not shown)");
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
