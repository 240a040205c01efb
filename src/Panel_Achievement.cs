/*
 * Builds the achievement list by cloning a hidden template row into a grid, once per achievement
 * key. Rewardable achievements come first, then those in progress, then completed ones. Each
 * SetInfo call destroys the previous rows before adding new ones, and each clone fills itself by
 * key through its Achieve_Content component.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Achievement : MonoBehaviour
{
    Transform thisTransform;
    UIGrid m_Grid;
    /// <summary>
    /// The template row is kept inactive; only its clones are shown.
    /// </summary>
    Transform m_Archieve;

    void Awake()
    {
        thisTransform = transform;

        Transform tfTitle = Helper.FindChild(thisTransform, "TitleImg");

        UILabel label = Helper.GetFindChildComponent<UILabel>(tfTitle, "Label");
        label.text = Helper.GetUIString("Achievement_Title");

        Transform tfScroll = Helper.FindChild(thisTransform, "ScrollView");
        m_Grid = Helper.GetFindChildComponent<UIGrid>(tfScroll, "UIGrid");
        m_Archieve = Helper.FindChild(tfScroll, "Info");
        m_Archieve.gameObject.SetActive(false);
    }

    public void SetInfo()
    {
        List<Transform> Children = m_Grid.GetChildList();

        if (Children.Count > 0)
        {
            // DestroyImmediate removes the old rows at once instead of at the end of the frame, so
            // they are already gone when the new rows are added to the grid.
            foreach (Transform t in Children)
                GameObject.DestroyImmediate(t.gameObject);

            Children.Clear();
            m_Grid.enabled = true;
        }

        List<int> RewardableKeyList = Singleton<MyAchievementInfo>.Instance.GetRewardList();

        for (int i = 0; i < RewardableKeyList.Count; ++i)
        {
            GameObject Achieve = GameObject.Instantiate(m_Archieve.gameObject) as GameObject;

            if (null == Achieve)
                continue;
            
            // Clones copy the template's inactive state, so each one is activated before use.
            Achieve.SetActive(true);
            Achieve.transform.parent = m_Grid.transform;
            // Assigning transform.parent keeps the world scale, so the local scale is set back to
            // one.
            Achieve.transform.localScale = Vector3.one;

            // A clone without Achieve_Content stays in the grid showing the template's content.
            Achieve_Content obj = Achieve.GetComponent<Achieve_Content>();

            if(null != obj )
            {
                obj.SetInfo(RewardableKeyList[i]);
            }
            
        }
        
        // Same steps as the rewardable loop, applied to the in-progress keys, so these rows follow
        // the rewardable ones.
        List<int> NomalKeyList = Singleton<MyAchievementInfo>.Instance.GetNormalList();

        for(int j = 0; j < NomalKeyList.Count; ++j )
        {
            GameObject Achieve = GameObject.Instantiate(m_Archieve.gameObject) as GameObject;

            if (null == Achieve)
                continue;

            Achieve.SetActive(true);
            Achieve.transform.parent = m_Grid.transform;
            Achieve.transform.localScale = Vector3.one;

            Achieve_Content obj = Achieve.GetComponent<Achieve_Content>();

            if( null != obj )
            {
                obj.SetInfo(NomalKeyList[j]);
            }
  
        }

        // Completed achievements are added last.
        List<int> CompleteKeyList = Singleton<MyAchievementInfo>.Instance.GetCompleteList();

        for(int i = 0; i < CompleteKeyList.Count; ++i )
        {
            GameObject Achieve = GameObject.Instantiate(m_Archieve.gameObject) as GameObject;

            if (null == Achieve)
                continue;

            Achieve.SetActive(true);
            Achieve.transform.parent = m_Grid.transform;
            Achieve.transform.localScale = Vector3.one;

            Achieve_Content obj = Achieve.GetComponent<Achieve_Content>();

            if( null != obj )
            {
                obj.SetInfo(CompleteKeyList[i]);
            }

        }
        m_Grid.enabled = true;
    }

    public void OnClick_Close()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        // Hides the whole panel; the rows stay until the next SetInfo rebuilds them.
        thisTransform.gameObject.SetActive(false);
    }
}
