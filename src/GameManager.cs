/*
 * Starts up and shuts down the game's manager and info singletons, and holds game-wide state: time
 * scale, the pause flag, collision layers, the facing of the current player and enemy, ad and
 * login helper components, and one-shot reward requests. Init must run first. It initialises the
 * singletons in a set order, adds the helper components to this object and resolves the layer
 * indices that SetIgnoreChacterCollision relies on. SetGameSpeed writes the time scale as
 * GameSpeed plus BuffGameSpeed, times a factor, while PauseGame and ResetTimeScale write it
 * directly. OnApplicationQuit saves options and then releases the singletons.
 */
using System.Security.Cryptography;
using UnityEngine;
using System.Xml.Serialization;


using IgaworksUnityAOS;

public class GameManager : Singleton<GameManager>
{
    // 인스펙터에서 조정할 수있는 게임 스피드
    [SerializeField]
    float GameSpeed = 1.0f;
    float m_OldGameSpeed = 1.0f;

    // 캐릭터 강화 레벨
    [SerializeField]
    int CharacterLevel = 1;
    int m_OldCharacterLevel = 1;


    // 스테이지 레벨

    [SerializeField]
    int StageLevel = 1;
    int m_OldStageLevel = 1;

    private UnityAdsHelper m_UnityAdsHelper;
    private ADMOBHelper m_ADMOBHelper;
    private CFBLogin m_FBLogin;
    private CGooglePlayService m_GpsLogin;

    /// <summary>
    /// Extra speed that buffs add on top of GameSpeed; SetBuffGameSpeed keeps it at zero or above.
    /// </summary>
    private float BuffGameSpeed = 0.0f;
    /// <summary>
    /// Last sum of GameSpeed and BuffGameSpeed computed by SetGameSpeed, without the fTimeScale
    /// factor.
    /// </summary>
    public float CurSpeed;
    
    // 게임 일시 정지중인가?
    private bool m_bPause = false;
    // 게임 일시 정지 전에 유지 할 시간

    private float m_bRestoreTimeScale = 0;
    /// <summary>
    /// Set once the matching request has been sent; nothing here resets them, so each request goes
    /// out at most once per run.
    /// </summary>
    private bool SendPvpSeasonReward = false;
    private bool SendDailyReward = false;

    public bool IsPausedGame() { return m_bPause; }
    // 데일리 보상 받았나?
    public bool DailyNotice { get; private set; }

    /// <summary>
    /// Layer indices from LayerMask.NameToLayer, filled by Init; a name missing from the project's
    /// layers gives -1.
    /// </summary>
    public int LAYER_PLAYER { get; private set; }
    public int LAYER_ENEMY { get; private set; }
    public int LAYER_FLOOR { get; private set; }
    
    public bool BattleHardCoreDeath { get; private set; }

    public void SetBattleHardCoreDeath(bool IsDeath)
    {
        BattleHardCoreDeath = IsDeath; 
    }

	public GameDefine.TimeleapReward TimeleapRewardInfo { get; private set; }

    /// <summary>
    /// 1 after InitFacebook, 2 after InitGooglePlayServies, 0 before either; each value is only set
    /// when its helper component exists.
    /// </summary>
    public int TryConnectType { get; private set; }

    /// <summary>
    /// HP of the current enemy saved by BackupBattleSceneInfo, or 0 when there was no live enemy.
    /// </summary>
    public long BackUpMonsterHp
    { 
        get; private set; 
    }

    public static bool IsGameStart { get; set; }
    //푸시 신규 접속 체크 후 전송을 한 번만 하기 위한 bool 
    public static bool IsStartNotify { get; set; }
    public static bool IsOneStore { get; set; }

    /// <summary>
    /// Replaces any earlier reward info with a new object; SetTimeleapRewardInfoNull clears it.
    /// </summary>
    public void SetTimeleapRewardInfo(long Gold, int Powder)
    {
        TimeleapRewardInfo = new GameDefine.TimeleapReward();
        TimeleapRewardInfo.Gold = Gold;
        TimeleapRewardInfo.Powder = Powder;
    }

