/*
 * Builds and keeps the game's persistent UI. A UIManager singleton instantiates UI prefabs when
 * they are needed and parents each one under either its own transform or a separately instantiated
 * popup root, storing each panel's component in a property. The static UI class gives short
 * read-only paths to those properties. LoadUIMain creates the shared base (cameras, popup root,
 * dialog box, message bar, system message and connect panel) the first time it runs, and every
 * loader calls it first, so the loaders can run in any order. LoadScene or Coroutine_LoadUI
 * chooses the panel set for a scene type, destroys panels from earlier scenes and creates only the
 * ones still missing, so most panels survive scene changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------
// UI 링크용 
//------------------------------------------------------------
public static class UI
{
    /// <summary>
    /// Reads the manager's property on every access, so it returns null once a battle-type or
    /// Character scene load has destroyed the login panel and nulled the reference.
    /// </summary>
    public static Panel_Login Panel_Login
    {
        get { return UIManager.Instance.m_Panel_Login; }
    }
    
    // 상단 알림 
    public static MessageBar MsgBar
    {
        get { return UIManager.Instance.MessageBar; }
    }
    // 시스템 알림 
    public static Panel_SystemMsg Panel_SysMsg
    {
        get { return UIManager.Instance.Panel_SysMsg; }
    }

    // 팝업 
    public static Panel_CommonBox Panel_Dialog
    {
        get { return UIManager.Instance.m_Panel_DialogBox; }
    }


    // 베틀 UI  
    public static Battle_UI Battle
    {
        // Stays null until LoadScene or Coroutine_LoadUI has run for a Battle, Battle_HardCore or
        // Pvp scene type.
        get { return UIManager.Instance.BattleUI; }
    }
    // 배틀 상단 코인/베이스체력/돌발 몬스터 체력 표시 
    public static Panel_BattleBuff Panel_BattleBuff
    {
        get
        {
            // Like the nested accessors below, this returns null rather than throwing when the
            // parent UI is not loaded yet, for example before the first battle scene load, so
            // callers must check the result.
            if (Battle != null)
                return Battle.m_Panel_BattleBuff;

            return null;
        }
    }
    // 배틀 하단 공격 버튼 정보 표시 
    public static Panel_PlayerAttackInfo Panel_PlayerBattleAttackInfo
    {
        get
        {
            if (Battle != null)
                return Battle.m_Panel_PlayerAttackInfo;

            return null;
        }
    }
    // 배틀 하단 팝업 캐릭터 정보  
    public static Panel_CharInfo Panel_CharInfo
    {
        get
        {
            if (Battle != null)
                return Battle.m_Panel_CharInfo;

            return null;
        }
    }
    // 배틀 하단 Info 팝업 : Achievement/License  
    public static Panel_BattleInfo Panel_BattleInfo
    {
        get
        {
            if (Battle != null)
                return Battle.m_Panel_BattleInfo;

            return null;
        }
    }


    // PopupUI 
    public static BattlePopup_UI BattlePopup
    {
        // BattlePopupUI is created under the popup root, so every panel reached through it below
        // lives on the popup side.
        get { return UIManager.Instance.BattlePopupUI; }
    }

    // 오프라인 보상 
    public static Panel_Timeleap Timeleap
    {
        get
        {
            if (BattlePopup != null)
                return BattlePopup.m_Panel_Timeleap;

            return null;
        }
    }
    // 보물상자 
    public static Panel_Coupon Coupon
    {
        get
        {
            if (BattlePopup != null)
                return BattlePopup.m_Panel_Coupon;

            return null;
        }
    }
    // 게임 설정 
    public static Panel_Option Option
    {
        get
        {
            if (BattlePopup != null)
                return BattlePopup.m_Panel_Option;

            return null;
        }
    }
    // PVP 
    public static Panel_Pvp Pvp
    {
        get
        {
            if (BattlePopup != null)
                return BattlePopup.m_Panel_Pvp;

            return null;
        }
    }
    // PVP 랭킹/히스토리 
    public static Panel_PvpRank PvpRank
    {
        get
        {
            if (BattlePopup != null)
                return BattlePopup.m_Panel_PvpRank;

            return null;
        }
    }
    /// <summary>
    /// Reaches two levels deep and returns null if either BattlePopup or its PvpRank panel is
    /// missing; PvpRank_History below follows the same chain.
    /// </summary>
    public static PvpRank_Ranking PvpRank_Ranking
    {
        get
        {
            if (PvpRank != null)
                return PvpRank.m_Ranking;

            return null;
        }
    }
    public static PvpRank_History PvpRank_History
    {
        get
        {
            if (PvpRank != null)
                return PvpRank.m_History;

            return null;
        }
    }

    // 환생 
    public static Panel_Rebirth Rebirth
    {
        get
        {
            if (BattlePopup != null)
                return BattlePopup.m_Panel_Rebirth;

            return null;
        }
    }
    // 보우석 뽑기  
    public static Panel_Purchase Purchase
    {
        get
        {
            if (BattlePopup != null)
                return BattlePopup.m_Panel_Purchase;

            return null;
        }
    }
    // Achievement 
    public static Panel_Achievement Achievement
    {
        get
        {
            if (BattlePopup != null)
                return BattlePopup.m_Panel_Achievement;

            return null;
        }
    }

    // Menu UI
    public static Menu_UI Menu
    {
        get { return UIManager.Instance.MenuUI; }
    }
    // ComboTree UI
    public static ComboTree_UI ComboTree
    {
        get { return UIManager.Instance.ComboTreeUI; }
    }
    /// <summary>
    /// Stays null until LoadComboTreeUI has created the combo tree UI, and after that returns
    /// whatever ComboTreeView that component exposes.
    /// </summary>
    public static Panel_ComboTree PanelComboTree
    {
        get
        {
            if (ComboTree != null)
                return ComboTree.ComboTreeView;

            return null;
        }
    }

    // Character UI 
    public static Character_UI Character
    {
        get { return UIManager.Instance.CharacterUI; }
    }

    // 장비  
    public static EquipInven_UI EquipInven
    {
        // EquipInven and AutoSellUI are both filled from one EquipUI prefab instance in LoadEquip,
        // so they are set together.
        get { return UIManager.Instance.CharacterEquipUI; }
    }
    // 자동 판매 
    public static Panel_AutoSell AutoSellUI
    {
        get { return UIManager.Instance.AutoSellUI; }
    }

    // 아이템 강화 
    public static Item_InfoWindow ItemWindow
    {
        // ItemWindow and CompleteNowDlg are both filled from one ItemInfoUI prefab instance in
        // LoadItemInfoUI.
        get { return UIManager.Instance.ItemWindow; }
    }
    // 강화 즉시 완료 알림 
    public static ReinforceComplete CompleteNowDlg
    {
        get { return UIManager.Instance.CompleteNowDlg; }
    }
    // 강화 결과 
    public static ReinforceWindow Reinforce
    {
        // Reinforce, ReinforceResult and ShopResult all come from the one ReinforceUI prefab, so
        // ShopResult is not reached through ShopUI.
        get { return UIManager.Instance.ReinforceUI; }
    }
    public static ReinforceResult ReinforceResult
    {
        get { return UIManager.Instance.ReinforceResultUI; }
    }
    public static Shop_Result ShopResult
    {
        get { return UIManager.Instance.ShopResultUI; }
    }

    // 캐릭터 생성 
    public static Panel_NickName Panel_NickName
    {
        // Exists only from a Character scene load until the next battle-type load, which destroys
        // the panel and nulls the property.
        get { return UIManager.Instance.Panel_NickName; }
    }
    public static Panel_CharPreview Panel_CharPreview
    {
        get { return UIManager.Instance.Panel_CharPreview; }
    }
    
    // Shop 
    public static Shop_Main ShopUI
    {
        get { return UIManager.Instance.ShopUI; }
    }

    // Money UI 
    public static Money_UI MoneyUI
    {
        get { return UIManager.Instance.MoneyUI; }
    }

    // License UI 
    public static License_UI LicenseUI
    {
        // Created by LoadLicenseUI and destroyed by both LoadScene branches, so it is null after
        // any scene load that either branch handles.
        get { return UIManager.Instance.LicenseUI; }
    }
}

/// <summary>
/// Holds one reference per UI component. Every setter is private, so only this class's loaders and
/// scene methods change them, and a null property means the panel was never loaded or has been
/// destroyed.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    //-----------------------------------------
    // 유니티 기본 정보 
    //-----------------------------------------
    public Transform m_UIMain { get; private set; }
    /// <summary>
    /// Taken from a child named Camera under this object's transform when LoadUIMain first runs.
    /// </summary>
    public Camera UIMainCamrea { get; private set; } 
    /// <summary>
    /// Also looked up as the child named Camera under m_UIMain, and assigned only when the popup
    /// root was instantiated.
    /// </summary>
    public Camera UIPopupCamera { get; private set; } 
    /// <summary>
    /// Transform of the instantiated UIPopup_Root; LoadUIObject parents popup panels here and loads
    /// nothing while it is null.
    /// </summary>
    Transform m_UIPopup;

    //-----------------------------------------
    // 로그인 & 캐릭터 
    //-----------------------------------------
    // 로그인 창 
    public Panel_Login m_Panel_Login { get; private set; }
    // 배틀 버튼 있는 이름 등록 창 
    public Panel_NickName Panel_NickName { get; private set; }
    // 스킨 선택창 
    public Panel_CharPreview Panel_CharPreview { get; private set; }

    //-----------------------------------------
    // Message 
    //-----------------------------------------
    // 상단 정보바 
    public MessageBar MessageBar { get; private set; }
    // 시스템 메시지 
    public Panel_SystemMsg Panel_SysMsg { get; private set; }
    // 연결 유지 정보 
    public UIPanel m_Panel_Connect { get; private set; }
    // CommonBox 
    public Panel_CommonBox m_Panel_DialogBox { get; private set; }

    //-----------------------------------------
    // UI
    //-----------------------------------------
    // Battle_UI
    public Battle_UI BattleUI { get; private set; }
    // BattlePopup_UI (PopupUI Route!)
    public BattlePopup_UI BattlePopupUI { get; private set; }
    // Menu_UI
    public Menu_UI MenuUI { get; private set; }
    // 밸런스 트리 (심층 강화)
    public ComboTree_UI ComboTreeUI { get; private set; }
    // 샵 (짱짱맨 원석 뽑기 )
    public Shop_Main ShopUI { get; private set; }
    // 돈 
    public Money_UI MoneyUI { get; private set; }


    //-----------------------------------------
    // 캐릭터 & 강화/결과 UI 
    //-----------------------------------------
    // Character_UI
    public Character_UI CharacterUI { get; private set; }
    // 장착/인벤토리 UI 
    public EquipInven_UI CharacterEquipUI { get; private set; }
    // 자동 판매 UI 
    public Panel_AutoSell AutoSellUI { get; private set; }
    // 케릭터 상세 UI 
    public Character_ItemInfo_UI ItemInfoUI { get; private set; }
    // 강화 UI 
    public Item_InfoWindow ItemWindow { get; private set; }
    // 강화 즉시 완료 창 
    public ReinforceComplete CompleteNowDlg { get; private set; }
    // 강화 Panel 
    public ReinforceWindow ReinforceUI { get; private set; }
    /// <summary>
    /// Filled together with ReinforceUI and ShopResultUI from the ReinforceUI prefab, and only when
    /// all three are still null.
    /// </summary>
    public ReinforceResult ReinforceResultUI { get; private set; }
    // 샵 원석뽑기 결과 (짱짱맨 원석 뽑기)
    public Shop_Result ShopResultUI { get; private set; }

    

    //-----------------------------------------
    // SDK 
    //-----------------------------------------
    // 라이센스 / 연령제한 
    public License_UI LicenseUI { get; private set; }


    /// <summary>
    //-----------------------------------------
    /// 초기화 
    //-----------------------------------------
    /// </summary>
    void Awake()
    {
        Init();
        // Keeps the manager alive across scene loads, and with it every panel parented under
        // m_UIMain; the popup root is a separate object and is marked separately in LoadUIMain.
        DontDestroyOnLoad(thisGameObject);
    }

    /// <summary>
    /// 통신 상황 보여지는 UI
    /// </summary>
    /// <param name="IsShow"></param>
    public void SetIsConnect(bool IsShow)
    {
        // Does nothing when the connect panel is not loaded yet (before LoadUIMain has run) or is
        // already in the requested state, so repeated calls cost nothing.
        if (m_Panel_Connect == null || m_Panel_Connect.gameObject.activeSelf == IsShow)
            return;

        m_Panel_Connect.gameObject.SetActive(IsShow);
    }

    //-----------------------------------------
    // 씬로딩시 재사용하는 UI
    //-----------------------------------------
    /// <summary>
    /// 공통 레이아웃 로딩 
    /// </summary>
    /// <param name="SceneType"></param>
    public void LoadScene(GameDefine.e_SceneType SceneType)
    {
        // Only Battle, Battle_HardCore, Pvp and Character are handled here; any other scene type
        // loads nothing but still advances the progress bar once at the end.
        switch (SceneType)
        {
            case GameDefine.e_SceneType.Battle:
            case GameDefine.e_SceneType.Battle_HardCore:
            case GameDefine.e_SceneType.Pvp:
				// DestroyImmediate removes the object during this call rather than at the end of
				// the frame, and the property is nulled straight away so later null checks and the
				// UI accessors treat the panel as gone.
				if (m_Panel_Login != null)
				{
					GameObject.DestroyImmediate(m_Panel_Login.gameObject);
					m_Panel_Login = null;
				}

                if (LicenseUI != null)
                {
                    GameObject.DestroyImmediate(LicenseUI.gameObject);
                    LicenseUI = null;
                }

				if (Panel_NickName != null)
				{
					GameObject.DestroyImmediate(Panel_NickName.gameObject);
					Panel_NickName = null;
				}

                if (Panel_CharPreview != null)
                {
                    GameObject.DestroyImmediate(Panel_CharPreview.gameObject);
                    Panel_CharPreview = null;
                }

                // Each loader creates its panel only if the property is null, so a repeated battle
                // load reuses existing panels. These ten loaders add one progress step each, plus
                // one more at the end of this method, giving eleven steps for a battle-type scene.
                LoadBattleUI();
                LoadBattlePopupUI();
                LoadMenuUI();
                LoadMoneyUI();
                LoadEquip();
                LoadCharacterUI();
                LoadItemInfoUI();
                LoadReinforcementUI();
                LoadComboTreeUI();
                LoadShopUI();

                // Runs after LoadMenuUI, but MenuUI can still be null if its prefab did not
                // produce an object.
                if (MenuUI != null)
                    MenuUI.SetSceneType(SceneType);

                break;

            // This branch keeps any battle panels that are already loaded and drops only the login
            // and license panels.
            case GameDefine.e_SceneType.Character:

				if (m_Panel_Login != null)
				{
					GameObject.DestroyImmediate(m_Panel_Login.gameObject);
					m_Panel_Login = null;
				}

                if (LicenseUI != null)
                {
                    GameObject.DestroyImmediate(LicenseUI.gameObject);
                    LicenseUI = null;
                }

                // These two loaders plus the final step at the end of the method give three
                // progress steps for this scene type.
                LoadNickNameUI();
                LoadCharPreviewUI();

                if (Panel_CharPreview != null)
                {
                    // The battle button stays hidden until ChangeCharacterScene turns it on.
                    Panel_CharPreview.SetBattleButtonOnOff(false);
                }
                break;
        }


        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }
    /// <summary>
    /// Does the same work as LoadScene, in the same order, all before its first yield. The single
    /// yield only holds the coroutine open for one more frame, so a caller that yields on it
    /// resumes after that frame.
    /// </summary>
    public IEnumerator Coroutine_LoadUI(GameDefine.e_SceneType SceneType)
    {
        switch (SceneType)
        {
            case GameDefine.e_SceneType.Battle:
            case GameDefine.e_SceneType.Battle_HardCore:
            case GameDefine.e_SceneType.Pvp:
                if (m_Panel_Login != null)
                {
                    GameObject.DestroyImmediate(m_Panel_Login.gameObject);
                    m_Panel_Login = null;
                }

                if (LicenseUI != null)
                {
                    GameObject.DestroyImmediate(LicenseUI.gameObject);
                    LicenseUI = null;
                }

                if (Panel_NickName != null)
                {
                    GameObject.DestroyImmediate(Panel_NickName.gameObject);
                    Panel_NickName = null;
                }

                if (Panel_CharPreview != null)
                {
                    GameObject.DestroyImmediate(Panel_CharPreview.gameObject);
                    Panel_CharPreview = null;
                }

                LoadBattleUI();
                LoadBattlePopupUI();
                LoadMenuUI();
                LoadMoneyUI();
                LoadEquip();
                LoadCharacterUI();
                LoadItemInfoUI();
                LoadReinforcementUI();
                LoadComboTreeUI();
                LoadShopUI();

                if (MenuUI != null)
                    MenuUI.SetSceneType(SceneType);

                break;

            case GameDefine.e_SceneType.Character:

                if (m_Panel_Login != null)
                {
                    GameObject.DestroyImmediate(m_Panel_Login.gameObject);
                    m_Panel_Login = null;
                }

                if (LicenseUI != null)
                {
                    GameObject.DestroyImmediate(LicenseUI.gameObject);
                    LicenseUI = null;
                }

                LoadNickNameUI();
                LoadCharPreviewUI();

                if (Panel_CharPreview != null)
                {
                    Panel_CharPreview.SetBattleButtonOnOff(false);
                }
                break;
        }


        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();

        yield return null;
    }

    /// <summary>
    /// Hides the nickname panel without destroying it and shows the preview's battle button. Both
    /// null checks make this a no-op where those panels were never loaded.
    /// </summary>
    public void ChangeCharacterScene()
    {
        if (Panel_NickName != null)
        {
            Panel_NickName.gameObject.SetActive(false);
        }

        if (Panel_CharPreview != null)
        {
            Panel_CharPreview.SetBattleButtonOnOff(true);
        }
    }

    /// <summary>
    /// UIMain !!! 
    /// </summary>
    void LoadUIMain()
    {
        //-----------------------------------------------------------
        // 유니티 기본 정보 
        //-----------------------------------------------------------
        if (m_UIMain == null)
        {
            // UIManager 
            m_UIMain = thisTransform;
            // A non-null m_UIMain is also the flag that this setup has already run, so the setup
            // happens once per manager.
            UIMainCamrea = Helper.GetFindChildComponent<Camera>(m_UIMain, "Camera");


            // 팝업 루트 
            GameObject go = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_UI, "UIPopup_Root");
            // The popup root is a separate scene object, not a child of this manager, so it needs
            // its own DontDestroyOnLoad below.
            GameObject newgo = GameObject.Instantiate(go) as GameObject;

            if (newgo != null)
            {
                // 씬이 바뀌어도 유지 
                DontDestroyOnLoad(newgo);

                // Setting m_UIPopup is what allows LoadUIObject to work; if instantiation gave no
                // object, every later LoadUIObject call returns null and no panel is created.
                m_UIPopup = newgo.transform;
                UIPopupCamera = Helper.GetFindChildComponent<Camera>(m_UIMain, "Camera");
            }



            // 알림 메시지 바 
            GameObject Obj;
            // These shared panels go under the popup root and are created once, before any
            // scene-specific loader adds its own panels.
            Obj = LoadUIObject("Panel_Box", true);
            
            if (Obj != null)
                m_Panel_DialogBox = Obj.GetComponent<Panel_CommonBox>();

            Obj = LoadUIObject("MessageBar", true);

            if (Obj != null)
                MessageBar = Obj.GetComponent<MessageBar>();

            Obj = LoadUIObject("Panel_SystemMsg", true);

            if (Obj != null)
                Panel_SysMsg = Obj.GetComponent<Panel_SystemMsg>();
            
            

            // SetIsConnect shows or hides this panel; until this assignment it has nothing to act
            // on.
            Obj = LoadUIObject("Panel_Connect", true);

            if (Obj != null)
                m_Panel_Connect =  Obj.GetComponent<UIPanel>();
        }
    }
    /// <summary>
    /// Instantiates a UI prefab by name from the Prefab_UI path and parents it under the main UI
    /// when IsPopup is false (for example BattleUI or MenuUI) or under the popup root when it is
    /// true (for example ShopUI or EquipUI). Returns null while either parent is missing.
    /// </summary>
    GameObject LoadUIObject(string ObjectName, bool IsPopup = false)
    {
        if (m_UIMain == null || m_UIPopup == null)
            return null;

        // UI 불러오기 
        GameObject go = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_UI, ObjectName);

        GameObject Obj = GameObject.Instantiate(go) as GameObject;

        // Shader 세팅 
        Helper.SetShaderReset(Obj);

        // 위치에 따라 움직이기 
        Obj.transform.parent = !IsPopup ? m_UIMain : m_UIPopup;
        // Assigning transform.parent keeps the world position, so local position and scale are
        // reset to zero and one, which places the panel at its parent's origin at its parent's
        // scale.
        Obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        Obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        return Obj;
    }
    //-----------------------------------------
    // Login 씬에서만 필요한 UI 
    //-----------------------------------------
    public void LoadLoginUI()
    {
        // Builds the shared base first, because LoadUIObject needs both parents.
        LoadUIMain();

        if (m_Panel_Login == null)
        {
            GameObject Obj = LoadUIObject("Panel_Login");

            // Unlike the scene loaders, loading the login panel adds no progress step.
            if (Obj != null)
                m_Panel_Login = Obj.GetComponent<Panel_Login>();
        }

        // 연결 통신 상황 
        SetIsConnect(false);
    }



    //-----------------------------------------
    // 배틀씬 
    //-----------------------------------------
    // Battle_UI 
    void LoadBattleUI()
    {
        // Every loader begins with LoadUIMain, so whichever loader runs first creates the shared
        // base.
        LoadUIMain();

        if (BattleUI == null)
        {
            GameObject Obj = LoadUIObject("BattleUI");

            if (Obj != null)
            {
                BattleUI = Obj.GetComponent<Battle_UI>();

                // The shader reset runs a second time here, because LoadUIObject has already
                // applied it to this same object.
                Helper.SetShaderReset(Obj);
            }
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }

    // Battle_Popup_UI
    void LoadBattlePopupUI()
    {
        LoadUIMain();

        if (BattlePopupUI == null)
        {
            // Goes under the popup root; the UI accessors for Timeleap, Coupon, Option, Pvp,
            // PvpRank, Rebirth, Purchase and Achievement all reach through this component.
            GameObject Obj = LoadUIObject("BattlePopupUI", true);

            if (Obj != null)
                BattlePopupUI = Obj.GetComponent<BattlePopup_UI>();
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }

    // Menu_UI 
    void LoadMenuUI()
    {
        LoadUIMain();

        if (MenuUI == null)
        {
            GameObject Obj = LoadUIObject("MenuUI");

            if (Obj != null)
                MenuUI = Obj.GetComponent<Menu_UI>();
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }
    //-----------------------------------------
    // // 캐릭터 생성 씬
    //-----------------------------------------
    // 이름 입력창 
    void LoadNickNameUI(bool IsUnload = false)
    {
        LoadUIMain();

        if (Panel_NickName == null)
        {
            // Created under m_UIMain once; later calls only add a progress step.
            GameObject Obj = LoadUIObject("Panel_NickName");

            if (Obj != null)
                Panel_NickName = Obj.GetComponent<Panel_NickName>();
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }
    // 캐릭터 스킨 선택창 
    void LoadCharPreviewUI()
    {
        LoadUIMain();

        if (Panel_CharPreview == null)
        {
            GameObject Obj = LoadUIObject("Panel_CharPreview");

            if (Obj != null)
                Panel_CharPreview = Obj.GetComponent<Panel_CharPreview>();
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }

    //-----------------------------------------
    // 캐릭터 장비 씬 
    //-----------------------------------------
    // 장비/인벤토리 
    void LoadEquip()
    {
        LoadUIMain();

        if (CharacterEquipUI == null)
        {
            GameObject Obj = LoadUIObject("EquipUI", true);

            if (Obj != null)
            {
                // Looks up the children named CharWindow and Panel_AutoSell inside the one EquipUI
                // instance. Only CharacterEquipUI is checked above, so AutoSellUI is filled
                // whenever CharacterEquipUI is.
                CharacterEquipUI = Obj.transform.FindChild("CharWindow").GetComponent<EquipInven_UI>();
                AutoSellUI = Obj.transform.FindChild("Panel_AutoSell").GetComponent<Panel_AutoSell>();
            }
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }
    // 캐릭터 
    void LoadCharacterUI()
    {
        LoadUIMain();

        if (CharacterUI == null)
        {
            GameObject Obj = LoadUIObject("CharacterUI", true);

            // The CharacterUI prefab has its own CharWindow child, separate from the one inside
            // EquipUI.
            if (Obj != null)
                CharacterUI = Obj.transform.FindChild("CharWindow").GetComponent<Character_UI>();
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }

    //-----------------------------------------
    // 장비 정보, 강화 씬 
    //-----------------------------------------
    // 장비 정보 
    void LoadItemInfoUI()
    {
        LoadUIMain();

        if (ItemWindow == null)
        {
            GameObject Obj = LoadUIObject("ItemInfoUI", true);

            if (Obj != null)
            {
                // ItemInfoWindow and CompleteNowPanel are children of the same instance; only
                // ItemWindow is checked above, so CompleteNowDlg is filled whenever ItemWindow is.
                GameObject ItemWdinow = Obj.transform.FindChild("ItemInfoWindow").gameObject;
                ItemWindow = ItemWdinow.GetComponent<Item_InfoWindow>();

                GameObject CompleteWindow = Obj.transform.FindChild("CompleteNowPanel").gameObject;
                CompleteNowDlg = CompleteWindow.GetComponent<ReinforceComplete>();
            }
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }
    // 아이템 강화창 
    void LoadReinforcementUI()
    {
        LoadUIMain();

        // Instantiates only when all three are null; if any one is already set, the prefab is not
        // loaded again.
        if (ReinforceUI == null && ReinforceResultUI == null && ShopResultUI == null)
        {
            GameObject Obj = LoadUIObject("ReinforceUI", true);

            if (Obj != null)
            {
                // ReinforceWindow sits one level deeper, under ReinforcePanel, while
                // ReinforceResultPanel and ShopResultPanel are direct children of the instance.
                Transform SubPanel = Obj.transform.FindChild("ReinforcePanel");

                GameObject ReinforceWindowObj = SubPanel.FindChild("ReinforceWindow").gameObject;
                ReinforceUI = ReinforceWindowObj.GetComponent<ReinforceWindow>();

                GameObject ReinforceResultWindow = Obj.transform.FindChild("ReinforceResultPanel").gameObject;
                ReinforceResultUI = ReinforceResultWindow.GetComponent<ReinforceResult>();

                GameObject ShopResultWindow = Obj.transform.FindChild("ShopResultPanel").gameObject;
                ShopResultUI = ShopResultWindow.GetComponent<Shop_Result>();
            }
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }


    /// <summary>
    /// 상점 UI( 짱짱맨 )
    /// </summary>
    void LoadShopUI()
    {
        LoadUIMain();

        if (ShopUI == null)
        {
            // The shop goes under the popup root, whereas MoneyUI below goes under m_UIMain.
            GameObject Obj = LoadUIObject("ShopUI", true);

            if (Obj != null)
            {
                ShopUI = Obj.GetComponent<Shop_Main>();
            }
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }

    /// <summary>
    /// 돈 창 
    /// </summary>
    void LoadMoneyUI()
    {
        LoadUIMain();

        if (MoneyUI == null)
        {
            GameObject Obj = LoadUIObject("MoneyUI");

            if (Obj != null)
            {
                MoneyUI = Obj.GetComponent<Money_UI>();
            }
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }

    /// <summary>
    /// 라이센스 창/연령제한 
    /// </summary>
    public void LoadLicenseUI()
    {
        LoadUIMain();

        if (LicenseUI == null)
        {
            // Called from outside LoadScene; unlike the login panel, loading this one adds a
            // progress step, and both LoadScene branches later destroy it.
            GameObject Obj = LoadUIObject("LicenseUI");

            if (Obj != null)
            {
                LicenseUI = Obj.GetComponent<License_UI>();
            }
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }

    /// <summary>
    /// ComboTreeUI 
    /// </summary>
    void LoadComboTreeUI()
    {
        LoadUIMain();

        if (ComboTreeUI == null)
        {
            GameObject Obj = LoadUIObject("ComboTreeUI", true);

            if (Obj != null)
            {
                // Must be assigned before the next line, because UI.ComboTree reads this property
                // through UIManager.Instance.
                ComboTreeUI = Obj.GetComponent<ComboTree_UI>();

                // Called only when the panel is first created; later scene loads reuse the
                // existing panel and do not call it again.
                UI.ComboTree.ReqComboTree();
            }
        }

        // Loading 프로그레스바 
        SceneLoadingManager.Instance.AddAutoLoadPercent();
    }
}
