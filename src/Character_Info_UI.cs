/*
 * Shows one character's name, level and combat stats. Awake binds a value label for each stat and
 * writes its localized caption into that label's child named "Label". UpdateCharacterInfo then
 * fills the values from the player's BattleObject and the character table.
 */
using UnityEngine;

public class Character_Info_UI : MonoBehaviour
{
    private UILabel     m_Name;
    private UILabel     m_Level;
    private UILabel     m_HP;  
    private UILabel     m_ATKUpper;
    private UILabel     m_ATKLower;
    private UILabel     m_DEFUpper;
    private UILabel     m_DEFLower;
    private UILabel     m_GuardProbUpper;
    private UILabel     m_GuardProbLower;

	void Awake()
    {
        InitCharInfo();
	}

    void Start()
    {
    }

    private void InitCharInfo()
    {
        m_Name = Helper.GetFindChildComponent<UILabel>(this.transform, "NameLabel");

        m_Level =   Helper.GetFindChildComponent<UILabel>(this.transform, "Level");
        // Each value label carries its caption as a child "Label", set once here;
        // UpdateCharacterInfo writes only the value labels.
        UILabel TempLabel = Helper.GetFindChildComponent<UILabel>( m_Level.transform , "Label");
        TempLabel.text = Helper.GetUIString("Stat_Level");

        m_HP =      Helper.GetFindChildComponent<UILabel>(this.transform, "HP");
        TempLabel = Helper.GetFindChildComponent<UILabel>( m_HP.transform , "Label");
        TempLabel.text = Helper.GetUIString("Stat_Hp");

        m_ATKUpper = Helper.GetFindChildComponent<UILabel>(this.transform, "ATK_U");
        TempLabel = Helper.GetFindChildComponent<UILabel>(m_ATKUpper.transform, "Label");
        TempLabel.text = Helper.GetUIString("Stat_AtkUpper");
        m_ATKLower = Helper.GetFindChildComponent<UILabel>(this.transform, "ATK_L");
        TempLabel = Helper.GetFindChildComponent<UILabel>(m_ATKLower.transform, "Label");
        TempLabel.text = Helper.GetUIString("Stat_AtkLower");


        m_DEFUpper = Helper.GetFindChildComponent<UILabel>(this.transform, "DEF_U");
        TempLabel = Helper.GetFindChildComponent<UILabel>(m_DEFUpper.transform, "Label");
        TempLabel.text = Helper.GetUIString("Stat_DefUpper");
        m_DEFLower = Helper.GetFindChildComponent<UILabel>(this.transform, "DEF_L");
        TempLabel = Helper.GetFindChildComponent<UILabel>(m_DEFLower.transform, "Label");
        TempLabel.text = Helper.GetUIString("Stat_DefLower");


        m_GuardProbUpper = Helper.GetFindChildComponent<UILabel>(this.transform, "GuardProb_U");
        TempLabel = Helper.GetFindChildComponent<UILabel>(m_GuardProbUpper.transform, "Label");
        TempLabel.text = Helper.GetUIString("Stat_GrdUpper");

        m_GuardProbLower = Helper.GetFindChildComponent<UILabel>(this.transform, "GuardProb_L");
        TempLabel = Helper.GetFindChildComponent<UILabel>(m_GuardProbLower.transform, "Label");
        TempLabel.text = Helper.GetUIString("Stat_GrdLower");
    }

    public void UpdateCharacterInfo(BattleObject Player)
    {
        // A missing player or missing base info returns early and leaves the previous texts on
        // screen.
        if (Player == null)
        {
            return ;
        }

        ObjectDefine.BaseCharacterInfo char_info =  Player.thisBaseCharInfo;
        if (char_info == null)
        {
            return ;
        }

        // The table row found by TableIdx supplies the display name through its string index.
        DBDefine.CharacterInfo DB_Char_Info = Singleton<TableManager>.Instance.GetCharacterInfo(char_info.TableIdx);

        m_Name.text = Singleton<TableManager>.Instance.GetStringInfo( DB_Char_Info.iObjectName );

        // Level comes from the base info, while every other value comes from thisStackInfo.
        m_Level.text    = char_info.Level.ToString();                       // 레벨
        // "#,##0" groups thousands, so a max HP of 12345 reads "12,345".
        m_HP.text       = Player.thisStackInfo.MaxHp.ToString("#,##0");     // 체력
        m_ATKUpper.text = Player.thisStackInfo.AtkUp.ToString("#,##0");     // 최대 공격력
        m_ATKLower.text = Player.thisStackInfo.AtkDown.ToString("#,##0");   // 최소 공격력
        m_DEFUpper.text = Player.thisStackInfo.DefUp.ToString("#,##0");     // 최대 방어력
        m_DEFLower.text = Player.thisStackInfo.DefDown.ToString("#,##0");   // 최소 방어력
        // "0.00%" scales by 100, so a guard chance of 0.125 reads "12.50%".
        m_GuardProbUpper.text = Player.thisStackInfo.fEvaup.ToString("0.00%");     // 방어 발동 확률 상한
        m_GuardProbLower.text = Player.thisStackInfo.fEvadn.ToString("0.00%");     // 방어 발동 확률 하한
    }
}