    public void SetTimeleapRewardInfoNull()
    {
        TimeleapRewardInfo = null;
    }

    public static bool IsAssetBundle
    {
        get;
        set;
    }

    void OnApplicationQuit()
    {
        // Options are saved before anything is released.
        GameOption.SaveOption();


        Singleton<TableManager>.Instance.Release();
        Singleton<ResourceManager>.Instance.Release();
        Singleton<EffectManager>.Instance.Release();
        Singleton<ObjectManager>.Instance.Release();
        Singleton<ObjectPoolManager>.Instance.Release();
        Singleton<SoundManager>.Instance.Release();

        // Network
        Singleton<NetworkManager>.Instance.Release();
        Singleton<ChatManager>.Instance.Release();

        //Info
        Singleton<MyPvpInfo>.Instance.Release();
        Singleton<MyAccount>.Instance.Release();
        Singleton<MyCharacter>.Instance.Release();
        Singleton<MyInventory>.Instance.Release();
        Singleton<MyComboBox>.Instance.Release();
        Singleton<MyPlayerPrefs>.Instance.Release();
        Singleton<AdRewardInfo>.Instance.Release();
        Singleton<MyBuffInfo>.Instance.Release();

        Singleton<InAppBillingManager>.Instance.Release();

        // Manager
        Singleton<UIPopupManager>.Instance.Release();
        Singleton<MyAchievementInfo>.Instance.Release();
    }

    public override void Init()
    {
        base.Init();

        thisGameObject.name = "GameManager";
        DontDestroyOnLoad(thisGameObject);

        // Network
        Singleton<NetworkManager>.Instance.Init();
        // NetworkManager and Helper are initialised before the rest; Helper.s_ChatIP is read
        // further down, after these calls.
        Singleton<Helper>.Instance.Init();

        Singleton<TableManager>.Instance.Init();
        Singleton<ResourceManager>.Instance.Init();
        Singleton<EffectManager>.Instance.Init();

        Singleton<SoundManager>.Instance.Init();

        Singleton<ObjectPoolManager>.Instance.Init();
        Singleton<ObjectManager>.Instance.Init();
        
        // Info
        Singleton<MyPvpInfo>.Instance.Init();
        Singleton<MyAccount>.Instance.Init();
        Singleton<MyCharacter>.Instance.Init();
        Singleton<MyInventory>.Instance.Init();
        Singleton<MyComboBox>.Instance.Init();
        Singleton<MyPlayerPrefs>.Instance.Init();
        Singleton<AdRewardInfo>.Instance.Init();
        Singleton<MyBuffInfo>.Instance.Init();
        Singleton<InAppBillingManager>.Instance.Init();
        Singleton<MyAchievementInfo>.Instance.Init();

        //게임 채팅 서버와 연결한다. 
        if (Helper.s_ChatIP.Length > 1)
        {
            // Chat is only set up when the chat address is longer than one character.
            Singleton<ChatManager>.Instance.Init();
        }


        GameOption.Init();

        // The ad, login and key helpers are components on this object, so they share its lifetime
        // across scenes; only the Unity Ads helper gets an Init call here.
        m_UnityAdsHelper = thisGameObject.AddComponent<UnityAdsHelper>();
        m_ADMOBHelper = thisGameObject.AddComponent<ADMOBHelper>();
        if (m_UnityAdsHelper != null)
        {
            m_UnityAdsHelper.Init();
        }
        m_FBLogin = thisGameObject.AddComponent<CFBLogin>();
        m_GpsLogin = thisGameObject.AddComponent<CGooglePlayService>();
        thisGameObject.AddComponent<KeyController>();


		// DailyNotice starts true on every run; nothing here sets it back to false.
		DailyNotice = true;
        LAYER_PLAYER = LayerMask.NameToLayer("Player");
        LAYER_ENEMY = LayerMask.NameToLayer("Enemy");
        LAYER_FLOOR = LayerMask.NameToLayer("Floor");

        // Players never collide with other players; collision between player and enemy is toggled
        // separately by SetIgnoreChacterCollision.
        Physics.IgnoreLayerCollision(LAYER_PLAYER, LAYER_PLAYER, true);
    }

