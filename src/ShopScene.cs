/*
 * Runs the shop's character preview. Awake finds the preview camera and its PreviewChar anchor,
 * allocates a buffer of five actions with three moves each, and loads two fixed character prefabs.
 * Start instantiates both previews under the anchor, leaves only the current slot active and hides
 * the camera; SetPlayer swaps the active preview and shows the camera again. PlayCombo either
 * fills the buffer from the combo, action and move tables and plays each move clip on the current
 * slot's controller, or plays one pose clip. ResetAnimation, or the end of either coroutine,
 * returns to Idle and clears the buffer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//-----------------------------------------------------------------
public class ShopScene : Singleton<ShopScene>
//-----------------------------------------------------------------
{    
    /// <summary>
    /// Handle of the running playback coroutine. While it is non-null, PlayCombo does nothing. Each
    /// coroutine sets it back to null before its final wait, and ResetAnimation does so when it
    /// stops one.
    /// </summary>
    private Coroutine m_Coroutine_Play = null;
    
    // 캐릭터 슬롯 번호
    private int Slot = 0;    

    /// <summary>
    /// The preview camera. ShowCharacter toggles this camera's GameObject, not the characters, so
    /// the previews are seen only while it is active.
    /// </summary>
    private Camera m_Camera;
    /// <summary>
    /// Anchor under the camera; UpdateCharacter parents each preview instance to it.
    /// </summary>
    private GameObject m_parentObj;

    /// <summary>
    /// These two arrays are indexed by slot 0 or 1 and hold the loaded prefab and its character
    /// table row. LoadCharacter fills them once.
    /// </summary>
    private GameObject[] m_prefabCharacter = new GameObject[2];
    private DBDefine.CharacterInfo[] m_CharInfo = new DBDefine.CharacterInfo[2];

    // 가상 캐릭터, 어니메이션
    private GameObject[] m_PreviewCharacter = new GameObject[2];    
    /// <summary>
    /// UpdateCharacter adds a controller to each preview. Combo clips, pose clips and Idle always
    /// go through the entry at the current Slot.
    /// </summary>
    private AnimationController[] m_AniCtrl = new AnimationController[2];

    // 미리보기를 위한 액션
    public PreviewActionInfo[] Action = new PreviewActionInfo[5];
    
	/// <summary>
	/// Order matters: Slot, the action buffer and the prefabs must all be ready before Start calls
	/// UpdateCharacter, which instantiates from m_prefabCharacter.
	/// </summary>
	void Awake()
	{
        
        m_Camera = Helper.GetFindChildComponent< Camera >(transform, "ComboPlayCam");
        m_parentObj = m_Camera.transform.FindChild("PreviewChar").gameObject;

        // Slot starts as the player's current character slot, so that preview is the one Start
        // leaves active.
        Slot = Singleton<MyCharacter>.Instance.CurrentCharacterSlot;

		InitComboInfo();

		LoadCharacter();			

		// 싱글턴으로 뒀을 경우 씬 전환 될 때 릴리즈 되면서 타임스케일이 1이 됨
		Singleton<GameManager>.Instance.ResetTimeScale();

	}
	
    /// <summary>
    /// Both previews are built up front so SetPlayer only has to toggle them. All but the current
    /// slot are deactivated, then the camera is hidden until SetPlayer shows it.
    /// </summary>
    void Start()
    {
        for(int ixChar = 0; ixChar < 2; ixChar++)
        {
            UpdateCharacter(ixChar);
            if (  Slot != ixChar)
            {
                m_PreviewCharacter[ ixChar ].gameObject.SetActive(false);
            }
        }

        ShowCharacter(false);
    }

    //-----------------------------------------------------------------
    private void ResetAction()
    //-----------------------------------------------------------------
    {
        // Clears only ActionTableIndex, MoveIndex and Clip; ClipLength, EndCount and AniSpeed keep
        // their old values. Playback stops at a zero action index and skips moves with a null
        // Clip, so those values go unused until SetCombo writes them again.
        for (int ixAct = 0;ixAct < 5;ixAct++)
        {
            // 배열 정보만 초기화
            Action[ixAct].ActionTableIndex = 0;
            for (int ixType = 0; ixType < 3; ixType++)
            {
                Action[ixAct].MoveUnit[ixType].MoveIndex = 0;
                Action[ixAct].MoveUnit[ixType].Clip = null;
            }
        }                     
    }       


    /// <summary>
    /// 캐릭터를 로딩한다.
    /// </summary>
    public void LoadCharacter()
    {
        for (int ixChar = 0; ixChar < 2; ++ixChar)
        {
            // Only slots with no prefab yet are loaded, so repeated calls keep the existing
            // prefabs.
            if (null == m_prefabCharacter[ixChar])
            {
                // Slot 0 and slot 1 each use a fixed character table index.
                if (0 == ixChar)
                {
                    m_CharInfo[ixChar] = Singleton<TableManager>.Instance.GetCharacterInfo(110010100);
                }
                else
                {
                    m_CharInfo[ixChar] = Singleton<TableManager>.Instance.GetCharacterInfo(110020100);
                }
                
                m_prefabCharacter[ixChar] = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_Character, m_CharInfo[ixChar].strPrefabName);
            }
        }
    }

    /// <summary>
    /// 무기 맵핑
    /// </summary>
    private void LoadWeapon(GameObject Obj, int WeaponIndex)
    {
        // An unknown weapon index returns here and leaves the character unarmed.
        DBDefine.CommonItemInfo itemInfo = Singleton<TableManager>.Instance.GetItemInfo(WeaponIndex);
        if (itemInfo == null) return;

        ObjectDefine.ObjectSocketInfo socketInfo = new ObjectDefine.ObjectSocketInfo();
        // Socket info is built from the character's hierarchy so the weapon sockets can be looked
        // up by type.
        socketInfo.Init(Obj);

        // The left and right hands are handled the same way. A side whose prefab name is empty, or
        // whose prefab does not load, gets no weapon.
        if (itemInfo.s_PrefabL != string.Empty)
        {
            Transform socket = socketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_L);
            GameObject prefab = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_Weapon, itemInfo.s_PrefabL);
            if (prefab != null)
            {
                // The weapon becomes a child of the socket with a zeroed local transform, so it
                // sits exactly on the socket. It is named after its prefab.
                GameObject prefabObj = Instantiate<GameObject>(prefab, socket);
                prefabObj.name = itemInfo.s_PrefabL;
                Helper.SetShaderReset(prefabObj);
                prefabObj.transform.localPosition = Vector3.zero;
                prefabObj.transform.localRotation = Quaternion.identity;
                prefabObj.transform.localScale = Vector3.one;
				Helper.SetOffShadowSetting(prefabObj, true, false);
            }
        }

        if (itemInfo.s_PrefabR != string.Empty)
        {
            Transform socket = socketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_R);
            GameObject prefab = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_Weapon, itemInfo.s_PrefabR);
            if (prefab != null)
            {
                GameObject prefabObj = Instantiate<GameObject>(prefab, socket);
                prefabObj.name = itemInfo.s_PrefabR;            
                Helper.SetShaderReset(prefabObj);
                prefabObj.transform.localPosition = Vector3.zero;
                prefabObj.transform.localRotation = Quaternion.identity;
                prefabObj.transform.localScale = Vector3.one;
				Helper.SetOffShadowSetting(prefabObj, true, false);
            }
         }
    }


    //-----------------------------------------------------------------
    private void UpdateCharacter(int ixChar = 0)
    //-----------------------------------------------------------------
    {        
        // 이전 캐릭터 삭제
        if (null != m_PreviewCharacter[ixChar])
        {
            // The slot's earlier preview is destroyed first, so each slot holds one instance.
            Destroy(m_PreviewCharacter[ixChar]);
            m_PreviewCharacter[ixChar] = null;            
        }
        
        m_PreviewCharacter[ixChar] = (GameObject)Instantiate(m_prefabCharacter[ixChar]);
        if (m_PreviewCharacter[ixChar] != null)
        {
            // 쉐이더 조정 처리
            Helper.SetShaderReset(m_PreviewCharacter[ixChar]);
            
            if (m_parentObj != null)
            {
                // The preview is parented to the camera's anchor and placed at its origin with no
                // rotation.
                m_PreviewCharacter[ixChar].transform.parent = m_parentObj.transform;
            }
            
            m_PreviewCharacter[ixChar].transform.localRotation = Quaternion.identity;
            m_PreviewCharacter[ixChar].transform.localPosition = Vector3.zero;
         
            // rigidbody color gravity가 안되는 이슈
            // 씬 이동하면서 초기화 해주는거 같음
            Rigidbody rgbd = m_PreviewCharacter[ixChar].GetComponent<Rigidbody>();
            // A Rigidbody is added if the prefab lacks one. It is set non-kinematic with gravity
            // off and with Z position and all rotation frozen, so the preview neither falls nor
            // turns.
            if( null == rgbd)
            {
                rgbd = m_PreviewCharacter[ixChar].AddComponent<Rigidbody>();
            }
            if (rgbd != null)
            {
                rgbd.isKinematic = false;
                rgbd.interpolation = RigidbodyInterpolation.None;
                rgbd.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                rgbd.useGravity = false;
            }
            
   

            // Each fresh instance gets its own new AnimationController, stored per slot.
            m_AniCtrl[ixChar] = m_PreviewCharacter[ixChar].AddComponent<AnimationController>();
            if (m_AniCtrl[ixChar] != null)
            {
                m_AniCtrl[ixChar].Init(true);
            }            


            
            // 무기 장착처리
            LoadWeapon(m_PreviewCharacter[ixChar], m_CharInfo[ixChar].iDefaultWeapon);
            
        }
    }
    


    //-----------------------------------------------------------------
    private void InitComboInfo()
    //-----------------------------------------------------------------
    {
        // Allocates the five actions and the three move units of each. SetCombo, ResetAction and
        // playback index into these without null checks, so this must run first.
        for(int ixAct = 0; ixAct < 5; ixAct ++)
        {
            Action[ixAct] = new PreviewActionInfo();

            for (int ixType = 0; ixType < 3; ixType++)
            {
                Action[ixAct].MoveUnit[ixType] = new PreviewMoveActionInfo();
            }
        }
    }

    //-----------------------------------------------------------------
    private void SetCombo(int ixCombo)
    //-----------------------------------------------------------------
    {

        // A missing combo shows a dialog and leaves the buffer unchanged. PlayCombo still starts
        // Coroutine_Action afterwards, which then plays whatever the buffer holds.
        DBDefine.ComboBoxInfo combo = Singleton<TableManager>.Instance.GetComboBoxInfo(ixCombo);
        if (combo == null)
        {
            UI.Panel_Dialog.SetInfo(string.Empty, "콤보 테이블에 인덱스 정보가 없습니다.", true);
            return;
        }
        
        // 액션 정보에 무브 설정해주기
        for (int ixAct = 0; ixAct < 5; ixAct++)
        {
            // Reading stops at the first zero action index, and entries after it are not written.
            if (combo.ActionIndex[ixAct] == 0) break;

            Action[ixAct].ActionTableIndex = combo.ActionIndex[ixAct];
            DBDefine.ActionInfo actionInfo = Singleton<TableManager>.Instance.GetActionInfo(Action[ixAct].ActionTableIndex);
            if (actionInfo == null)
            {
                // A missing action row, or a missing move row below, shows a dialog and stops the
                // fill; entries already filled stay.
                UI.Panel_Dialog.SetInfo(string.Empty, Helper.GetAppendString("{0}정보가 액션테이블에 없습니다", Action[ixAct].ActionTableIndex.ToString()), true);
                return;
            }

            for (int ixMove = 0; ixMove < 3; ixMove++)
            {
                int MoveIndex = actionInfo.ActionUnit[ixMove].iMoveIndex;
                // A zero move index ends this action's moves.
                if (MoveIndex == 0) break;

                DBDefine.MovingInfo moveInfo = Singleton<TableManager>.Instance.GetMoveInfo(MoveIndex);
                if (moveInfo == null)
                {
                    UI.Panel_Dialog.SetInfo(string.Empty, Helper.GetAppendString("{0}정보가 Move테이블에 없습니다", MoveIndex.ToString()), true);
                    return;
                }

                Action[ixAct].MoveUnit[ixMove].MoveIndex = MoveIndex;
                // The clip is fetched by name from the current Slot's controller, so the combo is
                // built for whichever character SetPlayer last chose.
                Action[ixAct].MoveUnit[ixMove].Clip = m_AniCtrl[Slot].GetAnimationClip(moveInfo.AniClipName);
                Action[ixAct].MoveUnit[ixMove].ClipLength = Action[ixAct].MoveUnit[ixMove].Clip.length;
                // The end time is stored as a count at 30 per second, truncated. For example, 0.5
                // gives 15, and 0.51 also gives 15 (15.3 cut). Coroutine_Action divides by 30 to
                // get 0.5 seconds back.
                Action[ixAct].MoveUnit[ixMove].EndCount = (int)(actionInfo.ActionUnit[ixMove].fAniEndFrameTime * 30f);
                Action[ixAct].MoveUnit[ixMove].AniSpeed = actionInfo.ActionUnit[ixMove].fAnimSpeed;
            }          
        }               
    }

    //-----------------------------------------------------------------
    void OnDisable()
    //-----------------------------------------------------------------
    {
    }

    /// <summary>
    /// 플레이어 슬롯 셋팅
    /// </summary>
    /// 
    public void SetPlayer(int ixChar)
    {
        // Switching hides the old slot's preview and shows the new one. Passing the current slot
        // only shows the camera.
        if (Slot != ixChar)
        {
            m_PreviewCharacter[Slot].SetActive(false);
            m_PreviewCharacter[ixChar].SetActive(true);

            Slot = ixChar;
        }

        ShowCharacter(true);
    }

    //-----------------------------------------------------------------
    public void PlayCombo(int ixCombo, int PlayType)
    //-----------------------------------------------------------------
    {
        // Ignored while a playback runs; ResetAnimation interrupts it.
        if (m_Coroutine_Play != null)
        {
            return;
        }

        switch (PlayType)
        {
            // Type 0 treats ixCombo as a combo table index and plays its actions. Type 1 treats it
            // as an animation table index and plays one named pose clip, or nothing if the row is
            // missing. Any other type does nothing.
            case 0:
                {
                    SetCombo(ixCombo);
                    m_Coroutine_Play = StartCoroutine(Coroutine_Action());
                }
                break;
            case 1:
                {
                    DBDefine.Animinfo sAnimInfo = Singleton<TableManager>.Instance.GetAnimInfo(ixCombo);
                    if (sAnimInfo != null)
                    {
                        m_Coroutine_Play = StartCoroutine(Coroutine_Pose(sAnimInfo.sAnimname));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 액션을 리셋시켜준다.
    /// </summary>
    /// 
    public void ResetAnimation()
    {
        if (m_Coroutine_Play != null)
        {
            StopCoroutine(m_Coroutine_Play);
            m_Coroutine_Play = null;
        }

        // The current slot returns to Idle and the buffer is cleared, so the next PlayCombo fills
        // it from scratch.
        m_AniCtrl[Slot].PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f, 0.0f);
        ResetAction();
    }

    /// <summary>
    /// 상점 장애물 없이 무기착용 포즈
    /// </summary>
    /// 
    IEnumerator Coroutine_Pose(string ClipName)
    {
        // The same 0.4 second delay that Coroutine_Action uses before the first clip.
        yield return new WaitForSeconds(0.4f);

        // PlaySimpleAniClip returns the clip length, which is used for the wait below.
        float ClipLength = m_AniCtrl[Slot].PlaySimpleAniClip(ClipName);

        yield return new WaitForSeconds(ClipLength);

        // One extra frame passes after the clip's length before Idle is set.
        yield return null;

        m_AniCtrl[Slot].PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f, 0.0f);
        // The handle is cleared before the trailing 0.8 second wait, so PlayCombo can start a new
        // playback during that wait.
        m_Coroutine_Play = null;
        ResetAction();

        yield return new WaitForSeconds(0.8f);
        Debug.Log("종료 Coroutine_Pose");
    }


    /// <summary>
    /// 상점 캐릭터 액션
    /// </summary>
    /// 
    IEnumerator Coroutine_Action()
    {
        yield return new WaitForSeconds(0.4f);

        for (int ixAct = 0; ixAct < 5; ixAct++)
        {
            PreviewActionInfo actionInfo = Action[ixAct];
            // A zero action index marks the end of the combo.
            if (actionInfo.ActionTableIndex == 0)
            {
                //콤보 종료
                break;
            }

            //구간별 재생
            for (int ixMove = 0; ixMove < 3; ixMove++)
            {
                PreviewMoveActionInfo moveInfo = actionInfo.MoveUnit[ixMove];
                // Move units with no clip are skipped: those cleared by ResetAction and those past
                // a zero move index.
                if (moveInfo.Clip != null)
                {
                    // A non-positive speed is replaced by 1 in the stored entry, so the wait below
                    // divides by a positive value.
                    if (moveInfo.AniSpeed <= 0)
                    {
                        moveInfo.AniSpeed = 1;
                    }

                    // 클립을 재생하고 클립의 길이만큼 대기한다.
                    m_AniCtrl[Slot].PlayAniClip(moveInfo.Clip, moveInfo.AniSpeed);
                    float ClipLength = moveInfo.ClipLength;
                    // Worked wait: with a clip length of 1.2, EndCount 15 gives EndLength 0.5,
                    // which is kept; at AniSpeed 2 the wait is 0.25 seconds. EndCount 45 gives
                    // 1.5, which is capped to 1.2, so the wait is 0.6 seconds. EndCount 0 uses the
                    // full clip.
                    if (moveInfo.EndCount > 0)
                    {
                        float EndLength = (float)moveInfo.EndCount / 30f;

                        if (EndLength > ClipLength)
                        {
                            EndLength = ClipLength;
                        }

                        ClipLength = EndLength;
                    }

                    yield return new WaitForSeconds(ClipLength / moveInfo.AniSpeed);

                    // After each move the character returns to Idle for one frame before the next
                    // move.
                    m_AniCtrl[Slot].PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f, 0.0f);
                    yield return null;
                }
            } 
        }

        // 콤보가 종료되면 Idle로 Setting
        m_AniCtrl[Slot].PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f, 0.0f);
        // Cleared before the 0.8 second wait, as in Coroutine_Pose.
        m_Coroutine_Play = null;
	
		ResetAction();

        Debug.Log("종료 Coroutine_Action");
        yield return new WaitForSeconds(0.8f);
    }

    /// <summary>
    /// 프리뷰 캐릭터를 화면에 표시한다.
    /// </summary>
    /// 
    public void ShowCharacter(bool bShow = true)
    {
        m_Camera.gameObject.SetActive(bShow);
    }

}
