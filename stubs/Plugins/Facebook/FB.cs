// Stand-in for the Facebook SDK's sign-in (Facebook.Unity): sign-in is not rebuilt. Init succeeds at once and a login
// succeeds at once, its callback run before LogInWithReadPermissions returns, with a user id taken from the
// environment variable GAME_FB_USER, or "fb-local-user" when it is not set. Nothing is sent anywhere or saved.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public interface ILoginResult
	{
	}

	internal class LoginResult : ILoginResult
	{
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }

		internal AccessToken(string userId)
		{
			UserId = userId;
		}
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string userId = Environment.GetEnvironmentVariable("GAME_FB_USER");
			if (string.IsNullOrEmpty(userId))
				userId = "fb-local-user";
			AccessToken.CurrentAccessToken = new AccessToken(userId);
			UnityEngine.Debug.Log("Facebook sign-in stand-in: signed in as " + userId);
			if (callback != null)
				callback(new LoginResult());
		}
	}
}
