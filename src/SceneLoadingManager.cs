/*
 * Shows a persistent loading screen and runs every scene change through one coroutine. LoadScene
 * backs up battle state if leaving a battle, marks the type as Loding and starts
 * Coroutine_LoadSceneProcess. That coroutine shows the loading camera and, except on the first
 * load, releases the other managers' state. It then loads the Unity scene(s), the UI and any
 * per-scene resources, fills the bar and hides the screen. The progress bar is a sprite whose x
 * scale runs from 0 to 1; AddAutoLoadPercent only nudges it while the type is Loding.
 * GetCurrentScene reports the target scene until loading completes.
 */
using UnityEngine;
using System.Collections;
using DBDefine;
using UnityEngine.SceneManagement;

//로딩 될때 보여지는 배경 화면
public class SceneLoadingManager : Singleton<SceneLoadingManager>
{
    void Awake()
    {
        base.Init();
        DontDestroyOnLoad(thisGameObject);

        //로딩 Camera
        Transform Child = Helper.FindChild(thisTransform, "Camera");
        // The loading camera stays inactive until Show turns it on.
        thisCamera = Child.gameObject;
        thisCamera.SetActive(false);

        // Progress is drawn by scaling the gauge sprite on x, so 0 is empty and 1 is full.
        LodingBar = Helper.GetFindChildrenComponent<UISprite>(Child, "Gage");
        if (LodingBar != null)
            LodingBar.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

        // 로딩 퍼센트 Label
        label_Percent = Helper.GetFindChildrenComponent<UILabel>(Child, "Label_Percent");
        label_Percent.text = "0%";

        // Starts as complete so GetCurrentScene returns CurrentSceneType before any load has run.
        IsLoadingComplete = true;
    }

    public DBDefine.MapInfo BattleMapInfo { get; private set; }
    public GameDefine.e_SceneType CurrentSceneType { get; set; }
    public bool IsLoadingComplete { get; set; }

	private GameObject thisCamera;

    // 로딩바 
    private UISprite LodingBar;

    // 퍼센트 Label
    private UILabel label_Percent;

    /// <summary>
    /// Target scene while a load is running; reset to None when it ends.
    /// </summary>
    private GameDefine.e_SceneType LoadingScene = GameDefine.e_SceneType.None;
    /// <summary>
    /// Skips the release step on the very first load, when nothing has been loaded yet.
    /// </summary>
    private bool IsFirst = true;

    public void Show()
    {
        // Resets the bar and label so each load starts from 0%.
        LodingBar.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        label_Percent.text = "0%";
        // Turns off the main UI camera while the loading camera is active; Hide turns it back on.
        UICamera.mainCamera.enabled = false;
        thisCamera.SetActive(true);
    }

    public void Hide()
    {
        if (UICamera.mainCamera)
            UICamera.mainCamera.enabled = true;

        thisCamera.SetActive(false);
    }

    public void LoadScene(GameDefine.e_SceneType SceneType)
    {
        // Must run before CurrentSceneType is overwritten, because the check reads the scene being
        // left.
        if (CurrentSceneType == GameDefine.e_SceneType.Battle)
            Singleton<GameManager>.Instance.BackupBattleSceneInfo();

        // Setting Loding here is what lets AddAutoLoadPercent move the bar during the load.
        CurrentSceneType = GameDefine.e_SceneType.Loding;
        LoadingScene = SceneType;

        StartCoroutine(Coroutine_LoadSceneProcess(SceneType));
    }

