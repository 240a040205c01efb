/*
 * Tracks one battle mode's progress: current and best level, kills, rewards, and the area the
 * current level falls in. The constructor builds area names and start levels from UI strings and
 * the cutscene table. Every level change goes through SetAreaInfo, which recomputes area type,
 * level within the area, name and rebirth availability and refreshes the time-leap UI. Reward adds
 * pass gold or powder on to MyAccount with a color chosen from the current spawn grade.
 */
using System.Collections.Generic;
using DBDefine;

public class BattleModeInfo
{
    /// <summary>
    /// Highest completed level; AddCurLevel only ever raises it.
    /// </summary>
    public int MaxLevel;
    public int TotalKillMonster;
    public long TotalRewardGold;
    public int TotalRewardPowder;

    public bool IsEnableRebirth;

    private int MaxStageLevel;

    // Area Info
    public int CurLevel = 1;
    public GameDefine.e_AreaType AreaType = GameDefine.e_AreaType.Max;
    public int AreaLevel = 1;
    public string AreaName = string.Empty;
    /// <summary>
    /// Start level of each of the nine areas, filled in cutscene key order; slots left unfilled
    /// stay 0.
    /// </summary>
    private int[] m_AreaStartLevel = new int[9];
    private string[] m_AreaName = new string[9];

    public BattleModeInfo()
    {
        MaxStageLevel = Singleton<TableManager>.Instance.GetMaxStageLevel();
        // Rebirth row 1 supplies the minimum stage that IsEnableRebirth is checked against.
        RebirthInfo = Singleton<TableManager>.Instance.GetRebirthInfo(1);

        for (int i = 0; i < 9; ++i)
        {
            string key = Helper.GetAppendString("Area_Name_{0}", i.ToString());
            m_AreaName[i] = Helper.GetUIString(key);
        }

        // 지역 시작 레벨 세팅
        SortedDictionary<int, CutsceneInfo> cutsceneinfo = Singleton<TableManager>.Instance.GetCutSceneAllInfo();
        if(cutsceneinfo != null)
        {
            int cnt = 0;
            foreach(CutsceneInfo info in cutsceneinfo.Values)
            {
                // A start level counts full loops over the stage set. Example: max stage 300,
                // iStageNum 50 and loop 1 give 350.
                m_AreaStartLevel[cnt] = info.iStageNum + (MaxStageLevel * info.MapLoopCount);
                cnt++;
            }
        }
    }

    private RebirthInfo RebirthInfo;

    
    public string GetAreaName(GameDefine.e_AreaType Type)
    {
        return m_AreaName[(int)Type];
    }

    /// <summary>
    /// Resets the level and rewards but keeps MaxLevel and TotalKillMonster.
    /// </summary>
    public void Init()
    {
        CurLevel = 1;
        TotalRewardGold = 0;
        TotalRewardPowder = 0;

        SetAreaInfo();
    }

    public void SetCurLevel(int Level)
    {
        CurLevel = Level;
        SetAreaInfo();
    }

    /// <summary>
    /// Counts one kill per level, and MaxLevel tracks the level just completed. Example: CurLevel
    /// 10 becomes 11, and MaxLevel is raised to 10 if it was lower.
    /// </summary>
    public void AddCurLevel()
    {
        CurLevel++;
        TotalKillMonster++;

        if (MaxLevel < CurLevel-1)
            MaxLevel = CurLevel-1;

        SetAreaInfo();
    }

    public void SetMaxLevel(int Count)
    {
        MaxLevel = Count;
    }

    public void SetTotalKillMonster(int Count)
    {
        TotalKillMonster = Count;
    }

    public void AddRewardGold(long Gold)
    {
        TotalRewardGold += Gold;

        // 0 for normal, 1 for boss or middle boss, 2 for scene boss; passed to MyAccount with the
        // amount.
        int _iColorType = 0;

        if (Singleton<BattleScene>.Instance.SpawnMonLevel == ObjectDefine.e_MonsterLevel.Boss ||
            Singleton<BattleScene>.Instance.SpawnMonLevel == ObjectDefine.e_MonsterLevel.MiddleBoss)
            _iColorType = 1;
        else if (Singleton<BattleScene>.Instance.SpawnMonLevel == ObjectDefine.e_MonsterLevel.SceneBoss)
            _iColorType = 2;

        Singleton<MyAccount>.Instance.AddGold(Gold, _iColorType);
    }

    public void AddRewardPowder(int Powder)
    {
        TotalRewardPowder += Powder;

        int _iColorType = 0;

        if (Singleton<BattleScene>.Instance.SpawnMonLevel == ObjectDefine.e_MonsterLevel.Boss ||
            Singleton<BattleScene>.Instance.SpawnMonLevel == ObjectDefine.e_MonsterLevel.MiddleBoss)
            _iColorType = 1;
        else if (Singleton<BattleScene>.Instance.SpawnMonLevel == ObjectDefine.e_MonsterLevel.SceneBoss)
            _iColorType = 2;

        Singleton<MyAccount>.Instance.AddMoneyPowder(Powder, _iColorType);
    }

    /// <summary>
    /// Picks the area whose range from start i up to start i+1 holds CurLevel. Area 8 takes every
    /// level the first eight miss, including levels below start 0. Example: starts 50 and 100 for
    /// areas 1 and 2 put level 60 in area 1 with AreaLevel 60 - 50 + 1 = 11.
    /// </summary>
    private void SetAreaInfo()
    {
        int _iAreaType = 0;
        //지역 타입 /레벨 갱신
        for (int i = 0; i < 9; ++i)
        {
            if(i != 8)
            {
                if (CurLevel >= m_AreaStartLevel[i] && CurLevel < m_AreaStartLevel[i+1])
                {
                    _iAreaType = i;
                    break;
                }
            }
            else
            {
                _iAreaType = i;
                break;
            }
        }

        AreaType = (GameDefine.e_AreaType)_iAreaType;
        AreaLevel = CurLevel - m_AreaStartLevel[_iAreaType] + 1;
        
        AreaName = m_AreaName[_iAreaType];

        // Rebirth opens only when the level is strictly above iMinEnableStage.
        IsEnableRebirth = RebirthInfo.iMinEnableStage < CurLevel;

        // The UI refresh is skipped when the menu or the popup is absent.
        if (UI.Menu != null)
            UI.Menu.SetEnableTimeleap();

        if(UI.BattlePopup != null && UI.BattlePopup.IsActiveTimeleap)
            UI.BattlePopup.UpdateTimeleapInfo();
    }

    //특정 지역의 시작레벨 알려주는 함수(문구출력용)
    public int GetAreaStartStageLevel(GameDefine.e_AreaType Type)
    {
        return m_AreaStartLevel[(int)Type];
    }
}
