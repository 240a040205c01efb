/*
 * Drives the battle HUD. Awake caches the HP bar overlay, a marker under it, three damage text
 * effects, and the info and enemy name labels. SetInfo fills the two info labels for normal
 * battles, hardcore battles or PvP. SetPvpTimer, SetHP, SetDamage and SetEnemyName then update
 * single parts as the battle runs.
 */
using UnityEngine;
using GameDB;
using ProtocolBuffer;

public class Panel_BattleInfo : MonoBehaviour
{
    private Transform thisTransform;

    private UISprite    m_spriteHp;
    private Transform   m_transFX;

    private UILabel     m_labelEnemyName;
    private UILabel     m_labelInfo0;   //왼쪽, 하드코어모드
    private UILabel     m_labelInfo1;   //오른쪽, 클리어스테이지

    /// <summary>
    /// Indexed by GameDefine.e_CriticalType, with one effect per hit type, as filled in Awake.
    /// </summary>
    TextFx.TextFxNative[] m_TextFX = new TextFx.TextFxNative[3];

	void Awake()
    {
        thisTransform = this.transform;

        Transform tr = Helper.FindChild(thisTransform, "Hp");

        m_spriteHp  = Helper.GetFindChildComponent<UISprite>(tr, "Overlay");
        
        // TransX is a child of the HP overlay, so its world position moves as SetHP scales the
        // overlay. SetDamage uses it to place damage text.
        m_transFX  = Helper.FindChild(m_spriteHp.transform, "TransX");
        
        m_TextFX[(int)GameDefine.e_CriticalType.Normal]        = Helper.GetFindChildComponent<TextFx.TextFxNative>(tr, "NomalDamage");
        m_TextFX[(int)GameDefine.e_CriticalType.CRITICAL]      = Helper.GetFindChildComponent<TextFx.TextFxNative>(tr, "CriticalDamage");
        m_TextFX[(int)GameDefine.e_CriticalType.CRITICAL_2X]   = Helper.GetFindChildComponent<TextFx.TextFxNative>(tr, "CriticalDamage2X");

        tr = Helper.FindChild(thisTransform, "Sprite_Info");

        m_labelInfo0 = Helper.GetFindChildComponent<UILabel>(tr, "Label_Info0");
        m_labelInfo1 = Helper.GetFindChildComponent<UILabel>(tr, "Label_Info1");

        tr = Helper.FindChild(thisTransform, "Name");
        m_labelEnemyName = Helper.GetFindChildComponent<UILabel>(tr, "Label");
	}

    public void SetInfo(GameDefine.e_SceneType SceneType)
    {
        //Battle 하드 구분
        if (SceneType == GameDefine.e_SceneType.Battle)
        {
            // In a normal battle the left label shows the highest floor through the
            // HardCore_HighScore text. The right label shows the current floor with its zone out
            // of five, such as "12<stage text> [3/5]". Both come from stage levels through the
            // Helper conversions.
            int MaxFloor = Helper.ConvertFloorFromStage(Singleton<MyAccount>.Instance.BattleNormalInfo.MaxLevel);
            string strTop= Helper.GetAppendString("{0}{1}", new object[] { MaxFloor.ToString("#,##0"), Helper.GetUIString("Stage_Level") });

            string strLeft   = Helper.GetUIString("HardCore_HighScore:{0}");
            m_labelInfo0.text   = Helper.GetAppendString(strLeft, new object[] { strTop });

            int CurFloor = Helper.ConvertFloorFromStage(Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel);
            int CurZone = Helper.ConvertZoneFromStage(Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel);
            m_labelInfo1.text = Helper.GetAppendString("{0}{1} [{2}/5]", new object[] { CurFloor.ToString("#,##0"), Helper.GetUIString("Stage_Level"), CurZone.ToString("#,##0") });
            
        }else if (SceneType == GameDefine.e_SceneType.Battle_HardCore)
        {
            // The current score shown is one less than CurLevel, so a CurLevel of 8 displays as 7.
            int CurLevel = (Singleton<MyAccount>.Instance.BattleHardInfo.CurLevel - 1);

            string strLeft      = Helper.GetUIString("HardCore_HighScore:{0}");
            m_labelInfo0.text   = Helper.GetAppendString(strLeft, new object[] { Singleton<MyAccount>.Instance.BattleHardInfo.MaxLevel.ToString("#,##0") });

            string strRight     = Helper.GetUIString("HardCore_CurScore:{0}");
            m_labelInfo1.text   = Helper.GetAppendString(strRight, new object[] { CurLevel.ToString("#,##0") });
        }else if (SceneType == GameDefine.e_SceneType.Pvp)
        {
            m_labelInfo0.text   = Helper.GetUIString("Pvp_Name");

            // PvP starts the right label at the table's battle time. Other scene types leave both
            // labels unchanged.
            float fTime = Singleton<TableManager>.Instance.GetPvpInfo().iBattleTime;
            SetPvpTimer(fTime);
        }
    }