    IEnumerator Coroutine_LoadSceneProcess(GameDefine.e_SceneType SceneType)
    {
        Show();
        // StartCoroutine runs this up to the first yield at once, so IsLoadingComplete is already
        // false when LoadScene returns.
        IsLoadingComplete = false;

        //최초 APP실행시 리소스 해제 패스 
        if (IsFirst == false)
        {
            //리소스를 메모리 해제
            yield return StartCoroutine(Coroutine_Release());
        }

        // 최초 APp 실행시 Main 씬 로딩
        IsFirst = false;
        // Steps run in order and each waits for the one before: scene, then UI, then dynamic
        // resources.
        yield return StartCoroutine(Coroutine_LoadMainScene(SceneType));

        yield return StartCoroutine(Singleton<UIManager>.Instance.Coroutine_LoadUI(SceneType));

		//다이나마이크 로딩 데이터 추가
		yield return StartCoroutine( Coroutine_LoadDynamicResource( SceneType ) );

        // 로딩 완료
        SetLoadPercent(1.0f);

        // CurrentSceneType is set before IsLoadingComplete turns true, so GetCurrentScene switches
        // from LoadingScene straight to the new scene.
        CurrentSceneType = SceneType;
        LoadingScene = GameDefine.e_SceneType.None;
        IsLoadingComplete = true;
        Hide();
    }

    /// <summary>
    /// Releases the managers' state, resets the player character and closes an open dialog. It then
    /// waits one frame, forces a garbage collection and waits another frame.
    /// </summary>
    IEnumerator Coroutine_Release() 
    {
        //컨트롤 초기화
        Singleton<UIPopupManager>.Instance.Release();
        Singleton<CameraManager>.Instance.Release();
        Singleton<EffectManager>.Instance.Release();
        Singleton<ResourceManager>.Instance.Release();
        Singleton<ObjectManager>.Instance.Release();
        Singleton<UIManager>.Instance.Release();
        Singleton<ObjectPoolManager>.Instance.ClearPool(true);

        //내가 캐릭터 리셋
        Singleton<MyCharacter>.Instance.SetUnActiveCurrentPlayer();

        if(UI.Panel_Dialog != null && UI.Panel_Dialog.gameObject.activeSelf)
            UI.Panel_Dialog.Close();

        yield return null;

        System.GC.Collect();
        yield return null;
    }

    IEnumerator Coroutine_LoadMainScene(GameDefine.e_SceneType SceneType)
    {
        // Example: after Show resets the bar to 0, this sets it to 0.05, and the battle branch's
        // second call raises it to 0.10.
        AddAutoLoadPercent();

        switch (SceneType)
        {
            case GameDefine.e_SceneType.Battle:
            case GameDefine.e_SceneType.Battle_HardCore:
                {
                    // Hard-core battles take the map from the hard-core level; normal battles take
                    // it from the normal level and also clear the hard-core death flag.
                    if (SceneType == GameDefine.e_SceneType.Battle_HardCore)
                        BattleMapInfo = Singleton<TableManager>.Instance.GetMapInfoByStageLevel(Singleton<MyAccount>.Instance.BattleHardInfo.CurLevel);
                    else
                    {
                        BattleMapInfo = Singleton<TableManager>.Instance.GetMapInfoByStageLevel(Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel);
                        Singleton<GameManager>.Instance.SetBattleHardCoreDeath(false);
                    }
                    // The map scene is loaded in single mode, replacing the loaded scenes. The
                    // shared "Battle" scene is then added on top of it.
                    if (BattleMapInfo != null)
                        yield return StartCoroutine( Coroutine_SceneLoad(BattleMapInfo.strSceneName) );
                    else
                        Debug.LogError("Map 테이블 정보를 찾을 수 없습니다.");

	                // If the map lookup failed, only an error is logged, and the "Battle" scene is
	                // still loaded additively.
	                AddAutoLoadPercent();
				    yield return StartCoroutine(Coroutine_SceneLoad("Battle", true) );
                }
                break;
            case GameDefine.e_SceneType.Pvp:
			    yield return StartCoroutine( Coroutine_SceneLoad("Pvp") );
                break;
		    case GameDefine.e_SceneType.ComboTree:
				yield return StartCoroutine( Coroutine_SceneLoad("ComboTree") );
				break;
            case GameDefine.e_SceneType.Character:
                yield return StartCoroutine(Coroutine_SceneLoad("Character"));
                break;
            case GameDefine.e_SceneType.CharacterInfo:
                yield return StartCoroutine(Coroutine_SceneLoad("CharacterInfo"));
                break;
            case GameDefine.e_SceneType.Shop:
                yield return StartCoroutine(Coroutine_SceneLoad("Shop"));
                break;
        }

        yield return null;
    }

