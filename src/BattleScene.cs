/*
 * Runs one battle scene from loading to its end: it places the player's fighter and an enemy (a
 * table monster, or another player's copy in PVP), starts the round, and answers clears, losses,
 * PVP timeouts, fighter swaps and tap events. Coroutine_LoadResource is the entry point; it spawns
 * both sides and then starts Coroutine_BattleStart, which sets GameManager.IsGameStart. Each clear
 * path ends in WinPlay, Coroutine_StageChange or Coroutine_PlayerLose, and Coroutine_StageChange
 * either reloads the scene or respawns an enemy on the same map and runs the battle start again.
 * The fighters come from ObjectManager.CurrentPlayer and CurrentEnemy, so the coroutines act on
 * whichever objects are current at that moment.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using DBDefine;
using GameDefine;
using ObjectDefine;
using AnimationDefine;
using ResourceDefine;
using AIDefine;

public class BattleScene : Singleton<BattleScene>
{
    public BattleMap thisBattleMap { get; private set; }
    /// <summary>
    /// Holds the running state last set by MoveToBattleTarget; a repeated call with the same value
    /// does nothing.
    /// </summary>
    public bool IsRun;

    public InputController m_InputController;

    public bool IsCharerLevelUp { get; set; }
    /// <summary>
    /// True only for the slowed window of Coroutine_LastHit, from the drop in game speed until
    /// normal speed returns.
    /// </summary>
    public bool IsLastHit { get; private set; }

    /// <summary>
    /// Set by LoadEnemy from the map's spawn choice. e_MonsterLevel.Max means no spawn data was
    /// found, and the enemy load stops there.
    /// </summary>
    public e_MonsterLevel SpawnMonLevel { get; private set; }

    public Material m_HitMaterial;
    public Material m_DeathMaterial;

    /// <summary>
    /// Remembers whether the scene boss presentation is on, so SetSceneBossPlay changes the camera
    /// and UI only when the state flips.
    /// </summary>
    private bool m_IsSceneBossPlay = false;

    /// <summary>
    /// Handle of the running PVP countdown. StopPvpTimer uses it to stop the countdown, and it is
    /// null while no timer runs.
    /// </summary>
    private Coroutine m_PvpTimeCoroutine = null;

    void OnDestroy()
    {
        // Stops every coroutine started on this component, the PVP countdown and any stage change
        // or lose sequence included, so none of them runs on after the scene object is gone.
        StopAllCoroutines();
    }

    void Awake()
    {
        Init();

        // The map is found by the scene object name "Map". If it is missing, thisBattleMap stays
        // null, and the load and stage methods check for that and skip their map work.
        GameObject Obj = GameObject.Find("Map");
        if (null != Obj)
        {
            thisBattleMap = Obj.GetComponent<BattleMap>();

            if (null == thisBattleMap)
            {
                // A map object without the component gets one added, so later calls always have a
                // BattleMap to work with when the object exists.
                thisBattleMap = Obj.AddComponent<BattleMap>();
            }

            Helper.SetMapDirectionalLightCullingMask(Obj);
        }

        m_InputController = new InputController();

        m_HitMaterial = Singleton<ResourceManager>.Instance.GetMaterial(ResourceDefine.e_PathType.Material_Effect, "RenderHit");
        if (true == GameManager.IsAssetBundle)
        {
            // With asset bundles the material's shader is replaced by the one Shader.Find returns
            // for the same name. The death material below gets the same step.
            m_HitMaterial.shader = Shader.Find(m_HitMaterial.shader.name);
        }

        m_DeathMaterial = Singleton<ResourceManager>.Instance.GetMaterial(ResourceDefine.e_PathType.Material_Effect, "RenderDeath");
        if (true == GameManager.IsAssetBundle)
        {
            m_DeathMaterial.shader = Shader.Find(m_DeathMaterial.shader.name);
        }
    }

    public IEnumerator Coroutine_LoadResource(e_SceneType SceneType)
    {
        // Stays false until Coroutine_BattleStart finishes its setup, so gameplay code that checks
        // the flag waits during loading.
        GameManager.IsGameStart = false;

        if (null != thisBattleMap)
        {
            Singleton<GameManager>.Instance.SetGameSpeed(1.0f);

            // The stage id has to be worked out before the player and enemy spawn points are read
            // by LoadCharacter and LoadEnemy.
            thisBattleMap.CalStageId(SceneType);

            //배경화면을 지속적으로 뿌려줄지 정해진 장소에만 뿌려줄지 여부
            if (e_SceneType.Pvp != SceneType)
            {
                thisBattleMap.IsActivePos();
            }

            // Refreshes the current character info before LoadCharacter places the fighter from
            // it.
            Singleton<MyCharacter>.Instance.SetCurrentCharInfo();
            LoadCharacter(SceneType);
        }

        else
        {
            Debug.LogError("BattleMap 컴포넌트가 없습니다");
        }

        // Each loading step adds progress and then yields a frame, so the loading screen can
        // update between the player spawn and the enemy spawn.
        Singleton<SceneLoadingManager>.Instance.AddAutoLoadPercent();

        yield return null;

        if (e_SceneType.Pvp == SceneType)
        {
            LoadOtherPlayer();
        }

        else
        {
            // When a time-leap reward is pending, the saved monster HP is not restored, and the
            // enemy starts with the HP that SetBattleInfo gives it.
            bool IsCheckHp = (null == Singleton<GameManager>.Instance.TimeleapRewardInfo);
            LoadEnemy(SceneType, IsCheckHp);
        }

        Singleton<SceneLoadingManager>.Instance.AddAutoLoadPercent();

        yield return null;

        //비무 시 추가 관련 처리
        if (null != Singleton<GameManager>.Instance.TimeleapRewardInfo)
        {
            if (null != UI.BattlePopup)
            {
                UI.BattlePopup.SetActiveTimeleapResult();
            }

            // The reward info is cleared once it has been shown. Later loads then see no pending
            // reward and restore the saved monster HP again.
            Singleton<GameManager>.Instance.SetTimeleapRewardInfoNull();

            BattleObject Attacker = Singleton<MyCharacter>.Instance.GetCurrnetPlayer();
            // After a time-leap result the player starts this battle with full HP.
            Attacker.thisStackInfo.SetMaxHp();
        }

        if (null != UI.Battle)
        {
            UI.Battle.UnSelectAllSlot();
        }

        // The battle start runs as its own coroutine, and this loader ends right away without
        // waiting for it.
        StartCoroutine(Coroutine_BattleStart(SceneType));
        yield break;
    }

    //캐릭터,몬스터,오브젝트를 배치 했을시 사용
    void LoadCharacter(e_SceneType SceneType, Transform transPos = null)
    {
        if (null == thisBattleMap)
        {
            return;
        }

        // A given transform overrides the map's player spawn point. The fighter swap passes one to
        // place the new fighter beside the old one.
        Transform MapPos = transPos;
        if (null == MapPos)
            MapPos = thisBattleMap.GetPlayerPos();

        BattleObject Attacker = null;

        //PVP 경우 상태를 리셋 하지 않고 플레이어 슬롯 아이디를 PVP시 플레이어가 생성하지 해줌
        if (e_SceneType.Pvp == SceneType)
        {
            Attacker = Singleton<MyCharacter>.Instance.SetActivePlayer(Singleton<MyPvpInfo>.Instance.CurrentCharSlot, MapPos);
        }

        else if(e_SceneType.Battle_HardCore == SceneType) 
        {
            // In hard-core mode, once a fighter has died the replacement slot is used. Otherwise
            // the current character slot is used, as in normal battles.
            if(true == Singleton<GameManager>.Instance.BattleHardCoreDeath)
                Attacker = Singleton<MyCharacter>.Instance.SetActivePlayer(Singleton<MyCharacter>.Instance.HardCoreChangeSlot, MapPos);
            else
                Attacker = Singleton<MyCharacter>.Instance.SetActivePlayer(Singleton<MyCharacter>.Instance.CurrentCharacterSlot, MapPos);
        }
        else
        {
            Attacker = Singleton<MyCharacter>.Instance.SetActivePlayer(Singleton<MyCharacter>.Instance.CurrentCharacterSlot, MapPos);
        }

        Attacker.ChangeMaterial();

        Attacker.SetIsWeaponVisible(true);
        Attacker.thisSkillCtrl.SetPlayerComboRate(SceneType);

        //카메라 설정에도 있으므로 체크합니다.
        if (null == transPos)
        {
            // A caller that passes its own spawn transform sets up the camera itself, so the
            // camera is only moved to the fighter for a spawn on the map's default point.
            Singleton<CameraManager>.Instance.SetMainCamera(Attacker);
        }

        // HP is set for the scene type after the fighter is active, and the character panel below
        // reads the result.
        Attacker.thisStackInfo.SetCurHp(SceneType);

        if (null != UI.Panel_CharInfo)
        {
            UI.Panel_CharInfo.SetInfo(Attacker, SceneType);
        }
    }

    void StageMoveCharacter()
    {
        if (null == thisBattleMap)
        {
            return;
        }

        // Keeps the fighter that already exists and only moves it to the player spawn point of the
        // newly computed stage. Coroutine_StageChange uses this in place of a full respawn when
        // the map stays the same.
        thisBattleMap.CalStageId(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
        thisBattleMap.IsActivePos();

        Transform MapPos = thisBattleMap.GetPlayerPos();

        var BaseInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
        if (null == BaseInfo)
        {
            // A missing character info is only logged, and the current player is still moved.
            Debug.LogError("대표 캐릭터의 정보가 저장되지 않았습니다.");
        }

        BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if (null != Attacker)
        {
            Attacker.SetIsWeaponVisible(true);
            // The position comes from the spawn point's world position but is written to
            // localPosition, so it matches only while the player's parent sits at the world
            // origin.
            Attacker.transform.localPosition = MapPos.position;
            Attacker.transform.localRotation = MapPos.rotation;
            Attacker.SetAIState(e_AIState.BattleWait);

            Singleton<CameraManager>.Instance.SetMainCamera(Attacker);
        }
    }

    void LoadOtherPlayer()
    {
        // Builds the PVP opponent from the target info held by MyPvpInfo and places it at the
        // map's enemy spawn point.
        var BaseInfo = Singleton<MyPvpInfo>.Instance.PvpTargetInfo.CharInfo;
        if (null == BaseInfo)
        {
            Debug.LogError("대표 캐릭터의 정보가 저장되지 않았습니다.");
        }

        var DBInfo = Singleton<TableManager>.Instance.GetCharacterInfo(BaseInfo.TableIdx);
        if (null == DBInfo)
        {
            Debug.LogError("대표 캐릭터의 테이블 ID가 존재하지 않습니다.");
        }

        Transform MapPos = thisBattleMap.GetEnemyPos();
        var Character = SetCharacter(e_ObjectType.OtherPlayer, DBInfo, MapPos);
        if (null != Character)
        {
            //스킬 복사
            for (int i = 0; i < (int)e_ComboBoxSlotType.Max; ++i)
            {
                if (0 != BaseInfo.SlotComboIndex[i])
                {
                    Character.thisSkillCtrl.AddComboInfo((e_ComboBoxSlotType)i, BaseInfo.SlotComboIndex[i]);
                }

                Character.thisSkillCtrl.UpdateComboRate((e_ComboBoxSlotType)i, Singleton<MyPvpInfo>.Instance.PvpTargetInfo.SlotComboRate[i]);
            }

            // Default and knock-down actions are added after the table combos, so every opponent
            // has them whatever its slots hold.
            Character.thisSkillCtrl.AddDefaultAction();
            Character.thisSkillCtrl.AddKnockCombo();
            Character.SetSpeed();
            Character.SetScale();

            // The opponent's battle stats are taken from the target's character info.
            Character.SetBattleInfo(BaseInfo);
            Character.ChangeMaterial();

            //비무인 경우 UI쪽에 적의 HP를 출력해줍니다.
            if (null != UI.Panel_BattleInfo)
            {
                UI.Panel_BattleInfo.SetEnemyName(Character, e_SceneType.Pvp);
                // The enemy panel gets the HP that holds after SetBattleInfo, so it shows the
                // opponent's starting health.
                UI.Panel_BattleInfo.SetHP(Character.thisStackInfo.Hp, Character.thisStackInfo.MaxHp);
            }
        }
    }



    void LoadEnemy(e_SceneType SceneType, bool IsCheckHp)
    {
        if (null == thisBattleMap)
        {
            return;
        }

        // The map picks the monster for this scene and reports its level. The monster's table data
        // and level are then read back from the map.
        SpawnMonLevel = thisBattleMap.SetSpawnMonster(SceneType);
        if (SpawnMonLevel == e_MonsterLevel.Max)
        {
            Debug.LogError("스폰할 몬스터의 정보를 찾지 못했습니다");
            return;
        }

        Transform MapPos = thisBattleMap.GetEnemyPos();
        var DBInfo = thisBattleMap.SpawnMonsterDB;
        if (null == DBInfo)
        {
            Debug.LogError("몬스터 테이블 정보가 없습니다.");
            return;
        }

        var Character = SetCharacter(e_ObjectType.Monster, DBInfo, MapPos);
        if (null != Character)
        {
            //스킬 복사
            ComboLevelInfo ComboInfo = Singleton<TableManager>.Instance.GetComboLevelInfo(thisBattleMap.SpawnMonsterLevel, DBInfo.iComboSetId);
            if (null != ComboInfo)
            {
                for (int nloop = 0; nloop < (int)e_ComboBoxSlotType.Max; ++nloop)
                {
                    if (0 != ComboInfo.iComboIndex[nloop])
                    {
                        Character.thisSkillCtrl.AddComboInfo((e_ComboBoxSlotType)nloop, ComboInfo.iComboIndex[nloop]);
                    }

                    Character.thisSkillCtrl.UpdateComboRate((e_ComboBoxSlotType)nloop, ComboInfo.fUseRate[nloop]);
                }
            }

            Character.thisSkillCtrl.AddDefaultAction();
            Character.thisSkillCtrl.AddKnockCombo();
            Character.SetBattleInfo(thisBattleMap.SpawnMonsterLevel);

            //비무가 아니라면 몬스터의 HP 정보를 수정해줍니다. 이전 HP 보다 높다면 이전 HP로 적용해줌
            if (e_SceneType.Battle == SceneType && true == IsCheckHp)
            {
                // The saved HP is only applied when it is above zero. A zero value leaves the HP
                // from SetBattleInfo unchanged.
                if (Singleton<GameManager>.Instance.BackUpMonsterHp > 0)
                {
                    Character.SetCurrentHp(Singleton<GameManager>.Instance.BackUpMonsterHp);
                }
            }

            Character.ChangeMaterial();
            Character.SetSpeed();
            Character.SetScale();

            //보스 타입이라면 보스 레벨 정보 수정해줍니다.
            MonsterObject MonObject = Character as MonsterObject;
            if (null != MonObject)
            {
                // A monster object takes the spawn level, which later decides the boss checks in
                // StageClear and the scene boss presentation here.
                MonObject.MonsterLevel = SpawnMonLevel;
            }

            //NGUI쪽 몬스터 이름을 셋팅해줍니다.
            if (null != UI.Panel_BattleInfo)
            {
                UI.Panel_BattleInfo.SetEnemyName(Character, SceneType);
                UI.Panel_BattleInfo.SetHP(Character.thisStackInfo.Hp, Character.thisStackInfo.MaxHp);
            }

            if (MonObject.MonsterLevel == e_MonsterLevel.SceneBoss)
            {
                // Only a SceneBoss spawn turns on the boss presentation, and SetSceneBossPlay does
                // nothing outside normal battles.
                SetSceneBossPlay(true, SceneType, Character.DBInfo.iObjectName);
            }
        }

        // This extra progress step is reached only when the enemy load got past its early returns.
        Singleton<SceneLoadingManager>.Instance.AddAutoLoadPercent();
    }

    BattleObject SetCharacter(e_ObjectType ObjectType, DBDefine.CharacterInfo DBInfo, Transform CreatePos)
    {
        //생성을할때 내 캐릭터처럼 스크립트가 변경되지 않도록 실제 생성과정 분리
        bool IsOtherPlayer = false;
        // Only OtherPlayer spawns are flagged. Monsters and the local player's types go through
        // the same creation path with the flag off.
        if (e_ObjectType.OtherPlayer == ObjectType)
        {
            IsOtherPlayer = true;
        }

        // The clone is created at the given position and parented under this scene's transform.
        GameObject ClonePrefab = Singleton<ObjectManager>.Instance.CreateBatleObject(IsOtherPlayer, DBInfo.strPrefabName, CreatePos, thisTransform);
        if (null == ClonePrefab)
        {
            Debug.LogErrorFormat("{0} 캐릭터를 생성하지 못했습니다.", DBInfo.strPrefabName);
            return null;
        }

        //캐릭터 정보 셋팅
        BattleObject Character = Singleton<ObjectManager>.Instance.SetCharacterType(ClonePrefab, ObjectType);
        if (null == Character)
        {
            return null;
        }

        // The table data is set before the method returns, so callers can read DBInfo on the
        // returned object right away.
        Character.SetDBInfo(DBInfo);
        return Character;
    }

    IEnumerator Coroutine_BattleStart(e_SceneType SceneType)
    {
        // When connected, the buff status is sent and the fighters and HP are set up, followed by
        // a one-second pause before play. Offline, only the local buff check runs and play starts
        // without the pause.
        if (true == NetworkManager.IsConnectServer)
        {
            Singleton<NetworkManager>.Instance.Send_BuffStatus();
            Singleton<ObjectManager>.Instance.SetCurrentCharacter(SceneType);
            Singleton<GameManager>.Instance.SetCharacterPos();

            if (null != UI.Battle)
            {
                UI.Battle.InitBattleUI(SceneType);
                UI.Battle.ResetHit();
            }

            PlayerObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer as PlayerObject;
            if (null != Attacker)
            {
                Attacker.CheckHp(SceneType);
            }

            yield return new WaitForSeconds(1.0f);
        }

        else
        {
            Singleton<MyBuffInfo>.Instance.CheckBuff();
        }

        // Play is enabled only after the setup above, and then any knock-down state is cleared and
        // both sides are put into the battle wait.
        GameManager.IsGameStart = true;

        Singleton<ObjectManager>.Instance.CurrentPlayer.SetAbnormal_Knock(false, e_AttackPosType.All);
        Singleton<ObjectManager>.Instance.CurrentPlayer.SetAIState(e_AIState.BattleWait);

        if(null != Singleton<ObjectManager>.Instance.CurrentEnemy)
            Singleton<ObjectManager>.Instance.CurrentEnemy.SetAIState(e_AIState.BattleWait);

        if (e_SceneType.Pvp == SceneType)
        {
            // The countdown handle is stored so StopPvpTimer can end it early.
            m_PvpTimeCoroutine = StartCoroutine(Coroutine_PvpTime());
        }

        //시작 같은 알림 메세지 체크
        if (true == GameManager.IsStartNotify)
        {
            //한국어만 지원
            if (MyPlayerPrefs.LoadLanguageType() == (int)GameOption.e_Language.Kor)
            {
                // The start notice is shown only for the Korean language setting. The flag is
                // cleared whatever the language, so the notice is tried once per run.
                GLink.sharedInstance().setWidgetStartPosition(false, 60);
                GLink.sharedInstance().executeNotice();
            }

            GameManager.IsStartNotify = false;
        }

        // Runs at the end of each battle start, stage changes included.
        Singleton<MyInventory>.Instance.StartCheckCompleteItem();
    }

    public void StopPvpTimer()
    {
        if (null != m_PvpTimeCoroutine)
        {
            // Clearing the handle after stopping makes a second call do nothing.
            StopCoroutine(m_PvpTimeCoroutine);
            m_PvpTimeCoroutine = null;
        }
    }

    IEnumerator Coroutine_PvpTime()
    {
        //비무는 일정시간이 되었을때 둘중 체력이 높은 캐릭이 승리하는 구조 체크하는 부분
        bool IsCompletePvp = false;

        // Both fighters are read once at the start, so a swap made during the countdown is not
        // seen by this loop.
        BattleObject MyPlayer = Singleton<ObjectManager>.Instance.CurrentPlayer;
        BattleObject Enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;

        // The table time is counted in one-second waits while it is 2 or more, and then by
        // smoothed frame time. From 60, fifty-nine one-second steps bring it to 1, and the last
        // second is counted frame by frame to 0 or below.
        float fBattleTime = Singleton<TableManager>.Instance.GetPvpInfo().iBattleTime;
        while (fBattleTime > 0)
        {
            // A death on either side ends the countdown without a timeout result. That battle ends
            // on its own clear path.
            if (true == MyPlayer.IsDead || true == Enemy.IsDead)
            {
                IsCompletePvp = true;
                break;
            }

            //2초 이전이라면 그냥 기다림
            if (fBattleTime < 2.0f)
            {
                yield return null;
                fBattleTime = fBattleTime - Time.smoothDeltaTime;
            }
            else
            {
                yield return new WaitForSeconds(1.0f);
                fBattleTime -= 1.0f;
            }

            if (null != UI.Panel_BattleInfo)
            {
                UI.Panel_BattleInfo.SetPvpTimer(fBattleTime);
            }

            yield return null;
        }

        // Both fighters stop acting when the countdown ends, whether by timeout or by a death.
        MyPlayer.SetAIState(e_AIState.None);
        Enemy.SetAIState(e_AIState.None);

        if (false == IsCompletePvp)
        {
            //정해준 시간이 종료가되었음으로 HP정보를 가지고 승리 패배를 체크함
            //서버로 처리를 요청 해야됨

            if (null != UI.Panel_BattleInfo)
            {
                UI.Panel_BattleInfo.SetPvpTimer(0.0f);
            }

            // On timeout the PVP result is sent as a win through PvpClear.
            PvpClear(true);
        }
    }

    public IEnumerator Coroutine_LastHit(BattleObject Attacker)
    {
        // Only runs for the player's own finishing blow; for other attackers the coroutine ends at
        // once.
        if (true == Attacker.IsPlayer)
        {
            if (null != UI.Panel_CharInfo)
            {
                UI.Panel_CharInfo.SetCharChangeEnable(false);
            }

            if (null != UI.Battle)
            {
                UI.Battle.UnSelectAllSlot();
            }

            if (null != UI.Panel_PlayerBattleAttackInfo)
            {
                UI.Panel_PlayerBattleAttackInfo.SetActiveFx(e_ActionTextDefine.None);
            }

            // The player's running skill coroutines are stopped before the slow motion, so no
            // combo goes on through the finishing sequence.
            Attacker.thisSkillCtrl.StopAllCoroutines();

            //필살시 슬로우 연출
            Singleton<GameManager>.Instance.SetGameSpeed(0.2f);
            IsLastHit = true;
            // The game runs at 0.2 speed for this 0.4-second wait and then goes back to normal
            // speed with an idle pose.
            yield return new WaitForSeconds(0.4f);

            Singleton<GameManager>.Instance.SetGameSpeed(1.0f);
            Attacker.thisAniCtrl.PlayAniClip(e_AniState.Idle, 1.0f, 0.1f);
            IsLastHit = false;

            if (e_SceneType.Battle == Singleton<SceneLoadingManager>.Instance.CurrentSceneType)
            {
                // In normal battles the player's HP is refilled after each finishing blow and
                // checked again for the scene.
                Attacker.thisStackInfo.SetMaxHp();
                PlayerObject Player = Attacker as PlayerObject;
                if (null != Player)
                {
                    Player.CheckHp(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
                }
            }
        }
    }

    public void StageClear(bool IsClear, bool RecvServer = false)
    {
        UI.Battle.ResetHit();

        BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;
        // The critical counter is reset on every result, win or loss.
        Attacker.InitCiriticalCount();

        if (true == IsClear)
        {
            // The server-result path handles a pending level-up first. Level-up and boss wins play
            // the win animation, and the stage change waits for its length. A normal-monster win
            // changes the stage at once with no delay.
            if (true == RecvServer)
            {
                //패킷 받아서 승리하는 경우 추가 경험치 상승을 체크
                if (true == IsCharerLevelUp)
                {
                    Singleton<MyCharacter>.Instance.LevelUp();
                    WinPlay();
                    return;
                }

                //보스 승리하면 화면을 계속 이동하지 않음
                if (null != Attacker.TargetObject)
                {
                    MonsterObject MonsterObj = Attacker.TargetObject as MonsterObject;
                    if (null != MonsterObj)
                    {
                        if (e_MonsterLevel.Normal != MonsterObj.MonsterLevel)
                        {
                            WinPlay();
                            return;
                        }
                    }
                }

                StartCoroutine(Coroutine_StageChange(0.0f));
            }

            //내부에만 돌아가는 구조라면 서버로 패킷을 추가로 날려 주어야함
            else
            {
                // When connected, a win reported from local play only sends the experience
                // request, and this method does nothing more on that path.
                if (true == NetworkManager.IsConnectServer)
                {
                    Singleton<NetworkManager>.Instance.Send_AddCharExp();
                }

                else
                {
                    // Offline, the stage level goes up locally, and then the same boss check
                    // decides between the win animation and an immediate stage change.
                    Singleton<MyAccount>.Instance.BattleNormalInfo.AddCurLevel();

                    //보스 승리하면 화면을 계속 이동하지 않음
                    if (null != Attacker.TargetObject)
                    {
                        MonsterObject MonsterObj = Attacker.TargetObject as MonsterObject;
                        if (null != MonsterObj)
                        {
                            if (e_MonsterLevel.Normal != MonsterObj.MonsterLevel)
                            {
                                WinPlay();
                                return;
                            }
                        }
                    }

                    StartCoroutine(Coroutine_StageChange(0.0f));
                }
            }
        }

        else
        {
            Attacker.InitCiriticalCount();

            // On a loss the enemy backs away while the player's lose sequence plays, and after it
            // a normal battle moves on to revival.
            Attacker.TargetObject.SetAIState(e_AIState.MonBackWalk);
            StartCoroutine(Coroutine_PlayerLose());
        }
    }

    public void HardCoreClear(bool IsClear)
    {
        UI.Battle.ResetHit();
        BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;
        Attacker.InitCiriticalCount();
        if (true == IsClear)
        {
            if (false == NetworkManager.IsConnectServer)
            {
                // A hard-core win raises the hard stage level locally whether or not the clear is
                // also sent to the server, and the win animation follows.
                Singleton<MyAccount>.Instance.BattleHardInfo.AddCurLevel();
                WinPlay();
            }
            else 
            {
                Singleton<NetworkManager>.Instance.Send_HardCoreStageClear();
                Singleton<MyAccount>.Instance.BattleHardInfo.AddCurLevel();       // 서버에 보내도 안기다린다.
                WinPlay();
            }
        }
        else 
        {            
            Attacker.TargetObject.SetAIState(e_AIState.MonBackWalk);
        
            // A loss ends the run with the final lose pose when no slot is open, when a fighter
            // has already died before, or when the swap fails. Only the first death with a
            // successful swap plays the short lose sequence, which removes the dead fighter.
            if(0 < Singleton<MyCharacter>.Instance.LastOpenSlot)   // 남아있는 캐릭이 있다면
            {               
                if(true == Singleton<GameManager>.Instance.BattleHardCoreDeath)   // 이미 이전에 전사했나?
                {   
                    Singleton<NetworkManager>.Instance.Send_HardCoreEnd();
                    StartCoroutine(Coroutine_PlayerLose(true));                    
                }
                else  // 이 캐릭으로 첫 전사
                {
                    Singleton<GameManager>.Instance.SetBattleHardCoreDeath(true);
                    //캐릭 변경
                    if (false == Singleton<MyCharacter>.Instance.CharacterChange())
                    {
                        Singleton<NetworkManager>.Instance.Send_HardCoreEnd();
                        StartCoroutine(Coroutine_PlayerLose(true));
                    }
                    else 
                    {                        
                        StartCoroutine(Coroutine_PlayerLose()); 
                    }
                }
            }
            else  // 남아있는 캐릭이 없음.
            {     
                Singleton<NetworkManager>.Instance.Send_HardCoreEnd();
                StartCoroutine(Coroutine_PlayerLose(true));
            }                                
            
        }
    }

    public void PvpClear(bool IsClear)
    {
        UI.Battle.ResetHit();
        BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if (null == Attacker)
            return;

        Attacker.InitCiriticalCount();

        BattleObject Enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;
        if (null == Enemy)
            return;

        // Both values are scaled by the same factor, so the quotient is the enemy's remaining HP
        // fraction. An enemy at 300000 of 1200000 HP gives 0.25.
        float fLastHpPercent = ((Enemy.thisStackInfo.Hp * 0.000001f) / (Enemy.thisStackInfo.MaxHp * 0.000001f));
        Singleton<MyPvpInfo>.Instance.PvpTargetInfo.SetLastHpPercent(fLastHpPercent);

        if (true == IsClear)
        {
            //패킷 보내서 기록 남기기
            Singleton<NetworkManager>.Instance.Send_PvpEnd(true);
            WinPlay();
        }

        else
        {
            Attacker.TargetObject.SetAIState(e_AIState.MonBackWalk);
            //패킷 보내서 기록 남기기
            Singleton<NetworkManager>.Instance.Send_PvpEnd(false);

            // A PVP loss always ends with the final lose pose and no revival.
            StartCoroutine(Coroutine_PlayerLose(true));
        }
    }

    void WinPlay()
    {
        //Animation Winner Sound, StageChange
        BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;

        Attacker.SetIsWeaponVisible(false);

        // The win clip is picked by offsetting from Winner0 by the fighter's WinAniNum.
        e_AniState AniState = e_AniState.Winner0 + Attacker.WinAniNum;
        // The integer overload of Random.Range leaves out the upper bound, so the camera variant
        // is 0, 1 or 2.
        int nRand = UnityEngine.Random.Range(0, 3);
        Singleton<CameraManager>.Instance.SetWinCamera(Attacker, nRand);

        float fCheckTime = Attacker.thisAniCtrl.PlayAniClip(AniState, 1.0f);
        // A clip length of 0 means the clip was not played. In that case no sound plays and
        // neither a PVP idle reset nor a stage change follows.
        if (0.0f != fCheckTime)
        {
            Singleton<SoundManager>.Instance.WinSound();

            if (e_SceneType.Pvp == Singleton<SceneLoadingManager>.Instance.CurrentSceneType)
            {
                // PVP stays in the scene after a win, so only the idle pose is restored. Other
                // scenes move on to the next stage after the clip.
                StartCoroutine(Coroutine_PvpWin(fCheckTime));
            }

            else
            {
                StartCoroutine(Coroutine_StageChange(fCheckTime));
            }
        }
    }

    IEnumerator Coroutine_PvpWin(float fTime)
    {
        yield return new WaitForSeconds(fTime);

        BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if (null != Attacker)
        {
            Attacker.SetIsWeaponVisible(true);
            Attacker.thisAniCtrl.PlayAniClip(e_AniState.Idle, 1.0f);
        }
    }

    IEnumerator Coroutine_PlayerLose(bool IsEndLoseIdle = false)
    {
        //Animation Lose
        BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if (null != Attacker)
        {
            Singleton<SoundManager>.Instance.LoseSound();
            Attacker.SetIsWeaponVisible(false);

            e_AniState AniState = e_AniState.Lose0;
            // LoseAniNum 1 and 2 pick their own clips, and any other value falls back to the 0
            // variant. The loop pose below uses the same mapping.
            switch (Attacker.LoseAniNum)
            {
                case 1:
                    AniState = e_AniState.Lose1;
                    break;
                case 2:
                    AniState = e_AniState.Lose2;
                    break;
            }

            float fCheckTime = Attacker.thisAniCtrl.PlayAniClip(AniState, 1.0f);
            if (0.0f == fCheckTime)
            {
                Debug.LogErrorFormat("{0}오브젝트에 {1} 애니 클립 정보가 없습니다", Attacker.name, AniState);
            }

            // With a missing clip the length is 0, so the loop pose starts without a wait.
            yield return new WaitForSeconds(fCheckTime);

            e_AniState LoseLoopState = e_AniState.LoseLoop0;
            switch (Attacker.LoseAniNum)
            {
                case 1:
                    LoseLoopState = e_AniState.LoseLoop1;
                    break;
                case 2:
                    LoseLoopState = e_AniState.LoseLoop2;
                    break;
            }

            Attacker.thisAniCtrl.PlayAniClip(LoseLoopState, 1.0f, 0.2f);

            //캐릭 변경시에는 재생하지 않습니다.
            if (true == IsEndLoseIdle)
            {
                // Ending losses keep the loop pose under the lose camera with no revival. The swap
                // case passes false and takes the scene branches below.
                Singleton<CameraManager>.Instance.SetLoseCamera(Attacker, Attacker.LoseAniNum);
            }
            else if (e_SceneType.Battle == Singleton<SceneLoadingManager>.Instance.CurrentSceneType)
            {
                // Normal battles go on to the revival prompt with the same animation variant, so
                // the rise clip matches the fall.
                StartCoroutine(Coroutine_PlayerRevival(Attacker.LoseAniNum));
            }
            else if (e_SceneType.Battle_HardCore == Singleton<SceneLoadingManager>.Instance.CurrentSceneType)
            {
                float fDeathTime = 1.5f;
                // In hard-core mode the death effect plays for 1.5 seconds, and then the dead
                // fighter is deactivated.
                Attacker.SetDeathRender(fDeathTime);
                yield return new WaitForSeconds(fDeathTime);

                Attacker.ResetDeathRender();
                Singleton<MyCharacter>.Instance.SetUnActivePlayer(Attacker);
            }
        }
    }

    IEnumerator Coroutine_PlayerRevival(int nRand)
    {
        BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if (null != Attacker)
        {
            Singleton<CameraManager>.Instance.SetLoseCamera(Attacker, nRand);

            // The rebirth popup appears five seconds after the lose camera is set.
            yield return new WaitForSeconds(5.0f);

            if (null != UI.BattlePopup)
            {
                UI.BattlePopup.SetActiveRebirth(true, nRand);
            }
        }
    }

    public void PlayerRebirth(int nRand)
    {
        StartCoroutine(Coroutine_PlayerRebirth(nRand));
    }

	public IEnumerator Coroutine_PlayerRebirth(int nRand)
	{
		BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;
		if (null != Attacker)
		{
			Attacker.SetIsWeaponVisible(true);

			AnimationDefine.e_AniState AniClip = AnimationDefine.e_AniState.Spawn0;
			// The spawn variant matches the lose variant that was passed through from the revival
			// prompt, and any other value uses Spawn0.
			switch (nRand)
			{
				case 1:
					{
						AniClip = AnimationDefine.e_AniState.Spawn1;
					}
					break;
				case 2:
					{
						AniClip = AnimationDefine.e_AniState.Spawn2;
					}
					break;
			}

			float fCheckTime = Attacker.thisAniCtrl.PlayAniClip(AniClip, 1.0f, 0.1f);
			// HP is refilled while the rise clip starts, before the wait for its length.
			Attacker.thisStackInfo.SetMaxHp();

			Singleton<CameraManager>.Instance.SetMainCamera(Attacker);

			yield return new WaitForSeconds(fCheckTime);
			Attacker.thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.Idle);
			Attacker.SetAbnormal_Knock(false, e_AttackPosType.All);

			// PVP, 캠페인모드에서 적이 죽어서 부활하고 나면 추가공격이 들어오지 않는다. ( 적이 서있기만 한다.)
			// 그리고 적의 AI도 중지된다.
			// AI는 OnParticleCollision 시에 공격이 들어오면 그때 다른 적을 SelectAttacker 에서 찾아 공격한다.
			// 죽었을 경우는 OnParticleCollision 이 호출 안되므로 새로운 공격이 들어오지 않는다.
			// 그래서 죽어서 부활한 경우에 SelectAttacker를 호출해 준다.
			Attacker.thisAICtrl.SelectAttacker( true );
		}
	}

	public void ReceiveStageFail()
    {
        StartCoroutine(Coroutine_StageChange(0.0f));
    }

    //판정을 한 결과를 보내주고 서버에 보낸 값으로 캐릭터가 제대로 이동했다면 받게되는 패킷
    //캐릭터가 이동한 경우 패킷을 받고 그 결과로 몬스터를 출력해줌
    IEnumerator Coroutine_StageChange(float fStageEndAniTime)
    {
        // The wait lets the win clip finish first. The server and fail paths pass 0 and carry on
        // at once.
        yield return new WaitForSeconds(fStageEndAniTime);

        if (null != Singleton<MyCharacter>.Instance.CurrentCharInfo)
        {
            //현재 맵 정보를 수정
            MapInfo BaseInfo = Singleton<TableManager>.Instance.GetMapInfoByStageLevel(Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel);

            if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == e_SceneType.Battle_HardCore)
                BaseInfo = Singleton<TableManager>.Instance.GetMapInfoByStageLevel(Singleton<MyAccount>.Instance.BattleHardInfo.CurLevel);

            //처리하고 같은 테이블 정보가 아니면 새로만들어 줌
            if (null != BaseInfo && BaseInfo.iIndex != Singleton<SceneLoadingManager>.Instance.BattleMapInfo.iIndex)
            {
                // A different map row needs a full scene reload. The same row keeps the scene and
                // only respawns the enemy.
                Singleton<SceneLoadingManager>.Instance.LoadScene(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
            }

            else
            {
                System.GC.Collect();
                yield return null;

                StageMoveCharacter();

                yield return null;
                // Enemy HP is not restored from the backup here, so each new stage monster starts
                // fresh.
                LoadEnemy(Singleton<SceneLoadingManager>.Instance.CurrentSceneType, false);

                //캐릭터가 앞뒤로 이동하는 모습은 반복해서 사용
                GameManager.IsGameStart = false;
                // The flag is cleared above and the full battle start runs again before this
                // coroutine ends.
                yield return StartCoroutine(Coroutine_BattleStart(Singleton<SceneLoadingManager>.Instance.CurrentSceneType));
            }
        }
    }

    //왔다갔다 하는 곳일때의 코드
    public void MoveToBattleTarget(bool IsMove)
    {
        // Walls are off while running and on while stopped, and the run camera is set only when
        // running starts.
        if (IsRun == IsMove)
        {
            return;
        }

        IsRun = IsMove;

        //사방의 벽에 대해 충돌을 비활성화 시킴
        if (null != thisBattleMap)
        {
            thisBattleMap.WallOnOff(!IsMove);
        }

        if (true == IsMove)
        {
            Singleton<CameraManager>.Instance.SetRunCamera(Singleton<ObjectManager>.Instance.CurrentPlayer);
        }
    }

    public void SetBgmPlay(bool IsFast)
    {
        if (null != thisBattleMap)
        {
            thisBattleMap.SetBgmPlay(IsFast);
        }
    }

    public void CharacterChange()
    {
        StartCoroutine(Coroutine_CharacterChange());
        // The swap cool time starts as soon as the swap begins, not when it ends.
        Singleton<MyCharacter>.Instance.SetIsChangeCoolTime(true);
    }

    public void OtherCharacterPlay()
    {
        // Runs the monster retreat and the new fighter's spawn side by side, without the old
        // fighter's exit that CharacterChange waits for.
        StartCoroutine(Coroutine_PlayerChangeSetMonster());
        StartCoroutine(Coroutine_PlayerChangeCreatePlayer());
    }

    IEnumerator Coroutine_CharacterChange()
    {
        // The monster retreat is started without waiting, so it overlaps the new fighter's
        // creation.
        StartCoroutine(Coroutine_PlayerChangeSetMonster());
        //이전 캐릭은 서있음
        yield return StartCoroutine(Coroutine_PlayerChangeCreatePlayer());

        // 이전 캐릭이 표시되었다가 새 캐릭을 만들어도 효과가 안나온다.
        // 그래서 새캐릭 생성코드가 실행 완료된 후에 뒤로 이동하는 코드를 실행시킴.
        yield return StartCoroutine(Coroutine_PlayerChangeOldPlayer());

        // The new fighter becomes the current one and both sides go back to the battle wait, as at a round's start.
        Singleton<ObjectManager>.Instance.SetCurrentCharacter(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
        // The current fighter is refreshed for the scene after the swap, and both sides go back to
        // the battle wait.
        Singleton<ObjectManager>.Instance.CurrentPlayer.SetAIState(e_AIState.BattleWait);
        if (null != Singleton<ObjectManager>.Instance.CurrentEnemy)
            Singleton<ObjectManager>.Instance.CurrentEnemy.SetAIState(e_AIState.BattleWait);
    }

    IEnumerator Coroutine_PlayerChangeCreatePlayer()
    {
		// 새 캐릭을 생성시킨다.
		if (e_SceneType.Battle == Singleton<SceneLoadingManager>.Instance.CurrentSceneType)
        {
            // Normal battles reload the current character info, and hard-core mode loads the
            // replacement fighter's info.
            Singleton<MyCharacter>.Instance.SetCurrentCharInfo();
        }
        else if (e_SceneType.Battle_HardCore == Singleton<SceneLoadingManager>.Instance.CurrentSceneType)
        {
            Singleton<MyCharacter>.Instance.SetHardCoreChangeCharInfo();
        }

        BattleObject ChangeCharacter = Singleton<ObjectManager>.Instance.CurrentPlayer;
        //캐릭터가 평지가 아니라면 y값을 조금 올려줌
        Vector3 vCharacterPos = new Vector3(ChangeCharacter.transform.localPosition.x - 5.0f, ChangeCharacter.transform.localPosition.y, ChangeCharacter.transform.localPosition.z);

        while (true)
        {
            RaycastHit RayCast;
            // Casts straight down from the point, and while nothing is hit the point is raised by
            // 0.2 and the cast is tried again.
            if (Physics.Raycast(vCharacterPos, Vector3.down, out RayCast))
            {
                ChangeCharacter.transform.localPosition = vCharacterPos;
                break;
            }

            vCharacterPos.y += 0.2f;
        }

        ChangeCharacter.thisStackInfo.SetMaxHp();

        //새로 생성시 기본값으로 셋팅을 해주어야함
        {
            // A temporary transform passes the spawn position and a 90-degree facing to
            // LoadCharacter and is destroyed right after. Because a transform is passed,
            // LoadCharacter leaves the camera alone.
            Transform PlayerTarnsform = new GameObject().transform;
            PlayerTarnsform.localPosition = vCharacterPos;
            PlayerTarnsform.localRotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
            PlayerTarnsform.localScale = Vector3.one;

            LoadCharacter(Singleton<SceneLoadingManager>.Instance.CurrentSceneType, PlayerTarnsform);
            GameObject.DestroyImmediate(PlayerTarnsform.gameObject);

            if (null != UI.Battle)
            {
                UI.Battle.ResetHit();
                UI.Battle.InitBattleUI(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
            }
        }

        yield return null;

        // Only hard-core mode sets up the new fighter and camera here and starts it acting. It
        // then turns off character collision and walls for one second so the fighter can pass, and
        // turns them back on.
        if (e_SceneType.Battle_HardCore == Singleton<SceneLoadingManager>.Instance.CurrentSceneType)
        {
            {
                //새로 생성시 기본값으로 셋팅을 해주어야함
                Singleton<ObjectManager>.Instance.SetCurrentCharacter(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);

                BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;

                Singleton<CameraManager>.Instance.SetMainCamera(Attacker);

                Attacker.thisSkillCtrl.ComboCurrentInit();
                Attacker.SetAIState(e_AIState.Action);


                PlayerObject Player = Attacker as PlayerObject;
                if (null != Player)
                {
                    Player.CheckHp(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
                }
            }

            //벽 큐브는 제거함
            Singleton<GameManager>.Instance.SetIgnoreChacterCollision(true);           
            thisBattleMap.WallOnOff(false);

            yield return new WaitForSeconds(1.0f);

            Singleton<GameManager>.Instance.SetIgnoreChacterCollision(false);            
            thisBattleMap.WallOnOff(true);
        }
    }

    IEnumerator Coroutine_PlayerChangeOldPlayer()
    {
        // Clears the fighter's target and AI and stops its animation and skill coroutines, so
        // nothing it had started runs on during the exit.
        BattleObject ChangeCharacter = Singleton<ObjectManager>.Instance.CurrentPlayer;

        //캐릭터 대기 시간을 풀어줌
        ChangeCharacter.SetTargetObject(null);
        ChangeCharacter.SetAIState(e_AIState.None);

        ChangeCharacter.thisAniCtrl.StopAllCoroutines();
        ChangeCharacter.thisSkillCtrl.StopAllCoroutines();

        ChangeCharacter.thisAniCtrl.PlayAniClip(e_AniState.Idle, 1.0f);
        ChangeCharacter.thisStackInfo.SetMaxStun();
        // Turning to -90 degrees makes the forward run move it away from the fight.
        ChangeCharacter.transform.localRotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);

        //이전 캐릭터 뒤로 나감
        float fMoveTime = 1.0f;
        // Runs for about one second of smoothed frame time. Because the loop goes on while the
        // time is 0 or more, a last step can run at exactly 0.
        while (0.0f <= fMoveTime)
        {
            ChangeCharacter.RunFoward(true, false);
            yield return null;

            fMoveTime = fMoveTime - Time.smoothDeltaTime;
        }

        // Collision and walls come back on only after the exit, and then the fighter is
        // deactivated.
        Singleton<GameManager>.Instance.SetIgnoreChacterCollision(false);
        thisBattleMap.WallOnOff(true);

        Singleton<MyCharacter>.Instance.SetUnActivePlayer(ChangeCharacter);
    }

    IEnumerator Coroutine_PlayerChangeSetMonster()
    {
        BattleObject Enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;

        //일단 몬스터도 상태만 초기화 해줌. 몬스터가 뒤로나갈 시간을 줘야함
        Enemy.SetTargetObject(null);
        Enemy.SetAIState(e_AIState.None);

        Enemy.thisAniCtrl.StopAllCoroutines();
        Enemy.thisSkillCtrl.StopAllCoroutines();

        Enemy.thisAniCtrl.PlayAniClip(e_AniState.Idle, 1.0f);
        Enemy.thisStackInfo.SetMaxStun();
        Enemy.transform.localRotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);

        //적에게 카메라 잠시 돌려줌
        Singleton<CameraManager>.Instance.SetCharacterChangeCamera(Singleton<ObjectManager>.Instance.CurrentEnemy);

        //몬스터 잠시 뒤로 나감
        float fMoveTime = 1.0f;
        while (0.0f <= fMoveTime)
        {
            // The backing walk stops at once if the monster dies, and the idle clip below is
            // played only for a living monster.
            if (true == Enemy.IsDead)
            {
                break;
            }

            Enemy.WalkFoward(false, true);
            yield return null;

            fMoveTime = fMoveTime - Time.smoothDeltaTime;
        }

        if (false == Enemy.IsDead)
        {
            Enemy.thisAniCtrl.PlayAniClip(e_AniState.Idle);
        }
    }

    public void CombatEvent()
    {
        // The chance per call is the summed slot use rate out of 1000, because the integer
        // Random.Range gives 0 to 999. Rates adding up to 50 give a 5 percent chance.
        float fPerRate = 0;

        //Slot 0 ~ 4
        for (e_ComboBoxSlotType i = e_ComboBoxSlotType.Slot0; i < e_ComboBoxSlotType.Max; ++i)
        {
            ComboSlotInfo ComboInfo = Singleton<MyAccount>.Instance.GetComboSlotInfo(i);
            if (null != ComboInfo)
            {
                fPerRate += ComboInfo.UseRate;
            }
        }

        if (null != Singleton<ObjectManager>.Instance.CurrentEnemy)
        {
            // No tap event starts on a dead enemy or one that already has a click event.
            if (false == Singleton<ObjectManager>.Instance.CurrentEnemy.IsDead && false == Singleton<ObjectManager>.Instance.CurrentEnemy.IsClickEvent)
            {
                int iRand = UnityEngine.Random.Range(0, 1000);
                if (iRand < fPerRate)
                {
                    StartCoroutine(Coroutine_MonClickEvent());
                }
            }
        }
    }

    IEnumerator Coroutine_MonClickEvent()
    {
        BattleObject Monster = Singleton<ObjectManager>.Instance.CurrentEnemy;

        if (null != Monster && false == Monster.IsDead)
        {
            //이펙트 실행
            Singleton<EffectManager>.Instance.PlayTabEffect(Monster);

            //5초간
            float fEventTime = 5.0f;
            bool IsClick = false;
            // Waits up to five seconds for a tap on a player or monster object. The first hit
            // deals the bonus damage and ends the wait, and the tap effect is removed either way.
            while (0.0f < fEventTime && false == IsClick)
            {
                fEventTime = fEventTime - Time.smoothDeltaTime;

                // The input controller is checked every frame, and a null transform means nothing
                // was tapped.
                Transform ReturnEventType = m_InputController.Peeking(true);
                if (null != ReturnEventType)
                {
                    if (null != ReturnEventType.GetComponent<OtherPlayerObject>() || null != ReturnEventType.GetComponent<MonsterObject>())
                    {
                        Singleton<EffectManager>.Instance.TabClickEffect(Monster);
                        SetEneyDamage();
                        IsClick = true;
                    }
                }

                yield return null;
            }

            Singleton<EffectManager>.Instance.DestoryTabEffect();
        }
    }

    public void SetEneyDamage()
    {
        BattleObject Attacker = Singleton<ObjectManager>.Instance.CurrentPlayer;
        BattleObject Enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;

        if (null != Attacker && false == Attacker.IsDead && null != Enemy && false == Enemy.IsDead)
        {
            int nRenderTypeOne = 0, nRenderTypeTwo = 0, iCeriIndex;

            //플레이어 데미지를 구하고 그 데미지 * 랜덤 10~20프로의 데미지를 추가로 줌
            float fDamageOne = Attacker.thisAttackInfo.GetDamage(true, 20, out nRenderTypeOne);
            float fDamageTwo = Attacker.thisAttackInfo.GetDamage(false, 20, out nRenderTypeTwo);

            // Two damage rolls are averaged and 10 to 20 percent of the average is dealt. Rolls of
            // 1000 and 1400 average 1200 and give 120 to 240.
            float fDamage = (fDamageOne + fDamageTwo) * 0.5f;
            float fRandomDamage = fDamage * UnityEngine.Random.Range(0.1f, 0.2f);

            // The cast to long drops the fraction, so 121.7 becomes 121.
            long iPotionDamage = (long)fRandomDamage;

            //이펙트 렌더 타입은 둘중 하나라도 크리티컬 타입이면 적용함            
            Debug.LogFormat("### TouchEvent Damage : {0} ###", iPotionDamage.ToString());

            // The bonus damage is dealt only while the enemy has more HP than it, so a tap never
            // finishes the enemy.
            if (Enemy.thisStackInfo.Hp > iPotionDamage)
            {
                // A render type of 2 on either roll wins over 1, and the plain effect is used only
                // when neither roll reports one.
                if (2 == nRenderTypeOne || 2 == nRenderTypeTwo)
                {
                    iCeriIndex = 2;
                }

                else if (1 == nRenderTypeOne || 1 == nRenderTypeTwo)
                {
                    iCeriIndex = 1;
                }

                else
                {
                    iCeriIndex = 0;
                }

                Enemy.Damage(iPotionDamage, iCeriIndex, false);
            }
        }
    }

    /** 광역 보스 플레이를 정리한다.
    * @param IsPlay 광역 보스 플레이 여부.
    * @param SceneType 씬 형태
    * @param BossNameIndex 보스 이름. 테이블Id
    */
    public void SetSceneBossPlay(bool IsPlay, e_SceneType SceneType, int BossNameIndex=0)
    {
        // Only normal battles get the boss presentation, and other scene types return without a
        // change.
        if (e_SceneType.Battle != SceneType)
            return;

        if ( m_IsSceneBossPlay == IsPlay )
        {
            return;
        }
        m_IsSceneBossPlay = IsPlay;

        // The camera contrast and the UI boss banner follow the new state, and the banner takes
        // its name from the string table entry for BossNameIndex.
        Singleton<CameraManager>.Instance.SetContrastStretch(IsPlay);
        
        string BossName = Singleton<TableManager>.Instance.GetStringInfo(BossNameIndex);
                        
        UI.Battle.SetBossPlay(IsPlay, BossName);        
    }
}
