/*
 * Keeps one reference to each popup panel under this object, finds them by child name in Awake and
 * hides every one of them there. Other code opens a panel through the SetActive methods, most of
 * which show the panel and then pass it the data it displays. It asks about visibility through the
 * IsActive properties, which read each panel's activeSelf. CheckActive is the closing path: it
 * hides visible panels or, for the result and timeleap panels, calls their own close handlers.
 * Awake must have run before any property here, since the getters dereference the panel fields
 * without a null check.
 */
using UnityEngine;
using System.Collections.Generic;


public class BattlePopup_UI : MonoBehaviour
{
    /// <summary>
    /// Panels exposed with public getters so other code can call into them directly; each is
    /// assigned once, in Awake, and never reassigned.
    /// </summary>
    public Panel_Timeleap m_Panel_Timeleap { get; private set; }
    public Panel_Pvp m_Panel_Pvp { get; private set; }
    public Panel_Option m_Panel_Option { get; private set; }
    public Panel_PvpRank m_Panel_PvpRank { get; private set; }
    public Panel_Coupon m_Panel_Coupon { get; private set; }
    public Panel_Rebirth m_Panel_Rebirth { get; private set; }
    public Panel_Purchase m_Panel_Purchase { get; private set; }
    public Panel_Achievement m_Panel_Achievement { get; private set; }
    public Panel_ChatInfo m_Panel_Chat { get; private set; }

    /// <summary>
    /// Cached transform used as the search root for every panel lookup in Awake.
    /// </summary>
    private Transform thisTransform = null;
    private Panel_HardCore m_Panel_HardCore = null;
    private Panel_Result m_Panel_Result = null;
    private Panel_Ads m_Panel_Ads = null;
    private Panel_CouponReward m_Panel_CouponReward = null;
    private Panel_PvpSeasonReward m_Panel_PvpSeasonReward = null;
    private Panel_DailyReward m_Panel_DailyReward = null;
    private Panel_DailyRewardResult m_Panel_DailyRewardResult = null;
    private Panel_BasicDailyReward m_Panel_BasicDailyReward = null;
    private Panel_Shield m_Panel_Shield = null;
    private Panel_Notice m_Panel_Notice = null;

    /// <summary>
    /// Each flag reads activeSelf, so it reports the panel's own toggle even when a parent object
    /// is hidden; it throws if the field is still null, as it is before Awake has run.
    /// </summary>
    public bool IsActiveHardCore { get { return m_Panel_HardCore.gameObject.activeSelf; } }
    public bool IsActiveResult { get { return m_Panel_Result.gameObject.activeSelf; } }
    public bool IsActiveTimeleap { get { return m_Panel_Timeleap.gameObject.activeSelf; } }
    public bool IsActivePvp { get { return m_Panel_Pvp.gameObject.activeSelf; } }
    public bool IsActivePvpRank { get { return m_Panel_PvpRank.gameObject.activeSelf; } }
    public bool IsActiveAds { get { return m_Panel_Ads.gameObject.activeSelf; } }
    public bool IsActiveOption { get { return m_Panel_Option.gameObject.activeSelf; } }
    public bool IsActiveCoupon { get { return m_Panel_Coupon.gameObject.activeSelf; } }
    public bool IsActiveCouponReward { get { return m_Panel_CouponReward.gameObject.activeSelf; } }
    public bool IsActivePvpSeasonReward { get { return m_Panel_PvpSeasonReward.gameObject.activeSelf; } }
    public bool IsActiveDailyReward { get { return m_Panel_DailyReward.gameObject.activeSelf; } }
    public bool IsActiveDailyRewardResult { get { return m_Panel_DailyRewardResult.gameObject.activeSelf; } }
    public bool IsActiveBasicDailyReward { get { return m_Panel_BasicDailyReward.gameObject.activeSelf; } }
    public bool IsActiveNotice { get { return m_Panel_Notice.gameObject.activeSelf; } }
    public bool IsActiveRebirth { get { return m_Panel_Rebirth.gameObject.activeSelf; } }
    public bool IsActivePurchase { get { return m_Panel_Purchase.gameObject.activeSelf; } }
    public bool IsActiveShield { get { return m_Panel_Shield.gameObject.activeSelf; } }
    public bool IsActiveAchieve { get { return m_Panel_Achievement.gameObject.activeSelf; } }
    public bool IsActiveChat { get { return m_Panel_Chat.gameObject.activeSelf; } }

