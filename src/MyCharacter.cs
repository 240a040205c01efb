/*
 * Holds the player's owned characters in three maps: slot to character UID, UID to character info,
 * and slot to a pre-built, inactive BattleObject. Characters are registered with AddCharIndex;
 * AddInfo then stores the info, builds the battle object through CreatePlayer and opens an
 * inventory for it. During battle, SetActivePlayer and SetUnActivePlayer show and hide the pooled
 * objects, CharacterChange cycles the current slot, and a 60-second real-time cooldown governs
 * changes. Level-ups, extra combo slots and equipment changes are pushed into the stored objects,
 * and the object survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyCharacter : Singleton<MyCharacter>
{
    public ObjectDefine.BaseCharacterInfo   CurrentCharInfo { get; private set; }
    /// <summary>
    /// Read once by GetSendCharInfo, which then resets it to empty.
    /// </summary>
    public string       RequireCharIndex    { get; set; }

    public int          RequireBuffKind     { get; set; }

    public int CurrentCharacterSlot { get; private set; }

    public void SetCurrentCharSlot(int Slot)
    { CurrentCharacterSlot = Slot; }

    /// <summary>
    /// Set by CharacterChange in the hard-core battle scene, where CurrentCharacterSlot is left as
    /// it was.
    /// </summary>
    public int HardCoreChangeSlot { get; private set; }

    /// <summary>
    /// Highest slot CharacterChange may move to before wrapping to 0.
    /// </summary>
    public int LastOpenSlot { get; private set; }

    public void SetLastOpenSlot(int Slot)
    { LastOpenSlot = Slot; }

    // 교체 쿨타임 체크
    public bool IsChangeCoolTime    { get; private set; }
    /// <summary>
    /// Real-time start of the change cooldown, 0 when none is running.
    /// </summary>
    private float m_fStartCoolTime  = 0.0f;

    // 캐릭터 소지정보 
    private Dictionary<int, string>                     m_dicCharIndex = new Dictionary<int, string>();
    private Dictionary<string, ObjectDefine.BaseCharacterInfo>  m_dicCharacterInfo = new Dictionary<string, ObjectDefine.BaseCharacterInfo>();
    /// <summary>
    /// Keyed by the same slot numbers as m_dicCharIndex and filled by CreatePlayer.
    /// </summary>
    private Dictionary<int, BattleObject>               m_dicPlayer = new Dictionary<int, BattleObject>();
	public MyCharacter()
    { }

    public string GetCurrentCharIndex()
    { return GetCharIndex(CurrentCharacterSlot); }

    public void SetCurrentCharInfo()
    { CurrentCharInfo = GetInfo(GetCurrentCharIndex()); }

    public void SetHardCoreChangeCharInfo()
    { CurrentCharInfo = GetInfo(HardCoreChangeSlot); }

    public int Count()
    { return m_dicCharIndex.Count; }

    public override void Release()
    {
        base.Release();
        Clear();
    }

    /// <summary>
    /// Each pooled object is released, then destroyed at once with DestroyImmediate rather than at
    /// frame end, before the maps are emptied.
    /// </summary>
    public void Clear()
    {
        m_dicCharIndex.Clear();
        m_dicCharacterInfo.Clear();
        foreach (var actor in m_dicPlayer.Values)
        {
            actor.Release();

            DestroyImmediate(actor.gameObject);
        }
        m_dicPlayer.Clear();
    }

    public override void Init()
    {
        base.Init();

        thisGameObject.name = "MyCharacter";
        DontDestroyOnLoad(thisGameObject);
    }

    // 캐릭터 인덱스정보================================================================
    public bool AddCharIndex(string UID)
    {
        // The next slot is the current count, so slots are numbered 0, 1, 2 in the order UIDs
        // arrive. Entries leave only through Clear, so the keys stay 0 to Count-1 and Add never
        // meets a duplicate.
        int count = m_dicCharIndex.Count;

        m_dicCharIndex.Add(count, UID);
        return true;
    }

    public string GetCharIndex(int Slot)
    {
        string UID = string.Empty;
        // TryGetValue leaves UID null for an unknown slot, which is why callers test for both null
        // and empty.
        m_dicCharIndex.TryGetValue(Slot, out UID);
        return UID;
    }

    public int GetPlayerSlot(string UID)
    {
        // Returns -1 when the UID is in no slot.
        int Slot = -1;
        foreach (var info in m_dicCharIndex)
        {
            if (info.Value == UID)
            {
                return info.Key;
            }
        }

        return Slot;
    }

    // 기본 정보======================================================================
    public bool FindInfo(string Key)
        { return m_dicCharacterInfo.ContainsKey(Key); }

    /// <summary>
    /// Returns false with no side effects for a UID already stored. CreatePlayer registers the new
    /// object only under slots that already map to this UID, so AddCharIndex must run first;
    /// otherwise the object is built but left out of the slot map.
    /// </summary>
    public bool AddInfo(ObjectDefine.BaseCharacterInfo Info, long CurHp = -1)
    {
        if (FindInfo(Info.CharacterUID) == true)
            { return false; }

        m_dicCharacterInfo.Add(Info.CharacterUID, Info);

        CreatePlayer(Info, CurHp);

        Singleton<MyInventory>.Instance.CreateInventory(Info.CharacterUID);

        return true;
    }

    public ObjectDefine.BaseCharacterInfo GetInfo(string CharacterUID)
    {
        ObjectDefine.BaseCharacterInfo Info = null;
        m_dicCharacterInfo.TryGetValue(CharacterUID, out Info);

        return Info;
    }

    /// <summary>
    /// One-shot read: returns the info for RequireCharIndex and then clears it, so each request is
    /// consumed once.
    /// </summary>
    public ObjectDefine.BaseCharacterInfo GetSendCharInfo()
    {
        ObjectDefine.BaseCharacterInfo Info = null;
        m_dicCharacterInfo.TryGetValue(RequireCharIndex, out Info);

        RequireCharIndex = string.Empty;

        return Info;
    }

    public ObjectDefine.BaseCharacterInfo GetInfo(int SlotNum)
    {
        string UID = GetCharIndex(SlotNum);
        if (UID == null || UID == string.Empty)
        { return null; }

        ObjectDefine.BaseCharacterInfo Info = GetInfo(UID);

        return Info;
    }


    // 레벨 업!
    public void LevelUp()
    {
        // Does nothing unless CurrentCharInfo, the ObjectManager's current player and the battle
        // UI all exist. UpdateRequireLvUpExp runs before SetBattleInfo and SetExp so both read the
        // updated info; HP is then shown full, and the combo menu is flagged when the combo tree
        // reports an unlockable node.
        ObjectDefine.BaseCharacterInfo Info = CurrentCharInfo;
        if (Info == null)
            { return; }

        BattleObject Player = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if (Player == null)
            { return; }

        if (UI.Battle == null)
            { return; }

        Info.UpdateRequireLvUpExp();

        Player.SetBattleInfo(Info);

        Singleton<EffectManager>.Instance.PlayEffect("Eff_Def_Lv_01", Player.transform.position, Vector3.zero, Vector3.one);

        if (UI.Panel_CharInfo != null)
        {
            UI.Panel_CharInfo.SetHP(Player.thisStackInfo.MaxHp, Player.thisStackInfo.MaxHp);
            UI.Panel_CharInfo.SetExp(Info.CurrentLevelExp, Info.RequiredLvUpExp);
            UI.Panel_CharInfo.SetInfo(Player, Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
        }

        if (UI.Menu != null)
        {
            UI.Menu.SetEnableHardCore();

            if (Info.CharComboTree.IsUnlockable(true) == true)
            {
                if (UI.ComboTree != null)
                {
                    UI.ComboTree.ReqUpdate();
                }

                UI.Menu.SetAlertCombo(true);
            }
        }
    }

    // 캐릭터 교체(0 부터 하나씩 증가시키다가 마지막이 되면 0으로 리셋)
    public bool CharacterChange()
    {
        // Example: with slots 0 and 1 open (LastOpenSlot 1) and current slot 1, the next is 2,
        // which exceeds 1 and wraps to 0. An empty next slot also falls back to 0, and the method
        // fails only when slot 0 is empty too or its UID has no info.
        int tempSlotNum = CurrentCharacterSlot + 1;

        if(tempSlotNum > LastOpenSlot)
        {
            tempSlotNum = 0;
        }

        string UID = GetCharIndex(tempSlotNum);

        if(UID == null || UID == string.Empty)
        {
            tempSlotNum = 0;
            UID = GetCharIndex(tempSlotNum);
            if(UID == null || UID == string.Empty)
            {
                return false;
            }
        }

        if (FindInfo(UID) == true)
        {
            // The switch is committed only in the two battle scenes. Normal battle moves
            // CurrentCharacterSlot and notifies the server; hard-core stores HardCoreChangeSlot
            // and lets BattleScene play the other character. In any other scene nothing changes,
            // yet true is returned.
            if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle)
            {
                CurrentCharacterSlot = tempSlotNum;
                Singleton<NetworkManager>.Instance.Send_CharChange();
            }
            else if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle_HardCore)
            {
                HardCoreChangeSlot = tempSlotNum;
                Singleton<BattleScene>.Instance.OtherCharacterPlay();
            }
        }
        else
        {
            Debug.LogError("캐릭터 변경을 할 수 없습니다");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Starting records the real-time clock and shows a 60-second countdown; stopping just clears
    /// the flag and the start time.
    /// </summary>
    public void SetIsChangeCoolTime(bool IsStart)
    {
        IsChangeCoolTime = IsStart;

        if (IsStart)
        {
            m_fStartCoolTime = Time.realtimeSinceStartup;

            if (UI.Panel_CharInfo != null)
            {
                UI.Panel_CharInfo.StartCoolTime(60);
            }
        }
        else
        {
            m_fStartCoolTime = 0.0f;
        }
    }
    /// <summary>
    /// Re-derives the time left from the stored start using realtimeSinceStartup, which
    /// Time.timeScale does not affect. Example: started at 100 s and checked at 130 s gives a delta
    /// of 30, so the panel shows 30 s left; checked at 165 s gives a delta of 65, so the cooldown
    /// ends.
    /// </summary>
    public void CheckIsChangeCoolTime()
    {
        if (IsChangeCoolTime == true)
        {
            float deltaTime = Time.realtimeSinceStartup - m_fStartCoolTime;

            if (deltaTime < 60)
            {
                IsChangeCoolTime = true;

                if (UI.Panel_CharInfo != null)
                {
                    UI.Panel_CharInfo.StartCoolTime(60 - deltaTime);
                }
            }
            else
            {
                IsChangeCoolTime = false;
            }
        }
    }

    /// <summary>
    /// Each call requests info for at most one slot, the first whose UID has no stored info, and
    /// returns. Only when every slot has info does it send the hard-core end message, set the
    /// current character, drop the connecting flag and load the battle scene.
    /// </summary>
    public void RequestCharInfo()
    {
        foreach (var info in m_dicCharIndex)
        {
            ObjectDefine.BaseCharacterInfo charInfo = GetInfo(info.Value);

            if (charInfo == null)
            {
                Singleton<NetworkManager>.Instance.Send_GetCharacterInfo(info.Key);

                return;
            }
        }

        Singleton<NetworkManager>.Instance.Send_HardCoreEnd();

        SetCurrentCharInfo();
		
		Singleton<UIManager>.Instance.SetIsConnect(false);	// 연결 중 UI 플래그 꺼버림
		
        Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Battle);
    }

    /// <summary>
    /// Updates the character's table index and rebuilds its pooled battle object, since the prefab
    /// comes from the table row; the battle scene is reloaded only if the rebuild succeeds.
    /// </summary>
    public void EquipItemCharChange(string CharUID, int TableIndex)
    {
        ObjectDefine.BaseCharacterInfo charInfo = GetInfo(CharUID);
        charInfo.TableIdx = TableIndex;

        foreach (var member in m_dicCharIndex)
        {
            if (member.Value == CharUID)
            {
                DestroyImmediate(m_dicPlayer[member.Key].gameObject);

                // The old entry must go before CreatePlayer, which adds the new object under the
                // same slot key, and Dictionary.Add throws on a duplicate.
                m_dicPlayer.Remove(member.Key);

                if (CreatePlayer(charInfo) == true)
                {
                    Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Battle);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Builds an inactive battle object from the character's table row and prefab. It installs the
    /// slot combos, default and knock actions, speed, scale, stats and HP, and parents the object
    /// under this one. Returns false if the table row or the prefab is missing.
    /// </summary>
    public bool CreatePlayer(ObjectDefine.BaseCharacterInfo CharInfo, long CurHP = -1)
    {
        DBDefine.CharacterInfo BaseCharInfo = Singleton<TableManager>.Instance.GetCharacterInfo(CharInfo.TableIdx);
        if (BaseCharInfo == null)
        { return false; }

        GameObject Prefab = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_Character, BaseCharInfo.strPrefabName);
        if (Prefab == null)
            { Debug.LogError("캐릭터 미리 로드 중 리소스 로드 실패"); return false; }

        GameObject Obj = Instantiate(Prefab, Vector3.zero, Quaternion.identity) as GameObject;

        if (Obj != null)
        {
            Helper.SetShaderReset(Obj);

            Obj.transform.parent = thisTransform;
            Obj.name = Prefab.name;

            BattleObject newObject1 = Obj.AddComponent<PlayerObject>();
            newObject1.Init();
            newObject1.SetDBInfo(BaseCharInfo);

            for (GameDefine.e_ComboBoxSlotType ix = GameDefine.e_ComboBoxSlotType.Slot0; ix < GameDefine.e_ComboBoxSlotType.MaxType; ++ix)
            {
                // A combo index of 0 means the slot is empty.
                if (CharInfo.SlotComboIndex[(int)ix] != 0)
                {
                    newObject1.thisSkillCtrl.AddComboInfo(ix, CharInfo.SlotComboIndex[(int)ix]);
                }
            }

            newObject1.thisSkillCtrl.SetPlayerComboRate(GameDefine.e_SceneType.Battle);

            newObject1.thisSkillCtrl.AddDefaultAction();
            newObject1.thisSkillCtrl.AddKnockCombo();

            newObject1.SetSpeed();
            newObject1.SetScale();
            newObject1.SetBattleInfo(CharInfo);
            newObject1.ChangeMaterial();

            newObject1.SetCurrentHp(CurHP);

            // Kept inactive until SetActivePlayer places it in the scene.
            Obj.SetActive(false);

            // 캐릭터 정보를 가져온 경우 딕셔너리에 넣어 줌
            foreach (var member in m_dicCharIndex)
            {
                if (member.Value == CharInfo.CharacterUID)
                {
                    m_dicPlayer.Add(member.Key, newObject1);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Shows the pooled object for a slot at the given transform and clears any knock state;
    /// returns null if the slot has no object.
    /// </summary>
    public BattleObject SetActivePlayer(int SlotNum, Transform Pos)
    {
        if (m_dicPlayer.ContainsKey(SlotNum) == false)
        { return null; }

        BattleObject Actor = m_dicPlayer[SlotNum];
        Actor.gameObject.SetActive(true);
        Actor.transform.localPosition   = Pos.position;
        Actor.transform.localRotation   = Pos.rotation;
        Actor.SetAbnormal_Knock(false, DBDefine.e_AttackPosType.All);

        return Actor;
    }

    /// <summary>
    /// Returns an object to the pool at its parent's origin, with AI state None, inactive and with
    /// knock state cleared; a null player is ignored.
    /// </summary>
    public void SetUnActivePlayer(BattleObject Player)
    {
        if (Player != null)
        {
            Player.transform.localPosition = Vector3.zero;
            Player.transform.localRotation = Quaternion.identity;
            Player.SetAIState(AIDefine.e_AIState.None);
            Player.gameObject.SetActive(false);
            Player.SetAbnormal_Knock(false, DBDefine.e_AttackPosType.All);
        }
    }

    public void SetUnActiveCurrentPlayer()
    {
        SetUnActivePlayer(GetCurrnetPlayer());
    }

    public BattleObject GetPlayer(int SlotNum)
    {
        BattleObject Actor = null;
        m_dicPlayer.TryGetValue(SlotNum, out Actor);

        return Actor;
    }

    public BattleObject GetCurrnetPlayer()
    { return GetPlayer(CurrentCharacterSlot); }

    /// <summary>
    /// Applies the rate to every pooled character, not only the current one, then calls UpdateEva
    /// on each.
    /// </summary>
    public void UpdateSkillSlotRate(GameDefine.e_ComboBoxSlotType Type, float Prob)
    {
        foreach (var Actor in m_dicPlayer.Values)
        {
            Actor.thisSkillCtrl.UpdateComboRate(Type, Prob);
            Actor.thisStackInfo.UpdateEva();
        }
    }

    public void ApplyExCombo(int CharacterSlot)
    {
        BattleObject Actor = GetPlayer(CharacterSlot);
        if (Actor == null)
        { return; }

        // Walks every extra combo slot and routes a positive index to its effect. Counter and
        // finish replace default actions, and the three knock slots replace knock combos. Win and
        // lose keep only the last digit as the animation number, so 3012 gives 2.
        int iLength = (int)GameDefine.e_ExComboBoxSlotType.MaxType;
        for (int ix = 0; ix < iLength; ++ix)
        {
            int ExIndex = Actor.thisBaseCharInfo.SlotExComboIndex[ix];

            if (ExIndex > 0)
            {
                switch ((GameDefine.e_ExComboBoxSlotType)ix)
                {
                    case GameDefine.e_ExComboBoxSlotType.CounterAction:     Actor.thisSkillCtrl.UpdateDefaultAction      (ObjectDefine.e_DefaultActionType.Counter,      ExIndex);     break;
                    case GameDefine.e_ExComboBoxSlotType.FinishAction:      Actor.thisSkillCtrl.UpdateDefaultAction      (ObjectDefine.e_DefaultActionType.Finish,       ExIndex);     break;
                    case GameDefine.e_ExComboBoxSlotType.AirCombo:          Actor.thisSkillCtrl.UpdateKnockCombo         (ObjectDefine.e_KnockComboType.KnockUp,         ExIndex);     break;
                    case GameDefine.e_ExComboBoxSlotType.KnockBack:         Actor.thisSkillCtrl.UpdateKnockCombo         (ObjectDefine.e_KnockComboType.KnockBack,       ExIndex);     break;
                    case GameDefine.e_ExComboBoxSlotType.KnockDown:         Actor.thisSkillCtrl.UpdateKnockCombo         (ObjectDefine.e_KnockComboType.KnockDown,       ExIndex);     break;
                    case GameDefine.e_ExComboBoxSlotType.Win:               { int WinNum = ExIndex % 10;  Actor.WinAniNum = WinNum; }                                             break;
                    case GameDefine.e_ExComboBoxSlotType.Lose:              { int LoseNum = ExIndex % 10; Actor.LoseAniNum = LoseNum; }                                           break;
                }
            }
        }
    }

    /// <summary>
    /// Reads the slot's index from the character info, so it must run while that slot still holds
    /// the old value; once the value is 0, nothing is reset. Only the knock combos and the win and
    /// lose numbers are reset here.
    /// </summary>
    public void UnequipExCombo(int CharacterSlot, int ixSlot)
    {
        if (ixSlot < 0 || ixSlot >= (int)GameDefine.e_ExComboBoxSlotType.MaxType)
        { return; }

        BattleObject Actor = GetPlayer(CharacterSlot);
        if (Actor == null)
        { return; }

        int ExIndex = Actor.thisBaseCharInfo.SlotExComboIndex[ixSlot];

        if (ExIndex > 0)
        {
            switch ((GameDefine.e_ExComboBoxSlotType)ixSlot)
            {
                case GameDefine.e_ExComboBoxSlotType.AirCombo:          Actor.thisSkillCtrl.UpdateKnockCombo         (ObjectDefine.e_KnockComboType.KnockUp,         0); break;
                case GameDefine.e_ExComboBoxSlotType.KnockBack:         Actor.thisSkillCtrl.UpdateKnockCombo         (ObjectDefine.e_KnockComboType.KnockBack,       0); break;
                case GameDefine.e_ExComboBoxSlotType.KnockDown:         Actor.thisSkillCtrl.UpdateKnockCombo         (ObjectDefine.e_KnockComboType.KnockDown,       0); break;
                case GameDefine.e_ExComboBoxSlotType.Win:               Actor.WinAniNum = 0;                                                                              break;
                case GameDefine.e_ExComboBoxSlotType.Lose:              Actor.LoseAniNum = 0;                                                                             break;
            }
        }
    }
}
