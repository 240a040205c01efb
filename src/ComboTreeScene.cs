/*
 * Builds a preview in which a character, chosen by the player's character type, performs a combo
 * read from the tables. Awake must run InitComboInfo before anything touches Action, and
 * LoadCharacter before UpdateCharacter, which clones the prefab and attaches the
 * AnimationController that SetCombo uses to look up clips. PlayCombo fills Action through SetCombo
 * and starts Coroutine_Action. That coroutine plays each filled move in order, waits for each,
 * returns to Idle and then clears Action with ResetAction. m_Coroutine_Play is the shared guard
 * that stops a second PlayCombo from starting while one runs.
 */
using System.Collections;
using ObjectDefine;

public class ComboTreeScene : Singleton<ComboTreeScene>
{
    private UnityEngine.GameObject m_prefabCharacter = null;
    private UnityEngine.GameObject m_PreviewCharacter = null;
    private DBDefine.CharacterInfo m_CharInfo = null;
    private AnimationController m_AniCtrl = null;

    /// <summary>
    /// Holds up to five actions of a combo, each with three move slots; the elements are null until
    /// InitComboInfo creates them, and an ActionTableIndex of 0 marks the end of the combo.
    /// </summary>
    public PreviewActionInfo[] Action = new PreviewActionInfo[5];

    /// <summary>
    /// Non-null from PlayCombo until the play loop ends; PlayCombo ignores calls while it is set.
    /// </summary>
    private UnityEngine.Coroutine m_Coroutine_Play = null;

    private int ComboIndex = 0;

    private void Awake()
    {
        // 씬별 배경음, 루프 설정
        string strBgmName = Singleton<TableManager>.Instance.GetSceneBgm("ComboTree");
        if (strBgmName != string.Empty)
        {
            Singleton<SoundManager>.Instance.PlayBgm(strBgmName);
        }

        // Must come first, since ResetAction and SetCombo write into the Action elements it
        // creates.
        InitComboInfo();

        // Fills m_prefabCharacter and m_CharInfo, both of which UpdateCharacter reads right after.
        LoadCharacter();
        UpdateCharacter();

        Singleton<GameManager>.Instance.ResetTimeScale();  
    }

    void Start()
    {
        // 화면 전환시 아이템 정보 체크
        Singleton<MyInventory>.Instance.StartCheckCompleteItem();
    }

    #region Private Func.
    // 액션 정보 초기화
    private void ResetAction()
    {
        // Clears only the index and clip of each slot; Coroutine_Action skips a slot whose Clip is
        // null, so the length, end count and speed left in it are never used.
        for (int i = 0; i < 5; ++i)
        {
            Action[i].ActionTableIndex = 0;

            for (int k = 0; k < 3; ++k)
            {
                Action[i].MoveUnit[k].MoveIndex = 0;
                Action[i].MoveUnit[k].Clip = null;
            }
        }
    }