    /// <summary>
    /// True when any panel in this OR list is shown; evaluation runs left to right and stops at the
    /// first visible one.
    /// </summary>
    public bool IsActivPopup
    {
        get {
            return (IsActiveHardCore || IsActiveResult || IsActiveTimeleap || IsActivePvp || IsActivePvpRank || IsActiveAds
                || IsActiveOption || IsActiveCoupon || IsActiveCouponReward || IsActivePvpSeasonReward || IsActiveDailyReward
                || IsActiveDailyRewardResult || IsActiveRebirth || IsActivePurchase || IsActiveShield || IsActiveAchieve
                || IsActiveChat || IsActiveNotice);
        }
    }

    /// <summary>
    /// Each panel is hidden right after lookup, so the scene starts with no popup visible however
    /// the panels were left in the editor. The chat panel is found under the child name
    /// Panel_Chatting. Because this runs in Awake, for an object active at load the fields are set
    /// before any Start method in the scene calls into this class.
    /// </summary>
    void Awake()
    {
        thisTransform = this.transform;

        // A lookup that yields null makes the following SetActive call throw, which leaves every
        // later field unset.
        m_Panel_HardCore = Helper.GetFindChildrenComponent<Panel_HardCore>(thisTransform, "Panel_HardCore");
        m_Panel_HardCore.gameObject.SetActive(false);
        m_Panel_Result = Helper.GetFindChildrenComponent<Panel_Result>(thisTransform, "Panel_Result");
        m_Panel_Result.gameObject.SetActive(false);
        m_Panel_Timeleap = Helper.GetFindChildrenComponent<Panel_Timeleap>(thisTransform, "Panel_Timeleap");
        m_Panel_Timeleap.gameObject.SetActive(false);
        m_Panel_Pvp = Helper.GetFindChildrenComponent<Panel_Pvp>(thisTransform, "Panel_Pvp");
        m_Panel_Pvp.gameObject.SetActive(false);
        m_Panel_PvpRank = Helper.GetFindChildComponent<Panel_PvpRank>(thisTransform, "Panel_PvpRank");
        m_Panel_PvpRank.gameObject.SetActive(false);
        m_Panel_Ads = Helper.GetFindChildComponent<Panel_Ads>(thisTransform, "Panel_Ads");
        m_Panel_Ads.gameObject.SetActive(false);
        m_Panel_Option = Helper.GetFindChildComponent<Panel_Option>(thisTransform, "Panel_Option");
        m_Panel_Option.gameObject.SetActive(false);
        m_Panel_Coupon = Helper.GetFindChildComponent<Panel_Coupon>(thisTransform, "Panel_Coupon");
        m_Panel_Coupon.gameObject.SetActive(false);
        m_Panel_CouponReward = Helper.GetFindChildComponent<Panel_CouponReward>(thisTransform, "Panel_CouponReward");
        m_Panel_CouponReward.gameObject.SetActive(false);
        m_Panel_PvpSeasonReward = Helper.GetFindChildComponent<Panel_PvpSeasonReward>(thisTransform, "Panel_PvpSeasonReward");
        m_Panel_PvpSeasonReward.gameObject.SetActive(false);
        m_Panel_DailyReward = Helper.GetFindChildComponent<Panel_DailyReward>(thisTransform, "Panel_DailyReward");
        m_Panel_DailyReward.gameObject.SetActive(false);
        m_Panel_DailyRewardResult = Helper.GetFindChildComponent<Panel_DailyRewardResult>(thisTransform, "Panel_DailyRewardResult");
        m_Panel_DailyRewardResult.gameObject.SetActive(false);
        m_Panel_BasicDailyReward = Helper.GetFindChildComponent<Panel_BasicDailyReward>(thisTransform, "Panel_BasicDailyReward");
        m_Panel_BasicDailyReward.gameObject.SetActive(false);
        m_Panel_Notice = Helper.GetFindChildComponent<Panel_Notice>(thisTransform, "Panel_Notice");
        m_Panel_Notice.gameObject.SetActive(false);
        m_Panel_Rebirth = Helper.GetFindChildComponent<Panel_Rebirth>(thisTransform, "Panel_Rebirth");
        m_Panel_Rebirth.gameObject.SetActive(false);
        m_Panel_Purchase = Helper.GetFindChildComponent<Panel_Purchase>(thisTransform, "Panel_Purchase");
        m_Panel_Purchase.gameObject.SetActive(false);
        m_Panel_Shield = Helper.GetFindChildComponent<Panel_Shield>(thisTransform, "Panel_Shield");
        m_Panel_Shield.gameObject.SetActive(false);
        m_Panel_Achievement = Helper.GetFindChildComponent<Panel_Achievement>(thisTransform, "Panel_Achievement");
        m_Panel_Achievement.gameObject.SetActive(false);
        m_Panel_Chat = Helper.GetFindChildComponent<Panel_ChatInfo>(thisTransform, "Panel_Chatting");
        m_Panel_Chat.gameObject.SetActive(false);
    }