    public void SetPvpTimer(float fTime = 0.0f)
    {        
        // Only an exact zero shows the time-out text, which is also what a call with no argument
        // gives. Below 10 seconds one decimal is shown, such as "9.4". From 10 up the value is
        // rounded to a whole grouped number, so 45.6 shows "46".
        if (fTime == 0.0f)
        {
            m_labelInfo1.text = Helper.GetUIString("Time_Out");            
            return;
        }

        if (fTime < 10.0f) m_labelInfo1.text = fTime.ToString("0.0");
        else               m_labelInfo1.text = fTime.ToString("#,##0");
    }
    
    public void SetHP(long HP, long MaxHP)
    {
        // A non-positive MaxHP empties the bar, and the clamp keeps overheal or negative HP within
        // 0 to 1. For example, 250 of 1000 HP gives an x scale of 0.25.
        if(MaxHP <= 0)
            HP = 0;

        float fpercent  = MaxHP > 0 ? (float)HP / (float)MaxHP : 0.0f;
        fpercent        = Mathf.Clamp(fpercent, 0.0f, 1.0f);

        //left, top, bottom 맞추기.
        m_spriteHp.transform.localScale = new Vector3(fpercent, 1, 1);
    }

    /// <summary>
    /// Critical indexes m_TextFX directly, so it has to be one of the three e_CriticalType values
    /// set up in Awake. The effect moves to the marker's x while keeping its own y and z. It is
    /// reset before playing so that a running animation restarts.
    /// </summary>
    public void SetDamage(long Damage, int Critical)
    {
        m_TextFX[Critical].Text = Helper.ConvertBigInt(Damage);
        m_TextFX[Critical].transform.position = new Vector3(m_transFX.position.x, m_TextFX[Critical].transform.position.y, m_TextFX[Critical].transform.position.z);
        m_TextFX[Critical].AnimationManager.ResetAnimation();
        m_TextFX[Critical].AnimationManager.PlayAnimation(0.0f, 0);
    }

    public void SetEnemyName(BattleObject Obj, GameDefine.e_SceneType SceneType)
    {
        // In PvP the name comes from the PvP target as "Lv 35 Name", with the level grouped by
        // thousands, and Obj is not read. Otherwise it is the table string for the object's name
        // id.
        if (SceneType == GameDefine.e_SceneType.Pvp)
        {
            m_labelEnemyName.text = Helper.GetAppendString("Lv {0} {1}", new object[] { Singleton<MyPvpInfo>.Instance.PvpTargetInfo.CharInfo.Level.ToString("#,##0"), Singleton<MyPvpInfo>.Instance.PvpTargetInfo.NickName });
        }
        else
        {
            m_labelEnemyName.text = Singleton<TableManager>.Instance.GetStringInfo(Obj.DBInfo.iObjectName);
        }
    }
}
