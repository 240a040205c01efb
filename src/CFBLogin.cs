/*
 * Logs the player in through the Facebook SDK and passes the outcome to the game's network layer.
 * initFB records which request to make and initializes the SDK if needed. InitCallback then asks
 * for read permissions and logs an app activation event. AuthCallback saves the token's user id
 * and sends Send_Login when a saved "UserID" exists, Send_LoginFB otherwise, or Send_FindAuth when
 * initFB was called with false.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class CFBLogin : MonoBehaviour
{
    /// <summary>
    /// Written by initFB before any callback runs and read only in AuthCallback, so the latest
    /// initFB argument decides the request.
    /// </summary>
    private bool IsLoginApply = true;
    private void Awake()
    {

    }

    public void initFB(bool IsLogin = true)
    {
        IsLoginApply = IsLogin;
        // The login prompt is only requested from InitCallback. Once the SDK is initialized, later
        // calls go straight to InitCallback.
        if (!FB.IsInitialized)
        {
            FB.Init(this.InitCallback, this.OnHideUnity);

        }
        else
        {
            // Already initialized, request login and activate the app
            InitCallback();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            List<string> perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, this.AuthCallback);
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.LogWarning("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
    }


    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            // Even when FB.IsLoggedIn is true, a missing token means nothing is saved or sent.
            if (aToken == null)
                return;

            MyPlayerPrefs.SaveFacebookToken(aToken.UserId);

            if (IsLoginApply)
            {
                if (PlayerPrefs.HasKey("UserID"))
                {
                    Singleton<NetworkManager>.Instance.Send_Login();
                }
                else
                {
                    Singleton<NetworkManager>.Instance.Send_LoginFB();
                }
            }
            else
            {
                Singleton<NetworkManager>.Instance.Send_FindAuth();
            }
        }
        else
        {
            // Reached for every result where FB.IsLoggedIn is false, so errors log this same
            // message.
            Debug.LogWarning("User cancelled login");
        }
    }
}
