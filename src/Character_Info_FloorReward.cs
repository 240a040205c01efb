/*
 * Shows two fixed floor-clear reward rows under a localized title. Awake binds each row's label
 * and value by index-built child names under RewardObj. RefreshInfo fills both rows from localized
 * strings, once at Start and again whenever it is called.
 */
using UnityEngine;

public class Character_Info_FloorReward : MonoBehaviour
{
    private static int MaxStats = 2;
    private UILabel            m_Title;
    private CharacterStatInfo[] m_Stats = new CharacterStatInfo[MaxStats];

    // Use this for initialization
    void Awake()
    {
        m_Title = Helper.GetFindChildComponent<UILabel>(this.transform, "NameLabel");
        m_Title.text = Helper.GetUIString("Floor_Reward");
        Transform rewardObj = transform.FindChild("RewardObj");
        for( int i = 0; i < MaxStats; ++i )
        {
            string tag = Helper.GetAppendString("Rwd{0}", i);
            m_Stats[i].m_Label = Helper.GetFindChildComponent<UILabel>(rewardObj, tag);
            tag = Helper.GetAppendString("Val{0}", i);
            m_Stats[i].m_Value = Helper.GetFindChildComponent<UILabel>(rewardObj, tag);
        }
    }

    void Start()
    { 
        RefreshInfo();
    }
    
    public void RefreshInfo()
    {
        // Row 0 holds the floor-100 reward and row 1 the floor-200 reward; nothing here depends on
        // the player's progress.
        string titleString100 = Helper.GetUIString("Clear_Floor100");
        string valueString100 = Helper.GetUIString("Clear_Floor100_Reward");
        SetInfo( 0, titleString100, valueString100);

        string titleString200 = Helper.GetUIString("Clear_Floor200");
        string valueString200 = Helper.GetUIString("Clear_Floor200_Reward");
        SetInfo(1, titleString200, valueString200);
    }

    /// <summary>
    /// ix must be 0 or 1, the size of m_Stats.
    /// </summary>
    public void SetInfo(int ix, string Label, string Value)
    {
        m_Stats[ix].m_Label.text = Label;
        m_Stats[ix].m_Value.text = Value;
    }

}