	// 게임 스피드 설정
    public void SetGameSpeed(float fTimeScale = 1.0f)
    {
        // For example, GameSpeed 1, BuffGameSpeed 0.5 and fTimeScale 2 give a CurSpeed of 1.5 and
        // a time scale of 3.
        CurSpeed = GameSpeed + BuffGameSpeed;
        Time.timeScale = CurSpeed * fTimeScale;
    }

	public void PauseGame()
	{
		// Toggles: the first call stores the current time scale and freezes time, and the next
		// call writes the stored value back, replacing any time scale set while paused.
		if(!m_bPause)
		{
			m_bRestoreTimeScale = Time.timeScale;
			Time.timeScale = 0;

			m_bPause = true;
		}
		else
		{
			Time.timeScale = m_bRestoreTimeScale;
			m_bRestoreTimeScale = 0;

			m_bPause = false;
		}
	}

    public void ResetTimeScale()
    {
        // Sets 1 directly, ignoring GameSpeed, the buff speed and the pause flag.
        Time.timeScale = 1.0f;
    }

    public static void ApplicationQuit()
    {
        Application.Quit();
    }

    public void SetIgnoreChacterCollision(bool IsIgnore)
    {
        Physics.IgnoreLayerCollision(LAYER_PLAYER, LAYER_ENEMY, IsIgnore);
    }

    public void SetCharacterPos()
    {
        BattleObject Player = Singleton<ObjectManager>.Instance.CurrentPlayer;
        BattleObject Enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;

        if(Player == null || Enemy == null)
        {
            return;
        }

        // When one side is stunned or knocked, only the other side turns to face it, through the
        // two-argument overload. The player is checked first, so if both are disabled only the
        // enemy turns.
        if (Player.IsAbnormal_Stun || Player.IsAbnormal_Knock)
        {
            SetCharacterPos(Enemy, Player);
            return;
        }
        else if (Enemy.IsAbnormal_Stun || Enemy.IsAbnormal_Knock)
        {
            SetCharacterPos(Player, Enemy);
            return;
        }

        // Yaw 90 faces +x and -90 faces -x. With the player at x 0 and the enemy at x 5, the
        // player gets 90 and the enemy -90.
        Quaternion LeftLookRot  = Quaternion.Euler(0.0f,  90.0f, 0.0f); // Left보기
        Quaternion RightLookRot = Quaternion.Euler(0.0f, -90.0f, 0.0f); // Right보기

        if (Enemy.transform.position.x >= Player.transform.position.x)
        {
            Player.transform.localRotation = LeftLookRot;
            Enemy.transform.localRotation = RightLookRot;
        }
        else
        {
            // Only this swapped case mirrors the camera for the player.
            Player.transform.localRotation = RightLookRot;
            Enemy.transform.localRotation = LeftLookRot;

            Singleton<CameraManager>.Instance.SetMirrorCamera(Player);
        }
    }

    public void SetCharacterPos(BattleObject Origin, BattleObject Target)
    {
        if(Origin == null || Target == null)
        {
            return;
        }

        // Only Origin turns, and Target keeps its rotation. Origin at or right of Target, equal x
        // included, turns to -90 to face -x and mirrors the camera if Origin is the player.
        bool bLookRight = (Origin.transform.position.x >= Target.transform.position.x) ? true : false;

        Quaternion LeftLookRot = Quaternion.Euler(0.0f, 90.0f, 0.0f); // Left보기
        Quaternion RightLookRot = Quaternion.Euler(0.0f, -90.0f, 0.0f); // Right보기

        if (bLookRight)
        {
            Origin.transform.localRotation = RightLookRot;

            if (Origin.IsPlayer)
            {
                Singleton<CameraManager>.Instance.SetMirrorCamera(Origin);
            }
        }
        else
        {
            Origin.transform.localRotation = LeftLookRot;
        }
    }