    public void LoadCharacter()
    {
        // The prefab is looked up only once; later calls keep the first choice even if the current
        // character changes.
        if (m_prefabCharacter == null)
        {
            ObjectDefine.BaseCharacterInfo m_MyCharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
            // 1:남자, 2:여자
            if (m_MyCharInfo.GetChracterType() == 1)
            {
                m_CharInfo = Singleton<TableManager>.Instance.GetCharacterInfo(110010100);
            }
            else
            {
                // Any character type other than 1 falls through to this entry.
                m_CharInfo = Singleton<TableManager>.Instance.GetCharacterInfo(110020100);
            }
            m_prefabCharacter = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_Character, m_CharInfo.strPrefabName);
        }
    }

    // 무기 장착
    private void LoadWeapon(UnityEngine.GameObject Obj, int WeaponIndex)
    {
        // An item missing from the table leaves the character without a weapon.
        DBDefine.CommonItemInfo WeaponInfo = Singleton<TableManager>.Instance.GetItemInfo(WeaponIndex);
        if (WeaponInfo == null)
        {
            return;
        }

        ObjectSocketInfo SocketInfo;
        SocketInfo = new ObjectSocketInfo();
        SocketInfo.Init(Obj);

        // Each hand is handled on its own: an empty prefab name or a failed load skips only that
        // hand.
        if (WeaponInfo.s_PrefabL != string.Empty)
        {
            UnityEngine.Transform socket_L = SocketInfo.GetSocket(e_SocketType.Weapon_L);
            UnityEngine.GameObject Weapon_L = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_Weapon, WeaponInfo.s_PrefabL);
            if (Weapon_L != null)
            {
                // 2021.01.08 Renderer에 Load했던 셰이더 경로를 매칭
                UnityEngine.GameObject Inst_L = UnityEngine.Object.Instantiate(Weapon_L, socket_L);
                Inst_L.name = WeaponInfo.s_PrefabL;
                Helper.SetShaderReset(Inst_L);
                // Zeroing the local transform puts the weapon exactly on the socket, whatever
                // offset the prefab carried.
                Inst_L.transform.localPosition = UnityEngine.Vector3.zero;
                Inst_L.transform.localRotation = UnityEngine.Quaternion.identity;
                Inst_L.transform.localScale = UnityEngine.Vector3.one;
                Helper.SetOffShadowSetting(Inst_L, true, false);
            }
        }
        if (WeaponInfo.s_PrefabR != string.Empty)
        {
            UnityEngine.Transform socket_R = SocketInfo.GetSocket(e_SocketType.Weapon_R);
            UnityEngine.GameObject Weapon_R = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_Weapon, WeaponInfo.s_PrefabR);
            if (Weapon_R != null)
            {
                UnityEngine.GameObject Inst_R = UnityEngine.Object.Instantiate(Weapon_R, socket_R);
                Inst_R.name = WeaponInfo.s_PrefabR;
                Helper.SetShaderReset(Inst_R);
                Inst_R.transform.localPosition = UnityEngine.Vector3.zero;
                Inst_R.transform.localRotation = UnityEngine.Quaternion.identity;
                Inst_R.transform.localScale = UnityEngine.Vector3.one;
                Helper.SetOffShadowSetting(Inst_R, true, false);
            }
        }
    }

    private void UpdateCharacter()
    {
        // 이전 캐릭터가 있으면 초기화
        if (m_PreviewCharacter != null)
        {
            UnityEngine.Object.DestroyObject(m_PreviewCharacter);
            m_PreviewCharacter = null;
        }

        m_PreviewCharacter = UnityEngine.Object.Instantiate(m_prefabCharacter) as UnityEngine.GameObject;
        if (m_PreviewCharacter != null)
        {
            Helper.SetShaderReset(m_PreviewCharacter);

            // 2020.10.24 PreviewChar 하위에 캐릭터 삽입
            UnityEngine.GameObject PreviewChar = UnityEngine.GameObject.Find("PreviewChar");
            if (PreviewChar != null)
            {
                // Without a "PreviewChar" object the character stays at the scene root, and the
                // zeroed local values below place it at the world origin.
                m_PreviewCharacter.transform.parent = PreviewChar.transform;
            }

            m_PreviewCharacter.transform.localRotation = UnityEngine.Quaternion.identity;
            m_PreviewCharacter.transform.localPosition = UnityEngine.Vector3.zero;

            // 미리보기 캐릭터 Rigidbody 추가(움직이는 대로 그림자 위치 변경을 위해)
            UnityEngine.Rigidbody Rig_Char = m_PreviewCharacter.GetComponent<UnityEngine.Rigidbody>();
            if (Rig_Char == null)
            {
                // The Rigidbody is added only when the prefab has none; the settings below apply
                // either way.
                Rig_Char = m_PreviewCharacter.AddComponent<UnityEngine.Rigidbody>();
            }
            if (Rig_Char != null)
            {
                Rig_Char.isKinematic = false;
                Rig_Char.interpolation = UnityEngine.RigidbodyInterpolation.None;
                // Freezing Z and all rotation keeps the character in its plane and facing the same
                // way while animations play.
                Rig_Char.constraints = UnityEngine.RigidbodyConstraints.FreezePositionZ | UnityEngine.RigidbodyConstraints.FreezeRotation;
                // 장판에서 중력이 걸리면 그림자가 이동했음
                Rig_Char.useGravity = false;
            }

            // AnimationController 추가
            m_AniCtrl = m_PreviewCharacter.AddComponent<AnimationController>();
            if (m_AniCtrl != null)
            {
                // 전투중이 아님을 알리기 위해서 true값 Set
                m_AniCtrl.Init(true);
            }

            // The weapon comes from the chosen table entry's default, not from the player's
            // equipment.
            LoadWeapon(m_PreviewCharacter, m_CharInfo.iDefaultWeapon);

            // The character starts hidden; ShowCharacter(true) reveals it.
            m_PreviewCharacter.SetActive(false);
        }
    }
    #endregion

    #region Coroutine
    // 공격 정보 초기화
    private void InitComboInfo()
    {
        // Creates every action and move slot up front, so later code writes fields without null
        // checks.
        for (int i = 0; i < 5; ++i)
        {
            Action[i] = new PreviewActionInfo();

            // MAX 3으로 고정. 처리를 높이기 위해 인덱스 강제함
            for (int j = 0; j < 3; ++j)
            {
                Action[i].MoveUnit[j] = new PreviewMoveActionInfo();
            }
        }
    }

    /// <summary>
    /// Copies combo data into Action without clearing it first; it relies on ResetAction having run
    /// after the last play.
    /// </summary>
    private void SetCombo(int ixCombo)
    {
        DBDefine.ComboBoxInfo ComboInfo = Singleton<TableManager>.Instance.GetComboBoxInfo(ixCombo);
        if (ComboInfo == null)
        {
            // A missing combo leaves Action as it was, and PlayCombo still starts the play loop.
            UI.Panel_Dialog.SetInfo(string.Empty, "콤보 테이블에 인덱스 정보가 없습니다.", true);
            return;
        }

        for (int i = 0; i < 5; ++i)
        {
            // 0이면 없음
            if (ComboInfo.ActionIndex[i] == 0)
            {
                // Stops at the first zero, so actions after a gap are never read.
                break;
            }

            Action[i].ActionTableIndex = ComboInfo.ActionIndex[i];

            DBDefine.ActionInfo ActionInfo = Singleton<TableManager>.Instance.GetActionInfo(Action[i].ActionTableIndex);
            if (ActionInfo == null)
            {
                UI.Panel_Dialog.SetInfo(string.Empty, Helper.GetAppendString("{0}정보가 액션테이블에 없습니다", Action[i].ActionTableIndex.ToString()), true);
                // Returning here keeps whatever was already filled, and the play loop still runs
                // with it.
                return;
            }

            // MAX 3으로 고정. 처리를 높이기 위해 인덱스 강제함
            for (int k = 0; k < 3; ++k)
            {
                // A zero move index ends this action's moves the same way a zero action index ends
                // the combo.
                int MoveIndex = ActionInfo.ActionUnit[k].iMoveIndex;
                if (MoveIndex == 0)
                {
                    break;
                }

                DBDefine.MovingInfo sMoveInfo = Singleton<TableManager>.Instance.GetMoveInfo(MoveIndex);
                if (sMoveInfo == null)
                {
                    UI.Panel_Dialog.SetInfo(string.Empty, Helper.GetAppendString("{0}정보가 Move테이블에 없습니다", MoveIndex.ToString()), true);
                    return;
                }

                Action[i].MoveUnit[k].MoveIndex = MoveIndex;
                // The clip name from the move table is resolved through the preview character's
                // AnimationController, so UpdateCharacter must have run.
                Action[i].MoveUnit[k].Clip = m_AniCtrl.GetAnimationClip(sMoveInfo.AniClipName);
                Action[i].MoveUnit[k].ClipLength = Action[i].MoveUnit[k].Clip.length;
                // 애니메이션 끝 프레임은 1초에 대한 실제 프레임으로 처리함
                Action[i].MoveUnit[k].EndCount = (int)(ActionInfo.ActionUnit[k].fAniEndFrameTime * 30.0f);
                Action[i].MoveUnit[k].AniSpeed = ActionInfo.ActionUnit[k].fAnimSpeed;
            }
        }
    }

    public IEnumerator Coroutine_LoadResource()
    {
        // 리소스가 로딩된 후 1번 프레임을 건너 뜀
        yield return null;
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// A call made during a play is dropped without loading anything.
    /// </summary>
    public void PlayCombo(int ixCombo)
    {
        if (m_Coroutine_Play != null)
        {
            return;
        }

        SetCombo(ixCombo);
        m_Coroutine_Play = StartCoroutine(Coroutine_Action());
    }

    private IEnumerator Coroutine_Action()
    {
        yield return new UnityEngine.WaitForSeconds(0.4f);

        PreviewActionInfo ActionInfo;
        for (int i = 0; i < 5; ++i)
        {
            // 액션 정보가 없으면
            ActionInfo = Action[i];
            if (ActionInfo.ActionTableIndex == 0)
            {
                break;
            }

            for (int k = 0; k < 3; ++k)
            {
                // MAX 3으로 고정. 처리를 높이기 위해 인덱스 강제함
                PreviewMoveActionInfo MoveInfo = ActionInfo.MoveUnit[k];
                if (MoveInfo.Clip != null)
                {
                    // A zero or negative speed is treated as normal speed, which also keeps the
                    // wait division below positive.
                    if (MoveInfo.AniSpeed <= 0.0f)
                    {
                        MoveInfo.AniSpeed = 1.0f;
                    }
                    m_AniCtrl.PlayAniClip(MoveInfo.Clip, MoveInfo.AniSpeed);
                    // 끝 프레임 설정이 있으면 해당 프레임으로, 아니면 클립 길이만큼 대기
                    float fWaitTime = MoveInfo.ClipLength;
                    // Example: fAniEndFrameTime 0.5 gave EndCount 15, so fTime is 0.5 s; with a
                    // 1.2 s clip the wait is 0.5 s, while an end time past the clip length is cut
                    // back to the clip length.
                    if (MoveInfo.EndCount > 0)
                    {
                        float fTime = (float)MoveInfo.EndCount / 30.0f;
                        if (fTime > fWaitTime)
                        {
                            fTime = fWaitTime;
                        }
                        fWaitTime = fTime;
                    }
                    // Dividing by speed scales the wait to playback: 0.5 s at speed 2.0 becomes
                    // 0.25 s.
                    yield return new UnityEngine.WaitForSeconds(fWaitTime / MoveInfo.AniSpeed);

                    // Each move returns to Idle and waits one frame before the next one starts.
                    m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.Idle);
                    yield return null;
                }
            }
        }

        m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.Idle);
        // The guard is cleared before the closing 0.8 s wait, so a new PlayCombo can start during
        // it.
        m_Coroutine_Play = null;

        // 애니메이션 최초 상태로 초기화
        ResetAction();

        yield return new UnityEngine.WaitForSeconds(0.8f);
    }

    /// <summary>
    /// Does nothing before UpdateCharacter has made the preview character.
    /// </summary>
    public void ShowCharacter(bool bShow = true)
    {
        if (m_PreviewCharacter != null)
        {
            m_PreviewCharacter.SetActive(bShow);
        }
    }
    #endregion
}
