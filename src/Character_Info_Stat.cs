/*
 * Shows a four-row account statistics panel: highest floor reached, timeleap count and total
 * monsters killed, with the last row left blank. Awake binds each row's label and value under
 * StatsObj, and RefreshInfo rereads MyAccount at Start or whenever it is called.
 */
using UnityEngine;

public class Character_Info_Stat : MonoBehaviour
{
    private static int MaxStats = 4;
    private UILabel            m_Title;
    private CharacterStatInfo[] m_Stats = new CharacterStatInfo[MaxStats];

	// Use this for initialization
	void Awake()
    {
        m_Title = Helper.GetFindChildComponent<UILabel>( this.transform , "NameLabel" );
        m_Title.text = Helper.GetUIString("Char_Statistics");
        Transform statsObj = transform.FindChild("StatsObj");
        for( int i = 0; i < MaxStats; ++i )
        {
            string tag = Helper.GetAppendString( "Stat{0}" , i );
            m_Stats[ i ].m_Label = Helper.GetFindChildComponent<UILabel>( statsObj , tag  );
            tag = Helper.GetAppendString("Val{0}", i);
            m_Stats[i].m_Value = Helper.GetFindChildComponent<UILabel>(statsObj, tag);
        }
	}

    void Start()
    {
         RefreshInfo();
	}

    public void RefreshInfo()
    {
        // The normal-battle MaxLevel is a stage number, converted to a floor before display;
        // "#,##0" groups thousands, so floor 1234 reads "1,234" followed by the Stage_Level text.
        int iMaxFloor = Helper.ConvertFloorFromStage(Singleton<MyAccount>.Instance.BattleNormalInfo.MaxLevel);
        string tagName = Helper.GetAppendString("{0}{1}", iMaxFloor.ToString("#,##0"), Helper.GetUIString("Stage_Level"));
        SetInfo(0, Helper.GetUIString("Max_Stage"), tagName);
        SetInfo(1, Helper.GetUIString("TimeleapResult_Count") , Singleton<MyAccount>.Instance.TotalTimeleapCount.ToString("#,##0"));

        // Kills from normal and hard battles are summed, so 1200 and 345 show as "1,545".
        int iKillCount = Singleton<MyAccount>.Instance.BattleNormalInfo.TotalKillMonster + Singleton<MyAccount>.Instance.BattleHardInfo.TotalKillMonster;
        SetInfo(2, Helper.GetUIString("Total_KillMonster"), iKillCount.ToString("#,##0"));

        SetInfo(3, string.Empty, string.Empty);
    }

    public void SetInfo(int ix,string Label,string Value)
    {
        m_Stats[ix].m_Label.text = Label;
        m_Stats[ix].m_Value.text = Value;
    }

}
