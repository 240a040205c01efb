using ResourceDefine;

public class LoginScene : Singleton<LoginScene>
{
    /// <summary>
    /// This field is serialized but never read here. Connection state comes from
    /// NetworkManager.IsConnectServer.
    /// </summary>
    [UnityEngine.SerializeField] private bool m_IsConnectServer = true;      // 서버 연결 여부

    private void Awake()
    {
        // The SDK is initialized and a session started before any UI is loaded.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();

        // 유니티 에디터 실행시에도 prefab을 바로 올릴 수 있도록 처리
        if (GameManager.IsAssetBundle == true)
        {
            // 로그인ui 불러오기
            UnityEngine.GameObject prefabsd = Singleton<AssetBundleManager>.Instance.LoadResource(ResourceDefine.e_PathType.Prefab_UI, "MainUI") as UnityEngine.GameObject;
            UnityEngine.GameObject tempObtion = UnityEngine.Object.Instantiate(prefabsd);
            // MainUI is shifted down by 100 units on both loading paths. LoadingUI stays at the
            // origin.
            tempObtion.transform.localPosition = new UnityEngine.Vector3(0.0f, -100.0f, 0.0f);

            // 로딩 ui 불러오기
            prefabsd = Singleton<AssetBundleManager>.Instance.LoadResource(ResourceDefine.e_PathType.Prefab_UI, "LoadingUI") as UnityEngine.GameObject;
            UnityEngine.GameObject temp = UnityEngine.Object.Instantiate(prefabsd);
            temp.transform.localPosition = UnityEngine.Vector3.zero;
        }
        else // 에셋 번들을 사용하지 않는 경우
        {
            UnityEngine.GameObject PrefabsObension = UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/UI/MainUI");
            UnityEngine.GameObject tempObtion = UnityEngine.Object.Instantiate(PrefabsObension);
            tempObtion.transform.localPosition = new UnityEngine.Vector3(0.0f, -100.0f, 0.0f);

            PrefabsObension = UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/UI/LoadingUI");
            UnityEngine.GameObject temp = UnityEngine.Object.Instantiate(PrefabsObension);
            temp.transform.localPosition = UnityEngine.Vector3.zero;

            // The language default is only corrected when asset bundles are not used, so an unchosen
            // language (Max) stored in a bundle build stays as it is.
            int LanguageIndex = MyPlayerPrefs.LoadLanguageType();
            // 2023.03.03: PC language support stopped; an unchosen language (Max) becomes English.
            if (LanguageIndex == (int)GameOption.e_Language.Max)
            {
                MyPlayerPrefs.SaveLanguageType((int)GameOption.e_Language.Eng);
            }
        }

        // 로그인씬 진입
        Singleton<SceneLoadingManager>.Instance.CurrentSceneType = GameDefine.e_SceneType.Login;
        
        // 로그인 씬에서만 적용되는 서버 연결 체크 방법. (버전체크)
        NetworkManager.IsConnectServer = true;
        
        // 서버에 넘길 빌드타입에 대한 정보 Setting ( 개발, 라이브), 기본은 false-개발 상태
        // 에셋번들을 사용 안함 == 로컬로 적용된 빌드, 로컬로된 빌드는 무조건 개발자용으로 체크
        if (GameManager.IsAssetBundle == false)
        {
            // Bundle builds never set this flag here, so they keep whatever value NetworkManager
            // already holds.
            NetworkManager.IsDevelopBuild = true;
        }

        // 게임 실행        
        GameStart();

        // The deferred link listener is registered last, after GameStart has built the UI.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setDeferredLinkListener();
    }

    private void GameStart()
    {
        // 매니저 초기화
        Singleton<GameManager>.Instance.Init();

        // 로그인 UI 로드
        Singleton<UIManager>.Instance.LoadLoginUI();

        // 아이디 정보가 없으면, 즉 처음 접속시만 라이센스 UI 오픈 체크
        string strId = MyPlayerPrefs.LoadUserId();
        // An empty stored user ID is treated as a first launch.
        if (strId == string.Empty)
        {
            Singleton<UIManager>.Instance.LoadLicenseUI();
        }
        
        // 씬별 배경음, 루프 설정
        string strBgmName = Singleton<TableManager>.Instance.GetSceneBgm("Login");
        if (strBgmName != string.Empty)
        {
            Singleton<SoundManager>.Instance.PlayBgm(strBgmName);
        }

        // 로그인 패널 열기
        if (UI.Panel_Login != null)
        {
            UI.Panel_Login.Init(0);
        }

        // 라이센스 UI 열기
        if (UI.LicenseUI != null)
        {
            // LicenseUI exists only if LoadLicenseUI ran, so in practice it opens only on first
            // launch.
            UI.LicenseUI.Open();
        }
    }
}