	IEnumerator Coroutine_LoadDynamicResource( GameDefine.e_SceneType SceneType )
	{
        // Battle and Pvp hand resource loading to BattleScene. Character and CharacterInfo advance
        // the bar before loading their own resources, and the other scene types load nothing extra
        // here.
        switch (SceneType)
        {
            case GameDefine.e_SceneType.Battle:
            case GameDefine.e_SceneType.Battle_HardCore:
            case GameDefine.e_SceneType.Pvp:
                yield return StartCoroutine(Singleton<BattleScene>.Instance.Coroutine_LoadResource(SceneType));
                break;
            case GameDefine.e_SceneType.Character:
                {
                    AddAutoLoadPercent();
                    yield return StartCoroutine(Singleton<CharacterScene>.Instance.Coroutine_LoadResource());
                }
                break;
            case GameDefine.e_SceneType.CharacterInfo:
                {
                    AddAutoLoadPercent();
                    yield return StartCoroutine(Singleton<CharacterInfoScene>.Instance.Coroutine_LoadResource());
                }
                break;
        }

		yield return null;
	}

    /// <summary>
    /// 신 로딩, 비동기로 로딩이 된다.
    /// </summary>
    /// <param name="SceneName">신이름</param>
    /// <returns></returns>
    public IEnumerator Coroutine_SceneLoad(string SceneName, bool IsAdditive = false)
    {
        // SceneManager.LoadScene finishes on a later frame, so the loop below polls isLoaded once
        // per frame until the named scene is ready.
        if (!IsAdditive)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(SceneName);
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(SceneName, LoadSceneMode.Additive);
        }
        
        while(!UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneName).isLoaded)
            yield return null;
    }

    /// <summary>
    /// 신 언로드, 비동기로 진행한다.
    /// </summary>
    /// <param name="SceneName">신 이름</param>
    /// <returns></returns>
    public IEnumerator Coroutine_SceneUnLoad(string SceneName)
    {
        // Only unloads a scene that is loaded, then waits on the async operation until it is done.
        if (UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneName).isLoaded)
        {
            AsyncOperation Async = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(SceneName);
            while(!Async.isDone)
                yield return null;
        }
    }

    /// <summary>
    /// 로딩 프로그래스바 설정
    /// </summary>
    /// <param name="fPercent"></param>
    public void SetLoadPercent(float fPercent)
    {
        // Without a gauge sprite, neither the bar nor the label is updated.
        if (LodingBar == null)
            return;

        LodingBar.transform.localScale = new Vector3(fPercent, 1.0f, 1.0f);
        SetLoadingLabel(fPercent);
    }

    public void AddAutoLoadPercent()
    {
        //로딩중일때만 
        if (CurrentSceneType == GameDefine.e_SceneType.Loding)
        {
            if (LodingBar == null)
                return;

            // Adds 5% and divides the step by ten until the result stays below 1, so only
            // SetLoadPercent(1.0f) fills the bar. Example: at 0.97, the sum 1.02 is too big, the
            // step drops to 0.005, and the bar goes to 0.975.
            float fCurPercent = LodingBar.transform.localScale.x;
            float fPercent = 0.05f;
            float fNextPercent = fCurPercent + fPercent;
            while (fNextPercent >= 1.0f)
            {
                fPercent *= 0.1f;
                fNextPercent = fCurPercent + fPercent;
            }

            SetLoadPercent(fNextPercent);
        }
    }

    public void SetLoadingLabel(float fPercent)
    {
        // Floors the value, so 0.975 shows as 97% and not 98%.
        int iPercent = Mathf.FloorToInt(fPercent * 100.0f);
        label_Percent.text = Helper.GetAppendString("{0}%", iPercent.ToString());
    }

    public GameDefine.e_SceneType GetCurrentScene()
    {
        // During a load this returns the target scene, not Loding.
        if (IsLoadingComplete)
            return CurrentSceneType;
        else
            return LoadingScene;
    }
}
