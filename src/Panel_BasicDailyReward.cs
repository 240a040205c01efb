/*
 * Shows the daily reward result. Awake builds one UIRewardInfo for today's reward and two for the
 * reward list, finding each by a child name that contains an index. SetInfo then fills their
 * titles and amounts from the values passed in. Each UIRewardInfo wraps a title label, the
 * Sprite_Reward0 sprite beneath it and that sprite's count label.
 */
using UnityEngine;
using GameDB;
using ProtocolBuffer;

public class Panel_BasicDailyReward : MonoBehaviour
{
    private Transform thisTransform;
    /// <summary>
    /// Children are looked up once, in the constructor. If the named child or its Sprite_Reward0 is
    /// missing, the matching fields stay null, and later setter calls reach a null field.
    /// </summary>
    private class UIRewardInfo
    {        
        public UILabel      labelTitle;
        public UISprite     spriteType;
        public UILabel      labelCount;

        public UIRewardInfo(Transform Parent, string strFindName)
        {
            Transform temp = Parent.FindChild(strFindName);

            if (temp != null)
            {                
                labelTitle = temp.GetComponent<UILabel>();                

                string strRewardName = Helper.GetAppendString("Sprite_Reward{0}", new object[] { "0" });

                Transform tRewardTr = labelTitle.transform.FindChild(strRewardName);

                if (tRewardTr != null)
                {
                    spriteType = tRewardTr.GetComponent<UISprite>();
                    labelCount = Helper.GetFindChildComponent<UILabel>(tRewardTr, "Label_Count");
                }
            }
        }

        public void SetActive(bool IsActive)    { labelTitle.gameObject.SetActive(IsActive); }
        /// <summary>
        /// In list mode the localized DailyRewardList text is formatted with an empty argument.
        /// Otherwise DailyTodayReward gets the day number, so day 3 fills its placeholder with "3".
        /// </summary>
        public void SetTitle(int Day, bool IsList)
        {
            if (IsList)
                labelTitle.text = Helper.GetAppendString(Helper.GetUIString("DailyRewardList"), new object[] { string.Empty });
            else
                labelTitle.text = Helper.GetAppendString(Helper.GetUIString("DailyTodayReward"), new object[] { Day.ToString() });
        }
        /// <summary>
        /// Sets the same crystal sprite name for every reward and groups Value by thousands, so
        /// 1500 shows as "X1,500".
        /// </summary>
        public void SetReward(int Num, long Value)
        {
            spriteType.spriteName = "Iocn_cristal_normal";                

            labelCount.text = Helper.GetAppendString("X{0}", new object[] { Value.ToString("#,##0") });
        }        
    }

    private UIRewardInfo m_TodayReward;
    private UIRewardInfo[] m_listReward = new UIRewardInfo[2];

    void Awake()
    {
        thisTransform = transform;

        UILabel tLabel = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        Transform tf = Helper.FindChild(thisTransform, "Button_Ok");
        tLabel = Helper.GetFindChildComponent<UILabel>(tf, "Label");
        tLabel.text = Helper.GetUIString("DailyRewardResult_ButtonOk");

        //Today
        string strLabelName =Helper.GetAppendString("Label_TodayReward_{0}", new object[] { "0" });
        // The three entries are found by name: Label_TodayReward_0 for today, and Label_List0_0
        // and Label_List1_0 for the list.
        m_TodayReward = new UIRewardInfo(thisTransform, strLabelName);

        // 받을 수 있는 보상 물품.
        for (int i = 0; i < 2; ++i)
        {
            strLabelName = Helper.GetAppendString("Label_List{0}_{1}", new object[] { i.ToString(), "0" });
            m_listReward[i] = new UIRewardInfo(thisTransform, strLabelName);            
        }
    }    

    public void OnClick_Ok()
    {        
        Singleton<SoundManager>.Instance.UIClickSound();

        thisTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// title is a UI string key, not display text. Today's entry shows today under a title built
    /// from Day. List entry 0 shows Cash and entry 1 shows bounus.
    /// </summary>
    public void SetInfo(int Day, long Cash, long bounus, long today, string title)
    {
        UILabel tLabel = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        tLabel.text    = Helper.GetUIString(title);

        m_TodayReward.SetActive(true);
        m_TodayReward.SetTitle(Day, false);
        m_TodayReward.SetReward(0, today);

        for (int i = 0; i < m_listReward.Length; ++i) m_listReward[i].SetActive(true);

        // The list titles are set directly instead of through SetTitle, using the Label_EveryDay
        // and Label_LastBonus keys.
        m_listReward[0].labelTitle.text    = Helper.GetUIString("Label_EveryDay");
        m_listReward[1].labelTitle.text    = Helper.GetUIString("Label_LastBonus");

        m_listReward[0].SetReward(0, Cash);
        m_listReward[1].SetReward(1, bounus);
    }
}
