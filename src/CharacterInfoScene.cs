/*
 * Sets up a preview of the two player characters for the character info scene. When it loads, it
 * takes both players from MyCharacter, saves each rigidbody's gravity and constraints, freezes the
 * body, and places the selected player at the CharPos2 marker for the equipment UI.
 * ReleaseCharacter puts the saved physics back and hides the players, so SetBaseInfo must have run
 * for a slot first. Slots are array indexes 0 and 1, taken by casting e_PlayerType to int.
 */
using System.Collections;

using UnityEngine;

public class CharacterInfoScene : Singleton<CharacterInfoScene>
{
    /// <summary>
    /// Physics settings of one slot, kept from before the freeze so ReleaseCharacter can put them
    /// back.
    /// </summary>
    private struct RestoreProps
    {
        public bool useGravity;
        public RigidbodyConstraints constraints;
    }

    // --- member var ---
    GameObject m_CameraObject = null;

    private Transform m_Pos = null;

    /// <summary>
    /// Indexed by the same slot number passed to MyCharacter.GetPlayer; entries become null after
    /// ReleaseCharacter.
    /// </summary>
    BattleObject[] m_CurrentPlayer = new BattleObject[2];
    RestoreProps[] m_RestorePlayerProps = new RestoreProps[2];

    // --- member funtion ---
    void OnDestroy()
    {
        // 종료시 반드시 호출
        Release();
    }

    // @override Singleton<T>.Release()
    public override void Release()
    {
        base.Release();

        // Putting the physics back here means a player leaves this scene with its own gravity and
        // constraints, not frozen.
        ReleaseCharacter();
    }

    // Use this for initialization
    void Awake ()
    {
        // @override Singleton<T>.Init() - have to call
        base.Init();

        // get
        Transform CameraObject = thisTransform.FindChild("Camera1");
        m_CameraObject = CameraObject.gameObject;

        // Marker whose world position and rotation SetPlayer copies onto the shown player.
        m_Pos = thisTransform.FindChild("CharPos2");

        // TimeScale
        Singleton<GameManager>.Instance.ResetTimeScale();
    }

    void Start()
    {
    }

    // get
    public BattleObject GetPlayer(ObjectDefine.e_PlayerType PlayerType)
    {
        return Singleton<MyCharacter>.Instance.GetPlayer((int)PlayerType);
    }

    public IEnumerator Coroutine_LoadResource()
    {
        SetCharacter();
        yield return null;
    }

    public void ReleaseCharacter()
    {
        // remove
        for (int i = 0; i < 2; i++)
        {
            var player = m_CurrentPlayer[i];
            if (player != null && player.thisRigidBody != null)
            {
                player.thisRigidBody.useGravity = m_RestorePlayerProps[i].useGravity;
                player.thisRigidBody.constraints = m_RestorePlayerProps[i].constraints;
                player.gameObject.SetActive(false);
            }
            // Cleared even when no rigidbody was restored, so ShowPlayer and ShowCurrentUIPlayer
            // then skip this slot.
            m_CurrentPlayer[i] = null;
        }
    }

    public void SetCharacter()
    {
        UI.EquipInven.InitItemList();

        ObjectDefine.e_PlayerType currentPlayerType = Singleton<MyCharacter>.Instance.CurrentCharInfo.CurrentPlayerType();

        for (int slotNo = 0; slotNo < 2; slotNo++ )
        {
            m_CurrentPlayer[slotNo] = Singleton<MyCharacter>.Instance.GetPlayer(slotNo);
            // Saves this slot's physics and then freezes it, before SetPlayer shows anyone.
            SetBaseInfo(slotNo);
        }

        SetPlayer((int)currentPlayerType, true);

        UI.EquipInven.CurrentPlayer = currentPlayerType;
    }

    public void UpdateCharacter(ObjectDefine.e_PlayerType ePlayerType)
    {
        // Restores the previous players first; otherwise SetBaseInfo below would save the frozen
        // settings as the originals.
        ReleaseCharacter();

        for (int i = 0; i < 2; i++)
        {
            m_CurrentPlayer[i] = Singleton<MyCharacter>.Instance.GetPlayer(i);
            SetBaseInfo(i);
        }

        SetPlayer((int)ePlayerType, true);
    }

    public void ChangePlayer(ObjectDefine.e_PlayerType OldPlayerType, ObjectDefine.e_PlayerType NewPlayerType)
    {
        var oldBattleObject = m_CurrentPlayer[(int)OldPlayerType];
        // The old player only has its pose reset, its AI stopped and is hidden; its rigidbody
        // stays frozen until ReleaseCharacter.
        oldBattleObject.transform.localPosition = Vector3.zero;
        oldBattleObject.transform.localRotation = Quaternion.identity;
        oldBattleObject.SetAIState(AIDefine.e_AIState.None);
        oldBattleObject.gameObject.SetActive(false);

        int nNewPlayerType = (int)NewPlayerType;
        SetPlayer(nNewPlayerType, true);
    }

    private void SetBaseInfo(int SlotNum)
    {
        BattleObject player = m_CurrentPlayer[SlotNum];
        if (player != null && player.thisRigidBody != null)
        {
            // Must come before the freeze below, or the saved values would already be the frozen
            // ones.
            m_RestorePlayerProps[SlotNum].useGravity = player.thisRigidBody.useGravity;
            m_RestorePlayerProps[SlotNum].constraints = player.thisRigidBody.constraints;

            player.thisRigidBody.useGravity = false;
            player.thisRigidBody.constraints = RigidbodyConstraints.FreezeAll;
        }
    }

    public void SetPlayer(int SlotNum, bool bShow = false)
    {
        var player = m_CurrentPlayer[SlotNum];
        player.gameObject.SetActive(bShow);

        // The marker's world pose is written into the player's local pose.
        player.transform.localPosition = m_Pos.position;
        player.transform.localRotation = m_Pos.rotation;

        UI.EquipInven.SetPreviewCharacter(player.transform);

        if (bShow)
        {
            // Only a shown player starts the PreIdle clip.
            player.thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.PreIdle, 1f, 0f);
        }
    }

    public void ShowPlayer(bool bShow = true)
    {
        for (int i = 0, MaxSlot = 2; i < MaxSlot; i++)
        {
            if (m_CurrentPlayer[i] != null)
            {
                m_CurrentPlayer[i].gameObject.SetActive(bShow);
            }
        }
    }

    public void ShowCurrentUIPlayer(bool bShow = true)
    {
        // The slot comes from the player type that SetCharacter or the UI stored on EquipInven.
        int slotNum = (int)UI.EquipInven.CurrentPlayer;
        if (m_CurrentPlayer[slotNum] != null)
        {
            m_CurrentPlayer[slotNum].gameObject.SetActive(bShow);
            if (bShow)
            {
                m_CurrentPlayer[slotNum].thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.PreIdle, 1f, 0f);
            }
        }
    }
}
