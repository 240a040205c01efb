/*
 * Shows the result popup after an ad reward. Awake caches the title, explanation, OK label and
 * reward icons under the result background, then hides that background. SetInfo fills these from
 * the AdRewardInfo singleton, showing either the diamond icon with its count or a set of item
 * icons. OnClick_Close hides the popup again.
 */
using UnityEngine;
using GameDB;
using ProtocolBuffer;

public class Panel_Ads : MonoBehaviour
{
    private Transform thisTransform;

    private UILabel m_labelTitle;
    private Transform m_transformResult;
    private UILabel m_labelResutExplain;
    private UILabel m_labelResultOk;

    /// <summary>
    /// Indexed by AdRewardInfo.eReward values. Each slot is found by the child name Sprite_Icon
    /// followed by its index, such as Sprite_Icon0.
    /// </summary>
    private UISprite[] m_spriteResultIcon = new UISprite[4];
    private UILabel m_labelDiaCount;

    void Awake()
    {
        thisTransform = transform;

        m_labelTitle = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");

        m_transformResult = Helper.FindChild(thisTransform, "Sprite_ResultBg");

        if (m_transformResult != null)
        {
            m_labelResutExplain = Helper.GetFindChildComponent<UILabel>(m_transformResult, "Label_Explain");

            Transform temp = Helper.FindChild(m_transformResult, "Button_Ok");
            if (temp != null)
            {
                m_labelResultOk = Helper.GetFindChildComponent<UILabel>(temp, "Label");
            }

            for (int i = 0; i < (int)AdRewardInfo.eReward.Max; ++i)
            {
                string strFindName = Helper.GetAppendString("Sprite_Icon{0}", new object[] { i.ToString() });
                m_spriteResultIcon[i] = Helper.GetFindChildComponent<UISprite>(m_transformResult, strFindName);

                // The diamond count label sits under the diamond icon, so it is looked up from
                // that icon's transform instead of from the background.
                if(i == (int)AdRewardInfo.eReward.Dia)
                    m_labelDiaCount = Helper.GetFindChildComponent<UILabel>(m_spriteResultIcon[i].transform, "Label");
            }
        }

        m_transformResult.gameObject.SetActive(false);
    }

    public void SetInfo(bool IsDiaResult)
    {
        // Only the result background is activated here, not this panel's own object, so a caller
        // has to make the panel active for the popup to be seen.
        m_transformResult.gameObject.SetActive(true);

        m_labelTitle.text = Helper.GetUIString("Ads_Result_Title");
        m_labelResutExplain.text = Helper.GetUIString("Ads_ResultExplain");
        m_labelResultOk.text = Helper.GetUIString("Ads_ResultButton");   

        if (!IsDiaResult)
        {
            m_spriteResultIcon[(int)AdRewardInfo.eReward.Cash].gameObject.SetActive(true);
            m_spriteResultIcon[(int)AdRewardInfo.eReward.RuneTicket].gameObject.SetActive(true);
            m_spriteResultIcon[(int)AdRewardInfo.eReward.CashShopTicket].gameObject.SetActive(true);
            m_spriteResultIcon[(int)AdRewardInfo.eReward.Dia].gameObject.SetActive(false);

            // With reward tickets, the Cash and CashShopTicket slots stay visible and only the
            // Cash icon name is refreshed. Otherwise, slots 0 through Max minus 3 get their icon
            // names by index and CashShopTicket is hidden.
            if (Singleton<AdRewardInfo>.Instance.RewardTicketCount > 0)
            {
                m_spriteResultIcon[(int)AdRewardInfo.eReward.Cash].spriteName = Singleton<AdRewardInfo>.Instance.GetRecevieRewardIconName((int)AdRewardInfo.eReward.Cash);
                m_spriteResultIcon[(int)AdRewardInfo.eReward.RuneTicket].gameObject.SetActive(false);
            }
            else
            {
                for (int i = 0; i < (int)AdRewardInfo.eReward.Max - 2; ++i)
                    m_spriteResultIcon[i].spriteName = Singleton<AdRewardInfo>.Instance.GetRecevieRewardIconName(i);

                m_spriteResultIcon[(int)AdRewardInfo.eReward.CashShopTicket].gameObject.SetActive(false);
            }
        }
        else
        {
            m_spriteResultIcon[(int)AdRewardInfo.eReward.Cash].gameObject.SetActive(false);
            m_spriteResultIcon[(int)AdRewardInfo.eReward.RuneTicket].gameObject.SetActive(false);
            m_spriteResultIcon[(int)AdRewardInfo.eReward.CashShopTicket].gameObject.SetActive(false);
            m_spriteResultIcon[(int)AdRewardInfo.eReward.Dia].gameObject.SetActive(true);

            // The count is grouped by thousands, so a RewardDiamond of 12500 shows as "X 12,500".
            m_labelDiaCount.text = Helper.GetAppendString("X {0}", new object[] { Singleton<AdRewardInfo>.Instance.RewardDiamond.ToString("#,##0") });
        }

        // Runs last, after RewardTicketCount, RewardDiamond and the icon names have already been
        // read for this popup.
        Singleton<AdRewardInfo>.Instance.InitRewardInfo();
    }

    public void OnClick_Close()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        // Both the result background and the panel are deactivated; SetInfo turns only the
        // background back on.
        m_transformResult.gameObject.SetActive(false);
        thisTransform.gameObject.SetActive(false);
    }

}
