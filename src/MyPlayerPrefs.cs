/*
 * Wraps Unity PlayerPrefs with a static save and load pair for each stored setting: user id, sound
 * volumes, blur, language, FPS limit, login tokens, asset patch version, tutorial flags and a
 * notification time. Load methods for options push the value they read straight into GameOption,
 * while the others return it. Each load passes a default that is used when the key is absent. The
 * singleton Init only names its GameObject and keeps it across scene loads, and the static methods
 * do not need it.
 */
using UnityEngine;
using System;

public class MyPlayerPrefs : Singleton<MyPlayerPrefs>
{
    public override void Release()
    {
        base.Release();
    }

    public override void Init()
    {
        base.Init();
        this.thisGameObject.name = "MyPlayerPrefs";
        DontDestroyOnLoad(this.thisGameObject);
    }

    public static void DeleteAll()
    {
        // Erases every PlayerPrefs key of the application, not only the ones written here.
        PlayerPrefs.DeleteAll();
    }
    public static void DeleteKey(string strKey)
    {
        PlayerPrefs.DeleteKey(strKey);
    }

    public static void SaveUserId(string strToken)
    {
        PlayerPrefs.SetString("UserID", strToken);
    }
    public static string LoadUserId()
    {
        // Empty string when no user id has been saved.
        return PlayerPrefs.GetString("UserID", string.Empty);
    }

    public static void SaveBgmVolumn()
    {
        // Saves the current GameOption value, so GameOption must be updated before this call.
        PlayerPrefs.SetFloat("BgmVolumn", GameOption.VolumnBgm);
    }
    public static void LoadBgmVolumn()
    {
        // 0.5 is used when the key has never been saved.
        float Vol = PlayerPrefs.GetFloat("BgmVolumn", 0.5f);
        GameOption.SetVolumnBgm(Vol);
    }

    public static void SaveEnvVolumn()
    {
        PlayerPrefs.SetFloat("EnvVolumn", GameOption.VolumnEnv);
    }
    public static void LoadEnvVolumn()
    {
        float Vol = PlayerPrefs.GetFloat("EnvVolumn", 0.5f);
        GameOption.SetVolumnEnv(Vol);
    }

    public static void SaveBlurOn()
    {
        // Stored as 1 or 0, because PlayerPrefs has no bool type.
        PlayerPrefs.SetInt("BlurOn", Convert.ToInt32(GameOption.Is_Bluer_On));
    }
    public static void LoadBlurOn()
    {
        // Any stored value other than 1 reads as off.
        bool On = (PlayerPrefs.GetInt("BlurOn", 1) == 1) ? true : false;//기본값 On
        GameOption.SetIsBlurOn(On);
    }

    public static void SaveLanguageType()
    {
        PlayerPrefs.SetInt("Language", (int)GameOption.eTempLanguage);
    }
    public static void SaveLanguageType(int Type)
    {
        // Stores the raw int with no range check.
        PlayerPrefs.SetInt("Language", Type);
    }
    public static int LoadLanguageType()
    {
        int Type = PlayerPrefs.GetInt("Language", 4);//기본값 영어
        // A negative stored value is returned to the caller but not applied to GameOption.
        if (Type >= 0)
            GameOption.SetLanguage((GameOption.e_Language)Type);

        return Type;
    }

    public static void SaveFPSLimit()
    {
        PlayerPrefs.SetInt("FPSLimitType", (int)GameOption.eFPSType);
    }
    public static void LoadFPSLimit()
    {
        // The stored int is cast to the enum without checking that it names a member, and 2 is
        // used when absent.
        GameOption.e_FPSLimitType Type = (GameOption.e_FPSLimitType)PlayerPrefs.GetInt("FPSLimitType", 2);
        GameOption.SetFPSType(Type);
    }

    public static void SaveFacebookToken(string Token)
    {
        PlayerPrefs.SetString("FBToken", Token);
    }
    public static string LoadFacebookToken()
    {
        return PlayerPrefs.GetString("FBToken", string.Empty);
    }

    public static void SaveGoogleToken(string Token)
    {
        PlayerPrefs.SetString("GoogleToken", Token);
    }
    public static string LoadGoogleToken()
    {
        return PlayerPrefs.GetString("GoogleToken", string.Empty);
    }

    public static void SaveAssetPatchVer(int Ver)
    {
        PlayerPrefs.SetInt("AssetPatchVer", Ver);
    }

    public static int LoadAssetPatchVer()
    {
        // 0 when no version has been saved.
        return PlayerPrefs.GetInt("AssetPatchVer", 0);
    }

    public static void SaveTutorialComboSlot()
    {
        // Each tutorial flag is written as 1 once done; its load returns 0 until then.
        PlayerPrefs.SetInt("TutorialComboSlot", 1);
    }

    public static int LoadTutorialComboSlot()
    {
        return PlayerPrefs.GetInt("TutorialComboSlot", 0);
    }

    public static void SaveTutorialComboUpgrade()
    {
        PlayerPrefs.SetInt("TutorialComboUpgrade", 1);
    }

    public static int LoadTutorialComboUpgrade()
    {
        return PlayerPrefs.GetInt("TutorialComboUpgrade", 0);
    }

    public static void SaveTutorialCharacterChange()
    {
        PlayerPrefs.SetInt("TutorialCharacterChange", 1);
    }

    public static int LoadTutorialCharacterChange()
    {
        return PlayerPrefs.GetInt("TutorialCharacterChange", 0);
    }

    public static void SaveTutorialTimeleap()
    {
        PlayerPrefs.SetInt("TutorialTimeleap", 1);
    }

    public static int LoadTutorialTimeleap()
    {
        return PlayerPrefs.GetInt("TutorialTimeleap", 0);
    }

    public static void DeleteTutorial()
    {
        // Clears only the four tutorial flags, so every tutorial load returns 0 again.
        PlayerPrefs.DeleteKey("TutorialComboSlot");
        PlayerPrefs.DeleteKey("TutorialComboUpgrade");
        PlayerPrefs.DeleteKey("TutorialTimeleap");
        PlayerPrefs.DeleteKey("TutorialCharacterChange");
    }

    public static void SaveNotifyDate(int iTime)        // 마지막 체크 시간 확인
    {
        PlayerPrefs.SetInt("NotifyTime", iTime);
    }

    public static int LoadNotifyDate()
    {
        // 0 when no time has been saved.
        return PlayerPrefs.GetInt("NotifyTime", 0);
    }
}
