/*
 * Shows today's daily reward and a list of rewards for up to seven days. Each entry exists in two
 * layouts, one with a single reward and one with two. SetInfo shows the layout that fits the
 * reward count and hides the other. UIRewardInfo wraps one such entry: a title label with up to
 * two icon-and-count children.
 */
using System.Collections.Generic;

using UnityEngine;

public class Panel_DailyRewardResult : MonoBehaviour
{
    class UIRewardInfo
    {
        public UILabel labelTitle;
        public UISprite[] spriteType = new UISprite[2];
        public UILabel[] labelCount = new UILabel[2];

        /// <summary>
        /// Finds the title label named strFindName and its Sprite_Reward0 and Sprite_Reward1
        /// children, each with a Label_Count. Missing children leave their fields null.
        /// </summary>
        public UIRewardInfo(Transform Parent, string strFindName)
        {
            Transform find = Parent.FindChild(strFindName);
            if (find != null)
            {
                labelTitle = find.GetComponent<UILabel>();

                for (int i = 0; i < 2; i++)
                {
                    string sFind = Helper.GetAppendString("Sprite_Reward{0}", i.ToString());
                    Transform findChild = labelTitle.transform.FindChild(sFind);
                    if (findChild != null)
                    {
                        spriteType[i] = findChild.GetComponent<UISprite>();
                        labelCount[i] = Helper.GetFindChildComponent<UILabel>(findChild, "Label_Count");
                    }
                }
            }
        }

        public void SetActive(bool IsActive)
        {
            labelTitle.gameObject.SetActive(IsActive);
        }

        /// <summary>
        /// IsList picks the list format string or today's format string, and Day fills its
        /// placeholder.
        /// </summary>
        public void SetTitle(int Day, bool IsList)
        {
            if (IsList)
            {
                labelTitle.text = Helper.GetAppendString(Helper.GetUIString("DailyRewardList"), Day.ToString());
            }
            else
            {
                labelTitle.text = Helper.GetAppendString(Helper.GetUIString("DailyTodayReward"), Day.ToString());
            }
        }

        /// <summary>
        /// Num 0 or 1 selects the icon-and-count pair; higher values are ignored. IsCash shows the
        /// crystal icon, otherwise the powder icon. The count reads, for example, X1,500 for 1500.
        /// </summary>
        public void SetReward(int Num, bool IsCash, long Value)
        {
            if (Num > 1)
                return;

            UISprite sprite = spriteType[Num];
            string sprString;
            if (IsCash)
            {
                sprString = "Iocn_cristal_normal";
            }
            else
            {
                sprString = "Iocn_powder_normal";
            }
            sprite.spriteName = sprString;

            labelCount[Num].text = Helper.GetAppendString("X{0}", Value.ToString("#,##0"));
        }
    }

    Transform thisTransform;

    /// <summary>
    /// Index 0 is the one-reward layout and index 1 the two-reward layout.
    /// </summary>
    UIRewardInfo[] m_TodayReward = new UIRewardInfo[2];
    /// <summary>
    /// The first index is the layout, as above. The second is the day, 0 to 6, found as
    /// Label_List{day}_{layout}.
    /// </summary>
    UIRewardInfo[,] m_listReward = new UIRewardInfo[2, 7];

    void Awake()
    {
        thisTransform = transform;

        UILabel Title = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
        Title.text = Helper.GetUIString("DailyRewardResult_Title");

        Transform trans;
        trans = Helper.FindChild(thisTransform, "Button_Ok");
        Title = Helper.GetFindChildComponent<UILabel>(trans, "Label");
        Title.text = Helper.GetUIString("DailyRewardResult_ButtonOk");

        for (int i = 0; i < 2; i++)
        {
            string FindName = Helper.GetAppendString("Label_TodayReward_{0}", i.ToString());
            m_TodayReward[i] = new UIRewardInfo(thisTransform, FindName);

            for( int j = 0; j < 7; j++ )
            {
                string FindJName = Helper.GetAppendString("Label_List{0}_{1}", j.ToString(), i.ToString());
                m_listReward[i, j] = new UIRewardInfo(thisTransform, FindJName);
            }
        }
    }

    /* delegate 함수 */
    public void OnClick_Ok()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        thisTransform.gameObject.SetActive(false);

        // After closing, the notice popup opens when the game manager's daily notice flag is set.
        if (Singleton<GameManager>.Instance.DailyNotice == true)
            UI.BattlePopup.SetActiveNotice(string.Empty);
    }

    /* public 함수 */
    public void SetInfo(int Day, long Cash, long Powder, List<Dictionary<int, int>> listReward)
    {
        // When both amounts are positive, the two-reward layout shows cash first. Otherwise the
        // one-reward layout shows cash if it is non-zero, else powder, and neither if both are
        // zero.
        if (Cash > 0 && Powder > 0)
        {
            m_TodayReward[0].SetActive(false);
            m_TodayReward[1].SetActive(true);

            m_TodayReward[1].SetTitle(Day, false);
            m_TodayReward[1].SetReward(0, true, Cash);
            m_TodayReward[1].SetReward(1, false, Powder);
        }
        else
        {
            m_TodayReward[0].SetActive(true);
            m_TodayReward[1].SetActive(false);

            m_TodayReward[0].SetTitle(Day, false);
            if (Cash != 0)
                m_TodayReward[0].SetReward(0, true, Cash);
            else if (Powder != 0)
                m_TodayReward[0].SetReward(0, false, Powder);
        }

        int count = 0;
        // Each dictionary is one day, in list order, titled count + 1. Key 3 is shown as cash and
        // any other key as powder.
        foreach( Dictionary<int, int> dic in listReward)
        {
            // With more than one entry the two-reward layout is used. SetReward drops any entry
            // past the second.
            if (dic.Count > 1)
            {
                m_listReward[0, count].SetActive(false);
                m_listReward[1, count].SetActive(true);

                m_listReward[1, count].SetTitle(count + 1, true);

                int rewardNum = 0;
                foreach (KeyValuePair<int, int> pairData in dic)
                {
                    bool isCash = pairData.Key == 3 ? true : false;
                    m_listReward[1, count].SetReward(rewardNum, isCash, pairData.Value);
                    rewardNum++;
                }
            }
            else
            {
                m_listReward[0, count].SetActive(true);
                m_listReward[1, count].SetActive(false);

                m_listReward[0, count].SetTitle(count + 1, true);

                // A single-entry dictionary writes slot 0; an empty one shows only the title.
                foreach (KeyValuePair<int, int> pairData in dic)
                {
                    bool isCash = pairData.Key == 3 ? true : false;
                    m_listReward[0, count].SetReward(0, isCash, pairData.Value);
                }
            }

            count++;
        }
    }
}