    /// <summary>
    /// A visible shield panel is hidden on its own and the method returns at once, so any other
    /// open panels stay up until the next call. The rebirth and purchase panels are not handled
    /// here.
    /// </summary>
    public void CheckActive()
    {
        if(IsActiveShield == true)
        {
            m_Panel_Shield.gameObject.SetActive(false);
            return;
        }

        if (IsActiveHardCore == true)
        {
            m_Panel_HardCore.gameObject.SetActive(false);
        }

        // The result panel closes through its OK handler and the timeleap panel through its cancel
        // handler, so whatever those handlers do beyond hiding also runs here.
        if(IsActiveResult == true)
        {
            m_Panel_Result.OnClick_Ok();
        }

        if (IsActiveTimeleap == true)
        {
            m_Panel_Timeleap.OnClick_Cancel();
        }

        if (IsActivePvp == true)
        {
            m_Panel_Pvp.gameObject.SetActive(false);
        }

        if (IsActivePvpRank == true)
        {
            m_Panel_PvpRank.gameObject.SetActive(false);
        }

        if (IsActiveAds == true)
        {
            m_Panel_Ads.gameObject.SetActive(false);
        }

        if (IsActiveOption == true)
        {
            m_Panel_Option.gameObject.SetActive(false);
        }

        if (IsActiveCoupon == true)
        {
            m_Panel_Coupon.gameObject.SetActive(false);
        }

        if (IsActiveCouponReward == true)
        {
            m_Panel_CouponReward.gameObject.SetActive(false);
        }

        if (IsActivePvpSeasonReward == true)
        {
            m_Panel_PvpSeasonReward.gameObject.SetActive(false);
        }

        if (IsActiveDailyReward == true)
        {
            m_Panel_DailyReward.gameObject.SetActive(false);
        }

        if (IsActiveBasicDailyReward == true)
        {
            m_Panel_BasicDailyReward.gameObject.SetActive(false);
        }

        if (IsActiveDailyRewardResult == true)
        {
            m_Panel_DailyRewardResult.gameObject.SetActive(false);
        }

        if (IsActiveNotice == true)
        {
            m_Panel_Notice.gameObject.SetActive(false);
        }

        if (IsActiveAchieve == true)
        {
            m_Panel_Achievement.gameObject.SetActive(false);
        }

        if (IsActiveChat == true)
        {
            m_Panel_Chat.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each opener shows the panel before calling into it, so any OnEnable on the panel has already
    /// run when SetInfo fills it; the null check skips the whole call when the field is null.
    /// </summary>
    public void SetActiveHardCore()
    {
        if (m_Panel_HardCore != null)
        {
            m_Panel_HardCore.gameObject.SetActive(true);
            m_Panel_HardCore.SetInfo();
        }
    }

    /// <summary>
    /// One result panel serves hard-core, timeleap and pvp modes; which Set...Result call follows
    /// activation decides the content it shows.
    /// </summary>
    public void SetActiveHardCoreResult(int CurrentKillCount)
    {
        if (m_Panel_Result != null)
        {
            m_Panel_Result.gameObject.SetActive(true);
            m_Panel_Result.SetHardCoreResult(CurrentKillCount);
        }
    }

    public void SetActiveTimeleapResult()
    {
        if (m_Panel_Result != null)
        {
            m_Panel_Result.gameObject.SetActive(true);
            m_Panel_Result.SetTimeleapResult();
        }
    }

    public void SetActivePvpResult()
    {
        if (m_Panel_Result != null)
        {
            m_Panel_Result.gameObject.SetActive(true);
            m_Panel_Result.SetPvpResult();
        }
    }   

    /// <summary>
    /// Opening timeleap, pvp or pvp rank hides the chat panel first.
    /// </summary>
    public void SetActiveTimeleap()
    {
        if (m_Panel_Timeleap != null)
        {
            m_Panel_Chat.gameObject.SetActive(false);
            m_Panel_Timeleap.gameObject.SetActive(true);
            m_Panel_Timeleap.SetInfo();
        }
    }

    public void UpdateTimeleapInfo()
    {
        if (m_Panel_Timeleap != null)
        {
            m_Panel_Timeleap.SetInfo();
            m_Panel_Timeleap.SetRewarInfo();
        }
    }

    public void SetActivePvp()
    {
        if (m_Panel_Pvp != null)
        {
            m_Panel_Chat.gameObject.SetActive(false);
            m_Panel_Pvp.gameObject.SetActive(true);
            m_Panel_Pvp.SetInfo();
        }
    }

    /// <summary>
    /// Logs a PVP ranking window event to analytics before the panel is shown.
    /// </summary>
    public void SetActivePvpRank()
    {
        if (m_Panel_PvpRank != null)
        {
            GoogleAnalyticsController.Instance.EventLog("PVP", "OpenWindow", "Ranking", 1);
            m_Panel_Chat.gameObject.SetActive(false);
            m_Panel_PvpRank.gameObject.SetActive(true);
            m_Panel_PvpRank.SetInfo();
        }
    }

    /// <summary>
    /// Refreshes the pvp target only while the pvp panel is visible, so calls made while it is
    /// closed do nothing.
    /// </summary>
    public void SetPvpTargetInfo()
    {
        if (m_Panel_Pvp != null && IsActivePvp == true)
        {
            m_Panel_Pvp.SetTargetInfo();
        }
    }

    public void SetActiveAds(bool IsResult)
    {
        if (m_Panel_Ads != null)
        {
            m_Panel_Ads.gameObject.SetActive(true);
            m_Panel_Ads.SetInfo(IsResult);
        }
    }

    public void SetActiveOption()
    {
        if (m_Panel_Option != null)
        {
            m_Panel_Option.gameObject.SetActive(true);
            m_Panel_Option.SetInfo();
        }

    }
    public void SetAcitveCoupon()
    {
        if (m_Panel_Coupon != null)
        {
            m_Panel_Coupon.gameObject.SetActive(true);
            m_Panel_Coupon.SetInfo();
        }
    }

    /// <summary>
    /// dicReward is handed to the panel as the same reference; this class neither reads nor copies
    /// it.
    /// </summary>
    public void SetActiveCouponReward(Dictionary<int, int> dicReward)
    {
        if (m_Panel_CouponReward != null)
        {
            m_Panel_CouponReward.gameObject.SetActive(true);
            m_Panel_CouponReward.SetInfo(dicReward);
        }
    }

    public void SetAcitvePvpSeasonReward(int Rank, Dictionary<int, int> dicReward)
    {
        if (m_Panel_PvpSeasonReward != null)
        {
            m_Panel_PvpSeasonReward.gameObject.SetActive(true);
            m_Panel_PvpSeasonReward.SetInfo(Rank, dicReward);
        }
    }

    /// <summary>
    /// Only shows the panel; unlike most openers here it passes no data to it.
    /// </summary>
    public void SetActiveDailyReward()
    {
        if(m_Panel_DailyReward != null)
        {
            m_Panel_DailyReward.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Day, Cash, Powder and the reward list go to the result panel unchanged, after it is made
    /// visible.
    /// </summary>
    public void SetActiveDailyRewardResult(int Day, long Cash, long Powder, List<Dictionary<int, int>> listReward)
    {
        if(m_Panel_DailyRewardResult != null)
        {
            m_Panel_DailyRewardResult.gameObject.SetActive(true);
            m_Panel_DailyRewardResult.SetInfo(Day, Cash, Powder, listReward);
        }


    }

    public void SetActiveBasicDailyReward(int Day, long Cash, long bonus, long today, string title)
    {
        if (m_Panel_BasicDailyReward != null)
        {
            m_Panel_BasicDailyReward.gameObject.SetActive(true);
            m_Panel_BasicDailyReward.SetInfo(Day, Cash, bonus, today, title);
        }
    }

    public void SetActiveNotice(string title)
    {
        if (m_Panel_Notice != null)
        {
            m_Panel_Notice.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the chat panel and then calls its Open; the timeleap, pvp and pvp rank openers hide it
    /// again.
    /// </summary>
    public void SetActiveChat()
    {
        if(m_Panel_Chat != null)
        {
            m_Panel_Chat.gameObject.SetActive(true);
            m_Panel_Chat.Open();
        }
    }

    /// <summary>
    /// True logs the stage reached and shows the panel with RandNum; false only hides it. Stages
    /// group levels in fives: CurLevel 7 gives (7 - 1) / 5 + 1 = 2, levels 1 to 5 give 1, and the
    /// event label becomes "2Death".
    /// </summary>
    public void SetActiveRebirth(bool IsActive, int RandNum = 0)
    {
        if (m_Panel_Rebirth != null)
        {
            if(IsActive)
            {
                int Stege = (Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel - 1) / 5 + 1;
                GoogleAnalyticsController.Instance.EventLog("Stage", "Stage", Stege + "Death", 1);
                m_Panel_Rebirth.gameObject.SetActive(true);
                m_Panel_Rebirth.SetInfo(RandNum);
            }
            else
                m_Panel_Rebirth.gameObject.SetActive(false);
        }
    }

    public void SetActivePurchase(ItemDefine.e_MoneyType MoneyType)
    {
        if (m_Panel_Purchase != null)
        {
            m_Panel_Purchase.gameObject.SetActive(true);
            m_Panel_Purchase.SetInfo(MoneyType);
        }
    }

    /// <summary>
    /// Shows the shield panel with no setup call; while it is visible, CheckActive hides only it
    /// and leaves every other panel alone.
    /// </summary>
    public void SetActiveShield()
    {
        if (m_Panel_Shield != null)
        {
            m_Panel_Shield.gameObject.SetActive(true);
        }
    }
    public void SetActiveAchievement()
    {
        if (m_Panel_Achievement != null)
        {
            m_Panel_Achievement.gameObject.SetActive(true);
            m_Panel_Achievement.SetInfo();
        }
    }
}