    public void SetBuffGameSpeed(bool IsAdd, float fSpeed)
    {
        if(IsAdd)
        { 
            BuffGameSpeed += fSpeed; 
        }
        else
        {
            BuffGameSpeed -= fSpeed; 
        }

        // Clamp: with a 0.3 buff, removing 0.5 would give -0.2, so it becomes 0. The new speed is
        // then applied at once with a factor of 1.
        if (BuffGameSpeed < 0.0f)
        {
            BuffGameSpeed = 0.0f;
        }

        SetGameSpeed();
    }

    public void ShowUnityAds(bool IsShopView)
    {
        if (m_UnityAdsHelper != null)
        {
            // Shown with the dia option off; ShowAdsColony's fallback shows it with the option on.
            m_UnityAdsHelper.setEnableDia(false);
            m_UnityAdsHelper.ShowAd(IsShopView);
        }
    }

    public void ShowAdsColony()
    {
        if (m_ADMOBHelper != null)
        {
            Debug.Log(Helper.s_AdmobId);

            //Admob ID 없으면
            if (Helper.s_AdmobId.Length <= 5)
            {
                // An id of five characters or fewer counts as absent and Unity Ads is shown
                // instead; this branch is still gated on the AdMob helper existing.
                m_UnityAdsHelper.setEnableDia(true);
                m_UnityAdsHelper.ShowAd(true);
            }
            else
            {
                m_ADMOBHelper.ShowAds();
            }
        }
    }

    public void InitAdmob()
    {
        if(m_ADMOBHelper != null)
        {
            m_ADMOBHelper.RequestInterstitial();
        }
    }

    public void LoadAdAdmob()
    {
        if(m_ADMOBHelper != null)
        {
            m_ADMOBHelper.LoadAD();
        }
    }

    public void InitFacebook(bool IsLogin = true)
    {
        if(m_FBLogin != null)
        {
            TryConnectType = 1;
            m_FBLogin.initFB(IsLogin);
        }
    }

    public void InitGooglePlayServies(bool IsLogin = true)
    {
        if(m_GpsLogin != null)
        {
            TryConnectType = 2;
            m_GpsLogin.initGoogleLogin(IsLogin);
        }
    }

    public void GameExit()
    {
        // With no dialog panel nothing happens; otherwise the OK button at index 0 quits through
        // OnOK_Exit.
        if (UI.Panel_Dialog != null)
        {
			string strMessage = Helper.GetUIString("GameExit_Explain");
			UI.Panel_Dialog.SetInfo(string.Empty, strMessage, false);
            UI.Panel_Dialog.AddOnClickEvent(0, new EventDelegate.Callback(OnOK_Exit));
        }
    }

    public void OnOK_Exit()
    {
        Application.Quit();
    }

    public void GetPvpSeasonReward()
    {
        if(!SendPvpSeasonReward)
        {
            Singleton<NetworkManager>.Instance.Send_PvpSeasonReward();
            SendPvpSeasonReward = true;
        }
    }

    public void GetIsDailyReward()
    {
        if (!SendDailyReward)
        {
            Singleton<NetworkManager>.Instance.Send_GetIsDailyReward();
            SendDailyReward = true;
        }
    }

    public void BackupBattleSceneInfo()
    {
        BattleObject Enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;
        // A dead or missing enemy stores 0.
        if (Enemy != null && !Enemy.IsDead)
        {
            this.BackUpMonsterHp = Enemy.thisStackInfo.Hp;
        }
        else
        {
            this.BackUpMonsterHp = 0;
        }
    }
}
