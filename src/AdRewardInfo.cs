/*
 * Holds rewarded-ad state for the whole game: the daily remaining ad count, reward ticket and
 * diamond counts, the buffs earned from ads, and a countdown per shop ad slot. Init fills the
 * icon-name list from the ad reward table, and Release clears it and resets the reward info.
 * SetAdsRemainCoolTime stores a slot's remaining seconds and starts one coroutine for that slot.
 * The coroutine subtracts real elapsed time each frame, updates the shop UI, and clears its own
 * handle when it reaches zero. GetRemainTime reads the value as it decreases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DBDefine;

public class AdRewardInfo : Singleton<AdRewardInfo>
{
    /// <summary>
    /// Result icon slots of Panel_Ads (Sprite_Icon0 to 3); the first two show reward buff icons.
    /// </summary>
    public enum eReward
    {
        Cash = 0,
        RuneTicket,
        CashShopTicket,
        Dia,
        Max,
    }

    /// <summary>
    /// The two shop ad slots, the Num of the cooldown methods.
    /// </summary>
    public enum e_Type
    {
        Gold = 1,
        Powder = 2,
    }

    public static float CoolTime = 0.0f;

    /// <summary>
    /// Remaining seconds per slot Num, counted down in place by Coroutine_AdsCoolTimeMin.
    /// </summary>
    public Dictionary<int, float> m_dicRemainCoolTime = new Dictionary<int, float>();
    /// <summary>
    /// Time.realtimeSinceStartup at the moment each slot's countdown was last set.
    /// </summary>
    public Dictionary<int, float> m_dicStartCoolTime = new Dictionary<int, float>();
    
    /// <summary>
    /// Distinct buff icon names in table order, so two rewards that share an icon take one
    /// position.
    /// </summary>
    List<string> m_listTypeIconName = new List<string>();
    /// <summary>
    /// Buff indices received from ads, in order of first AddRewardBuff, without duplicates.
    /// </summary>
    List<int> m_listRewardBuff = new List<int>();
    Coroutine m_coroutineShop1;
    Coroutine m_coroutineShop2;

    public int TodayRemainAdCount { get; private set; }
    public void SetRemainAdCount(int Count) { TodayRemainAdCount = Count; }

    public int RewardTicketCount { get; private set; }
    public void SetRewardTicketCount(int Count) { RewardTicketCount = Count; }

    public int RewardDiamond { get; private set; }
    public void SetRewardDiamond(int Count) { RewardDiamond = Count; }

    public float GetRemainTime(int Num)
    {
        float fTime = 0.0f;
        // TryGetValue leaves fTime at 0 for a Num never set, so an unset slot reads as ready.
        m_dicRemainCoolTime.TryGetValue(Num, out fTime);
        return fTime;
    }

    public float GetRemainTime(e_Type Type) { return GetRemainTime((int)Type); }

    public override void Release()
    {
        base.Release();
        
        // Until Init runs again, GetRewardTypeIconName returns null for every Num.
        m_listTypeIconName.Clear();

        InitRewardInfo();
    }

    public override void Init()
    {
        base.Init();

        this.thisGameObject.name = "AdRewardInfo";
        DontDestroyOnLoad(this.thisGameObject);

        SortedDictionary<int, int> AllReward = Singleton<TableManager>.Instance.GetAdRewardAllInfo();

        // SortedDictionary values come in ascending key order, so icon positions follow table key
        // order.
        foreach(var item in AllReward.Values)
        {
            BuffInfo Info = Singleton<TableManager>.Instance.GetBuffInfo(item);
            if(Info != null)
            {
                if (false == m_listTypeIconName.Contains(Info.strIconName))
                {
                    m_listTypeIconName.Add(Info.strIconName);
                }
            }
        }
    }

    public void SetAdsRemainCoolTime(int Num, float fTime)
    {
        // Only Num 1 and 2 own a coroutine handle; any other Num still stores its time but never
        // counts down.
        if(Num == 1)
        {
            // Stopping the running countdown first keeps one coroutine per slot, so a new time
            // replaces the old one instead of being subtracted twice per frame.
            if (m_coroutineShop1 != null)
            {
                StopCoroutine(m_coroutineShop1);
                m_coroutineShop1 = null;
            }
        }
        else if(Num == 2)
        {
            if (m_coroutineShop2 != null)
            {
                StopCoroutine(m_coroutineShop2);
                m_coroutineShop2 = null;
            }
        }
        
        m_dicRemainCoolTime[Num] = fTime;
        m_dicStartCoolTime[Num]= Time.realtimeSinceStartup;
        // A zero or negative time only records the value, with no alert refresh and no countdown.
        if (m_dicRemainCoolTime[Num] > 0.0f)
        {
            if (UI.Menu != null)
                UI.Menu.SetAlertShop(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);

            if(Num == 1)
            {
                m_coroutineShop1 = StartCoroutine(Coroutine_AdsCoolTimeMin(Num));
            }
            else if(Num == 2)
            {
                m_coroutineShop2 = StartCoroutine(Coroutine_AdsCoolTimeMin(Num));
            }
        }
    }

    IEnumerator Coroutine_AdsCoolTimeMin(int Num)
    {
        // Whole minutes, truncated: 150 seconds gives 2.
        int iMinute = (int)(m_dicRemainCoolTime[Num] / 60);
        float StartTime = 0.0f;
        float DiffTime = 0.0f;

        if (UI.ShopUI != null)
        {
            UI.ShopUI.Menu.EnableAdsCoolTime(Num, true);
            UI.ShopUI.Menu.SetAdsCoolTime(Num, iMinute, m_dicRemainCoolTime[Num]);
        }

        StartTime = Time.realtimeSinceStartup;
        // The loop stops once the value is at or below zero, so the stored time can end slightly
        // negative, e.g. 0.01 minus a 0.016 frame leaves -0.006.
        while (m_dicRemainCoolTime[Num] > 0.0f)
        {
            // Real time since the previous frame, unaffected by Time.timeScale; at 60 fps about
            // 0.016 is taken off per frame.
            DiffTime = Time.realtimeSinceStartup - StartTime;
            m_dicRemainCoolTime[Num] -= DiffTime;
            StartTime = Time.realtimeSinceStartup;

            iMinute = (int)(m_dicRemainCoolTime[Num] / 60);

            if (UI.ShopUI != null)
            {
                UI.ShopUI.Menu.SetAdsCoolTime(Num, iMinute, m_dicRemainCoolTime[Num]);
            }

            yield return null;
        }

        // Refreshes the shop alert now that the slot is free, then hides the slot's cooldown
        // display.
        if (UI.Menu != null)
            UI.Menu.SetAlertShop(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);

        if (UI.ShopUI != null)
            UI.ShopUI.Menu.EnableAdsCoolTime(Num, false);

        // Clearing the handle lets the next SetAdsRemainCoolTime skip stopping a finished
        // coroutine.
        if (Num == 1)
        {
            m_coroutineShop1 = null;
        }
        else if (Num == 2)
        {
            m_coroutineShop2 = null;
        }

    }

    public void AddRewardBuff(int Index)
    {
        if (m_listRewardBuff.Contains(Index))
            return;

        m_listRewardBuff.Add(Index);
    }

    public void InitRewardInfo()
    {
        // TodayRemainAdCount is left as is; only the per-reward values reset.
        RewardTicketCount = 0;
        RewardDiamond = 0;
        m_listRewardBuff.Clear();
    }

    public string GetRewardTypeIconName(int Num)
    {
        // A Num at or past the count returns null instead of throwing.
        if (m_listTypeIconName.Count <= Num)
            return null;

        return m_listTypeIconName[Num];
    }

    public string GetRecevieRewardIconName(int Num)
    {
        if (m_listRewardBuff.Count <= Num)
            return null;

        // Num is a position among received buffs; it is mapped to a buff index and then to that
        // buff's table icon, or null when the table has no entry.
        int Index = m_listRewardBuff[Num];
        DBDefine.BuffInfo Info = Singleton<TableManager>.Instance.GetBuffInfo(Index);
        if (Info != null)
        {
            return Info.strIconName;
        }
        return null;
    }
}
