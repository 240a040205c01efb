/*
 * Tracks the player's active timed buffs, keyed by buff table index, each set holding up to three
 * BaseBuff effects built from one table row. UpdateActiveBuff creates or replaces a set and
 * applies its effects. The per-frame Update ticks every effect and drops the sets that report they
 * have ended. GetIsBuff lets other code ask whether a kind is active and what its combined value
 * is. CheckBuff replays the stored sets into the battle buff panel, and the clear methods release
 * the effects and empty the panel; the object persists across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyBuffInfo : Singleton<MyBuffInfo>
{
    /// <summary>
    /// One index holds at most one set, so receiving the same buff again replaces it rather than
    /// stacking it.
    /// </summary>
    private Dictionary<int, BuffSetInfo>        m_dicActiveBuff = new Dictionary<int, BuffSetInfo>();

    public MyBuffInfo()
    {
    }

    public override void  Release()
    {
        base.Release();
    }

    public override void  Init()
    {
        base.Init();

        // Kept with DontDestroyOnLoad so the active buffs survive scene changes.
        thisGameObject.name = "MyBuffInfo";
        DontDestroyOnLoad(thisGameObject);
    }

    public void AllBuffClear()
    {
        // The effects are released first, then the panel's whole list is cleared;
        // AllActiveBuffClear already clears the panel's active entries.
        AllActiveBuffClear();

        if (UI.Panel_BattleBuff != null)
        {
            UI.Panel_BattleBuff.AllBuffClear();
        }
    }

    public void AllActiveBuffClear()
    {
        // Each set has three fixed effect slots and empty ones are null, so each slot is checked
        // before Release.
        foreach (var info in m_dicActiveBuff.Values)
        {
            for (int ix = 0; ix < 3; ++ix)
            {
                if (info.Buff[ix] != null)
                {
                    info.Buff[ix].Release();
                }
            }
        }
        m_dicActiveBuff.Clear();

        if (UI.Panel_BattleBuff != null)
        {
            UI.Panel_BattleBuff.AllActiveBuffClear();
        }
    }

    /// <summary>
    /// Turns a buff index and the seconds left into a live set: reads the table row, builds one
    /// effect per non-zero type slot, swaps the set into the dictionary and applies it. A time of 0
    /// or less, or an index missing from the table, leaves everything unchanged.
    /// </summary>
    public void UpdateActiveBuff(int BuffIndex, float RemainTime)
    {
        // 지속시간이 없다면 버프 넘김
        if (RemainTime <= 0)
        {
            return;
        }

        DBDefine.BuffInfo info = Singleton<TableManager>.Instance.GetBuffInfo(BuffIndex);
        if (info == null)
        {
            return;
        }

        BuffSetInfo buff = new BuffSetInfo();

        buff.Index = BuffIndex;
        // fMaxTime is the table's full duration, while each effect gets RemainTime, so a buff
        // received part-way keeps both the total and the time left.
        buff.fMaxTime = info.iTime;
        buff.strIconName = info.strIconName;
        buff.IsTimeLimit = info.bTimeLimit;

        for (int ix = 0; ix < 3; ++ix)
        {
            // A type of 0 marks an unused slot and leaves Buff[ix] null; any non-zero kind without
            // its own class still gets a plain BaseBuff from CreateBuff.
            if (info.eType[ix] > 0)
            {
                buff.Buff[ix] = CreateBuff(info.eType[ix]);
                if (buff.Buff[ix] != null)
                {
                    buff.Buff[ix].Init(info.eType[ix], info.fValue[ix], RemainTime, info.bTimeLimit);
                }
            }
        }

        // An existing set for this index has its effects released before the new set takes its
        // place, and no panel clone is made, so a refreshed buff keeps a single icon.
        if (m_dicActiveBuff.ContainsKey(BuffIndex))
        {
            BuffSetInfo oldBuff = m_dicActiveBuff[BuffIndex];
            for (int ix = 0; ix < 3; ++ix)
            {
                if (oldBuff.Buff[ix] != null)
                {
                    oldBuff.Buff[ix].Release();
                }
            }
            m_dicActiveBuff[BuffIndex] = buff;
        }
        else
        {
            m_dicActiveBuff.Add(BuffIndex, buff);

            if (UI.Panel_BattleBuff != null)
            {
                UI.Panel_BattleBuff.CreateClone(buff, RemainTime);
            }
        }

        // Apply runs only after the set is stored, so the old effects of the same index have
        // already been released when the new ones take hold.
        for (int ix = 0; ix < 3; ++ix)
        {
            if (buff.Buff[ix] != null)
            {
                buff.Buff[ix].Apply();
            }
        }
    }

    private BaseBuff CreateBuff(DBDefine.e_BuffKind Type)
    {
        BaseBuff buff = null;

        switch (Type)
        {
            case DBDefine.e_BuffKind.GameSpeedUp:       buff = new Buff_GameSpeedUp();      break;
            case DBDefine.e_BuffKind.HpRecovery:        buff = new Buff_HpRecovery();       break;
            case DBDefine.e_BuffKind.NoDamage:          buff = new Buff_NoDamage();         break;
            case DBDefine.e_BuffKind.ComboRateUp:       buff = new Buff_ComboRateUp();      break;

            case DBDefine.e_BuffKind.ComboRateDown:     buff = new Buff_ComboRateDown();    break;
            case DBDefine.e_BuffKind.GuardRateDown:     buff = new Buff_GuardRateDown();    break;
            case DBDefine.e_BuffKind.CounterRateDown:   buff = new Buff_CounterRateDown();  break;
            case DBDefine.e_BuffKind.Stun:              buff = new Buff_Stun();             break;
            case DBDefine.e_BuffKind.AttackSpeedUp:     buff = new Buff_AttackSpeedUp();    break;
            case DBDefine.e_BuffKind.AttackValueUp:     buff = new Buff_AttackValueUp();    break;

            default:                                    buff = new BaseBuff();              break;
        }

        return buff;
    }

    /// <summary>
    /// Rebuilds the buff panel from the stored sets, using slot 0's remaining time for each icon.
    /// It also restarts the state tied to certain kinds: the combo-rate flag on the battle UI, and
    /// the heal and shield effects. Does nothing when no set is active or the panel is absent.
    /// </summary>
    public void CheckBuff()
    {
        if (m_dicActiveBuff.Count > 0 && UI.Panel_BattleBuff != null)
        {
            foreach (var info in m_dicActiveBuff.Values)
            {
                UI.Panel_BattleBuff.CreateClone(info, info.Buff[0].RemainTime);

                for (int ix = 0; ix < 3; ++ix)
                {
                    if (info.Buff[ix] != null)
                    {
                        if (info.Buff[ix].Kind == DBDefine.e_BuffKind.ComboRateUp)
                        {
                            if (UI.Battle != null)
                            {
                                UI.Battle.SetIsComboRateBuff(true, info.Buff[ix].BuffValue);
                            }
                        }
                        else if (info.Buff[ix].Kind == DBDefine.e_BuffKind.HpRecovery)
                        {
                            Singleton<EffectManager>.Instance.PlayBuffHealEffect();
                        }
                        else if (info.Buff[ix].Kind == DBDefine.e_BuffKind.NoDamage)
                        {
                            Singleton<EffectManager>.Instance.PlayBuffShieldEffect();
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Each slot's Update result overwrites IsActive, so a set counts as ended when its last
	/// non-null slot returns false.
	/// </summary>
	private void Update()
    {
        if (m_dicActiveBuff.Count == 0)
        {
            return;
        }

        // Ended sets are collected first and removed after the loop, since removing from the
        // dictionary while enumerating its Values would throw.
        List<BuffSetInfo> listBuffInfo = new List<BuffSetInfo>();

        foreach (var info in m_dicActiveBuff.Values)
        {
            bool IsActive = true;
            for (int ix = 0; ix < 3; ++ix)
            {
                if (info.Buff[ix] != null)
                {
                    IsActive = info.Buff[ix].Update();
                }
            }

            if (IsActive == false)
            {
                listBuffInfo.Add(info);
            }
        }

        if (listBuffInfo.Count > 0)
        {
            foreach (var info in listBuffInfo)
            {
                m_dicActiveBuff.Remove(info.Index);
            }
            listBuffInfo.Clear();

            // Checked after removal, so the heal and shield effects are destroyed only when no
            // remaining set still carries that kind.
            if (GetIsBuff(DBDefine.e_BuffKind.HpRecovery) == false)
            {
                Singleton<EffectManager>.Instance.DestoryBuffHealEffect();
            }
            if (GetIsBuff(DBDefine.e_BuffKind.NoDamage) == false)
            {
                Singleton<EffectManager>.Instance.DestoryBuffShieldEffect();
            }
        }
    }

    public bool GetIsBuff(DBDefine.e_BuffKind Kind)
    {
        bool IsActive = false;

        foreach (var info in m_dicActiveBuff.Values)
        {
            for (int ix = 0; ix < 3; ++ix)
            {
                if (info.Buff[ix] != null && info.Buff[ix].Kind == Kind)
                {
                    IsActive = true;
                    break;
                }
            }
        }

        return IsActive;
    }

    /// <summary>
    /// Combines every active effect of one kind. The three rate-down kinds keep the smallest value
    /// (0.3 and 0.5 give 0.3); other kinds add up (10 and 5 give 15). Returns false when the kind
    /// is absent or the result is exactly 0.
    /// </summary>
    public bool GetIsBuff(DBDefine.e_BuffKind Kind, out float Value)
    {
        Value = 0;

        if (GetIsBuff(Kind) == false)
        {
            return false;
        }

        bool IsSet = false;
        foreach (var info in m_dicActiveBuff.Values)
        {
            for (int ix = 0; ix < 3; ++ix)
            {
                if (info.Buff[ix] != null && info.Buff[ix].Kind == Kind)
                {
                    switch (Kind)
                    {
                        case DBDefine.e_BuffKind.ComboRateDown:
                        case DBDefine.e_BuffKind.GuardRateDown:
                        case DBDefine.e_BuffKind.CounterRateDown:
                            {
                                if (IsSet == false)
                                {
                                    Value = info.Buff[ix].BuffValue;
                                    IsSet = true;
                                }
                                else
                                {
                                    Value = Mathf.Min(Value, info.Buff[ix].BuffValue);
                                }
                            }
                            break;

                        default:
                            {
                                Value += info.Buff[ix].BuffValue;
                            }
                            break;
                    }
                }
            }
        }

        return Value != 0;
    }

    public bool IsActiveBuff()
        { return m_dicActiveBuff.Count > 0 ? true : false; }
}
