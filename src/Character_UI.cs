/*
 * Builds a two-tab character window: a status tab and a passive skill tab. Character_UI wires its
 * tab toggles in Awake and hides itself. Popup registers the window with the popup manager and
 * refreshes the tabs. Character_PassiveSkillTab spawns one pooled Character_PassiveSkill row for
 * each passive skill of the current character. Per-skill refreshes are routed through the tab to
 * the row holding that same skill object, compared by reference. Each row redraws its level,
 * timer, stat, increment and cost labels from that skill.
 */
using System.Collections.Generic;
using UnityEngine;
using ObjectDefine;

// 캐릭터패시브스킬
public class Character_PassiveSkill : MonoBehaviour
{
    private UISprite m_Icon;
    private UILabel m_SkillName;
    private UILabel m_Level;

    private UILabel m_StatName;
    private UILabel m_StatValue;
    private UILabel m_TimerLabel;
    private UILabel m_Time;

    private UISprite m_Up;
    private UISprite m_Money;
    private UILabel m_IncVal;
    private UILabel m_Cost;

    /// <summary>
    /// The skill this row displays, set by SetPassiveSkill. The tab compares it by reference to
    /// find the row to refresh, and every update method dereferences it.
    /// </summary>
    private PassiveSkillDefine.PassiveSkill m_refSkill;
    public PassiveSkillDefine.PassiveSkill PassiveSkill 
    { 
        get { return m_refSkill; }
    }
		

    void Awake()
    {
        // All widgets are looked up once by child name, so these names must match the prefab
        // hierarchy. Labels under Info and UpgradeBtn are searched only beneath those transforms.
        m_Icon = Helper.GetFindChildComponent<UISprite>(this.transform, "SlotImg");

        Transform Info = this.transform.FindChild("Info");
        m_SkillName = Helper.GetFindChildComponent<UILabel>(Info, "ItemName");
        m_Level = Helper.GetFindChildComponent<UILabel>(Info, "ReinforceLabel");
        m_StatName = Helper.GetFindChildComponent<UILabel>(Info, "StatLabel0");
        m_StatValue = Helper.GetFindChildComponent<UILabel>(Info, "Stat0");

        m_Time = Helper.GetFindChildComponent<UILabel>(this.transform, "ReqTime");
        // m_Time holds the formatted time text, and its child m_TimerLabel holds the caption
        // saying whether that time is the required or the remaining time.
        m_TimerLabel = Helper.GetFindChildComponent<UILabel>(m_Time.transform, "Label");

        Transform UpgradeBtn = this.transform.FindChild("UpgradeBtn");
        m_Up = Helper.GetFindChildComponent<UISprite>(UpgradeBtn, "Up");
        m_Money = Helper.GetFindChildComponent<UISprite>(UpgradeBtn, "Money");
        m_IncVal = Helper.GetFindChildComponent<UILabel>(UpgradeBtn, "IncVal");
        m_Cost = Helper.GetFindChildComponent<UILabel>(UpgradeBtn, "Cost");
    }

    // Use this for initialization
    void Start()
    {
	
    }

    /// <summary>
    /// Sets the parts that don't change with level (icon, name, stat name) and then draws the
    /// changing parts through UpdatePassiveSkillValue. It must run before any other update call,
    /// since those use m_refSkill.
    /// </summary>
    public void SetPassiveSkill(PassiveSkillDefine.PassiveSkill Item)
    {
        m_refSkill = Item;

        m_Icon.spriteName = m_refSkill.DBInfo.strIconName;

        m_SkillName.text = Singleton<TableManager>.Instance.GetStringInfo(m_refSkill.DBInfo.iTextName);
        
        m_StatName.text = Singleton<TableManager>.Instance.GetStringInfo(m_refSkill.DBInfo.iTextStat);
        
        UpdatePassiveSkillValue();
    }

    public void UpdatePassiveSkillValue()
    {
        // Shows the level against the maximum, e.g. level 3 of 10 gives "3/10".
        m_Level.text = Helper.GetAppendString("{0}/{1}", m_refSkill.iLevel, m_refSkill.DBInfo.iMaxLevel);

	// While an upgrade is running, the timer shows the remaining time. Otherwise it shows the full
	// time the next upgrade requires, under a different caption.
	if ( m_refSkill.bUpgrading )
	{
            UpdatePassiveSkillRemainTime();
	}
	else
	{
            string szLabel = string.Empty;
            Helper.PutRemainTimeEx2(m_refSkill.fReqTime, out szLabel);
            m_Time.text = szLabel;
            m_TimerLabel.text = Helper.GetUIString("Upgrade_ReqTime");
	}

        // Obj is the battle object for the skill's character's current player type. When it is
        // null, the HP-based kinds below leave their labels as they were.
        BattleObject Obj = Singleton<MyCharacter>.Instance.GetPlayer((int)m_refSkill.CharInfo.CurrentPlayerType());
        switch ((DBDefine.e_BuffKind)m_refSkill.iKind)
        {
            case DBDefine.e_BuffKind.HpRecovery:
                if (Obj != null)
                {
                    // The value shows the character's current HP recovery stat, while the
                    // increment is fUpValue as a share of max HP, floored. For example, 0.02 of
                    // 5000 gives "+100".
                    long PrevVal = (long)Mathf.FloorToInt(m_refSkill.fUpValue * Obj.thisStackInfo.CharMaxHp);
                    m_StatValue.text = Obj.thisStackInfo.CharHpRecovery.ToString("#,##0");
                    m_IncVal.text = PrevVal.ToString("+#,##0");
                }
                break;

            case DBDefine.e_BuffKind.HpUp:
                if (Obj != null)
                {
                    // Both numbers are shares of max HP, floored. With fValue 0.1, fUpValue 0.12
                    // and max HP 5000, this shows "500" and "+600".
                    long PrevVal = (long)Mathf.FloorToInt(m_refSkill.fValue * Obj.thisStackInfo.CharMaxHp);
                    long NextVal = (long)Mathf.FloorToInt(m_refSkill.fUpValue * Obj.thisStackInfo.CharMaxHp);
                    m_StatValue.text = PrevVal.ToString("#,##0");
                    m_IncVal.text = NextVal.ToString("+#,##0");
                }
                break;

            case DBDefine.e_BuffKind.AttackValueUp:
                // The percent format multiplies by 100, so 0.05 shows as "5.00%".
                m_StatValue.text = m_refSkill.fValue.ToString("0.00%");
                m_IncVal.text = m_refSkill.fUpValue.ToString("+0.00%");
                break;

            case DBDefine.e_BuffKind.AttackSpeedUp:
            case DBDefine.e_BuffKind.RunSpeedUp:
                {
                    // Speeds are stored as a bonus over 1 and shown as a multiplier with a literal
                    // "x". For example, 0.25 shows as "x1.250".
                    float fPrevVal = m_refSkill.fValue + 1.0f;
                    float fNextVal = m_refSkill.fUpValue + 1.0f;

                    m_StatValue.text = fPrevVal.ToString("x0.000");
                    m_IncVal.text = fNextVal.ToString("x0.000");
                }
                break;

            case DBDefine.e_BuffKind.NoDamage:
                {
                    // This kind is shown as the complement of the stored value, so fValue 0.9
                    // displays "10.00%".
                    float fPrevVal = 1.0f - m_refSkill.fValue;
                    float fNextVal = 1.0f - m_refSkill.fUpValue;

                    m_StatValue.text = fPrevVal.ToString("0.00%");
                    m_IncVal.text = fNextVal.ToString("+0.00%");
                }
                break;

            case DBDefine.e_BuffKind.ExpAdd:
            case DBDefine.e_BuffKind.GoldAdd:
            case DBDefine.e_BuffKind.PowderAdd:
            case DBDefine.e_BuffKind.CriticalRateUp:
            case DBDefine.e_BuffKind.DoubleCriticalRateUp:
                m_StatValue.text = m_refSkill.fValue.ToString("0.00%");
                m_IncVal.text = m_refSkill.fUpValue.ToString("+0.00%");
                break;

            default:
                m_StatValue.text = m_refSkill.fValue.ToString("0.00%");
                m_IncVal.text = m_refSkill.fUpValue.ToString("0.00%");
                break;
        }

        // The upgrade cost is the powder requirement, with thousands separators.
        m_Cost.text = m_refSkill.ReqPowder.ToString("#,##0");
    }

    /// <summary>
    /// Rewrites only the time labels, with the remaining time and its caption, leaving stat and
    /// cost labels untouched.
    /// </summary>
    public void UpdatePassiveSkillRemainTime()
    {
        string szLabel = string.Empty;
        Helper.PutRemainTimeEx2(m_refSkill.fRemainTime, out szLabel);
        m_Time.text = szLabel;
        m_TimerLabel.text = Helper.GetUIString("Upgrade_RemainTime");
    }

    private void SetMax()
    {
        
    }

    /// <summary>
    /// Only sends the level-up request. It returns without sending when no skill is bound, the
    /// skill is at max level, or RequireCharIndex is not empty. No label is changed here.
    /// </summary>
    public void OnClickLevelUpBtn()
    {
        // 캐릭터 선택전에 다른 캐릭터 선택불가
        if (m_refSkill == null || m_refSkill.IsMaxLevel() || Singleton<MyCharacter>.Instance.RequireCharIndex != string.Empty)
            return;

        // The request names the current character's index and uses the skill kind as the skill's
        // identifier.
        Singleton<NetworkManager>.Instance.Send_PassiveLevelUp(Singleton<MyCharacter>.Instance.GetCurrentCharIndex(), m_refSkill.iKind);
	}
}

// 패시브스킬 탭
public class Character_PassiveSkillTab : MonoBehaviour
{
    /// <summary>
    /// Row template found under this tab; it serves as the pool key for both Spawn and CreatePool.
    /// </summary>
    private GameObject m_prefabUI;
    private UIGrid m_Grid;

    /// <summary>
    /// Character info the list was last built for, compared by reference to decide whether a
    /// rebuild is needed.
    /// </summary>
    ObjectDefine.BaseCharacterInfo m_Char;

    /// <summary>
    /// Set by the first UpdatePassiveList call. Until then, UpdatePassiveSkill and
    /// UpdatePassiveSkillTimer do nothing.
    /// </summary>
    public bool bInit = false;

    void Awake()
    {
        m_prefabUI = this.transform.FindChild("PassiveSkill").gameObject;

        Transform ScrollView = this.transform.FindChild("Scroll View");
        m_Grid = Helper.GetFindChildComponent<UIGrid>(ScrollView, "Grid");
	}

    void Start()
    {
        // The pool is created before the first build, because UpdatePassiveList spawns rows from
        // it.
        InitInvenUIPool();
        UpdatePassiveList();
    }

    void InitInvenUIPool()
    {
        Singleton<ObjectPoolManager>.Instance.CreatePool(e_ObjectPoolType.GUI, m_prefabUI, 10);
    }

    void ClearPassiveList()
    {
        // Children are gathered into a list before recycling, so the loop does not walk the grid
        // while Recycle acts on those objects.
        List<Transform> ChildList = new List<Transform>();
        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            ChildList.Add(m_Grid.transform.GetChild(i));
        }
			
        for (int i = 0; i < ChildList.Count; ++i)
        {
            Singleton<ObjectPoolManager>.Instance.Recycle(e_ObjectPoolType.GUI, ChildList[i].gameObject);
        }
			
        // Detaching afterwards leaves the grid with no children even if recycled rows stayed
        // parented to it.
        m_Grid.transform.DetachChildren();
        ChildList.Clear();
    }

    public void UpdatePassiveList()
    {
        // The first call always builds the list. Later calls rebuild only when MyCharacter's
        // current character info is a different object; otherwise they return without touching the
        // rows.
        if (!bInit)
        {
            m_Char = Singleton<MyCharacter>.Instance.CurrentCharInfo;
            bInit = true;
        }
        else
        {
            if (m_Char != Singleton<MyCharacter>.Instance.CurrentCharInfo)
            {
                m_Char = Singleton<MyCharacter>.Instance.CurrentCharInfo;
            }
            else
            {
                return;
            }
        }

        ClearPassiveList();

        if (m_Char.PassiveSkill.Count > 0)
        {
            GameObject Item = null;
            // One row is spawned per dictionary entry, and only the value is used.
            foreach (KeyValuePair<int, PassiveSkillDefine.PassiveSkill> PassiveItem in m_Char.PassiveSkill)
            {
                PassiveSkillDefine.PassiveSkill thisOne = PassiveItem.Value;

                Item = Singleton<ObjectPoolManager>.Instance.Spawn(e_ObjectPoolType.GUI, m_prefabUI, m_Grid.transform, Vector3.zero, Quaternion.identity);
                if (Item != null)
                {
                    // Scale is reset to one after spawning under the grid.
                    Item.transform.localScale = Vector3.one;
                    Character_PassiveSkill PassiveSkill = Item.GetComponent<Character_PassiveSkill>();
                    PassiveSkill.SetPassiveSkill(thisOne);
                }
            }
        }

        // Asks UIGrid to lay the rows out again after the children changed.
        m_Grid.repositionNow = true;
    }

    /// <summary>
    /// Scans every row and refreshes the one whose skill is this exact object. A skill not shown in
    /// the list updates nothing.
    /// </summary>
    public void UpdatePassiveSkill(PassiveSkillDefine.PassiveSkill Skill)
    {
        if (!bInit)
            return;

        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            GameObject Item = m_Grid.transform.GetChild(i).gameObject;
            Character_PassiveSkill PassiveSkillInfo = Item.GetComponent<Character_PassiveSkill>();
            if (PassiveSkillInfo != null && PassiveSkillInfo.PassiveSkill == Skill)
            {
                PassiveSkillInfo.UpdatePassiveSkillValue();
            }
        }
    }

    public void UpdatePassiveSkillTimer(PassiveSkillDefine.PassiveSkill Skill)
    {
        if (!bInit)
            return;

        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            GameObject Item = m_Grid.transform.GetChild(i).gameObject;
            Character_PassiveSkill PassiveSkillInfo = Item.GetComponent<Character_PassiveSkill>();
            if (PassiveSkillInfo != null && PassiveSkillInfo.PassiveSkill == Skill)
            {
                PassiveSkillInfo.UpdatePassiveSkillRemainTime();
            }
        }
    }
}

// 캐릭터 Info 및 패시브스킬 GUI
public class Character_UI : MonoBehaviour, IEscProcessor
{
    private Character_InfoTab m_InfoTab;
    private Character_PassiveSkillTab	m_PassiveSkillTab;
    /// <summary>
    /// Tab count, used to size the toggle array and the wiring loop. The toggles are expected under
    /// TitleImg as Caption0 and Caption1.
    /// </summary>
    private static int MaxTab = 2;
    private UIToggle[] m_Tab = new UIToggle[MaxTab];

	public bool IsShow()
	{
		return this.gameObject.activeSelf;
	}

	void Awake()
    {
        Transform TitleImg = this.transform.FindChild("TitleImg");
        for (int i = 0; i < MaxTab; ++i)
        {
            string ToggleName = Helper.GetAppendString("Caption{0}", i);
            m_Tab[i] = Helper.GetFindChildComponent<UIToggle>(TitleImg.transform, ToggleName);

            // The delegate targets OnChangeTab by name. Its two parameters are filled with the tab
            // index and the toggle, matching OnChangeTab(int, UIToggle). Set replaces the toggle's
            // existing onChange handlers.
            EventDelegate eventDelegate = new EventDelegate(this, "OnChangeTab");
            eventDelegate.parameters[0].value = i;
            eventDelegate.parameters[1].value = m_Tab[i];
            EventDelegate.Set(m_Tab[i].onChange, eventDelegate);
        }

        UILabel Caption = m_Tab[0].gameObject.GetComponent<UILabel>();
        Caption.text = Helper.GetUIString("Title_Character");

        Caption = m_Tab[1].gameObject.GetComponent<UILabel>();
        Caption.text = Helper.GetUIString("PassiveSkill_Info");

        m_InfoTab = Helper.GetFindChildComponent<Character_InfoTab>(this.transform, "InfoTab");
        m_PassiveSkillTab = Helper.GetFindChildComponent<Character_PassiveSkillTab>(this.transform, "PassiveSkillTab");

        // The window starts hidden, and Popup shows it.
        this.gameObject.SetActive(false);
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Refreshes the changed skill's row and then recomputes the info tab for that skill
    /// character's player type.
    /// </summary>
    public void UpdatePassiveSkill(PassiveSkillDefine.PassiveSkill Skill)
    {
        m_PassiveSkillTab.UpdatePassiveSkill(Skill);
        m_InfoTab.UpdateCharacterInfo((int)Skill.CharInfo.CurrentPlayerType());
    }

    public void UpdatePassiveSkillTimer(PassiveSkillDefine.PassiveSkill Skill)
    {
        m_PassiveSkillTab.UpdatePassiveSkillTimer(Skill);
    }

    public void OnClickCloseBtn()
    {
        Close();
    }

    /// <summary>
    /// Both toggles report changes, but only the one switching on acts. So each tab switch
    /// refreshes the newly shown tab once and hides the other.
    /// </summary>
    public void OnChangeTab(int ixTab, UIToggle Btn)
    {
        if (Btn.value)
        {
            switch (ixTab)
            {
                case 0: // 상태
                    {
                        m_InfoTab.gameObject.SetActive(true);
                        m_InfoTab.UpdateCharacterInfo();

                        m_PassiveSkillTab.gameObject.SetActive(false);
                    }
                    break;

                case 1: // 패시브 스킬
                    {
                        m_PassiveSkillTab.gameObject.SetActive(true);
                        m_PassiveSkillTab.UpdatePassiveList();

                        m_InfoTab.gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }

    void Update ()
    {
		
    }

	public void OnEscProcess()
	{
		// Escape is first offered to the popup manager, and the window closes only when that call
		// returns false.
		if (!Singleton<UIPopupManager>.Instance.OnEscProcess())
		{
			this.OnClickCloseBtn();
		}
	}

    public void Popup()
    {
		UI.BattlePopup.CheckActive();

		// Does nothing if the window is already visible. When showing, the passive list is
		// refreshed only if its tab is active, while the info tab is always refreshed.
		if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);

            Singleton<UIPopupManager>.Instance.PushPopupUI(this);
            {
                if(m_PassiveSkillTab.gameObject.activeSelf)
                    m_PassiveSkillTab.UpdatePassiveList();

                m_InfoTab.UpdateCharacterInfo();
            }
        }
    }

    public void Close()
    {
        // Close goes through the popup manager rather than deactivating directly; Execute is what
        // hides the object.
        Singleton<UIPopupManager>.Instance.Close(this);
    }

    void _Close()
    {
		this.gameObject.SetActive(false);
    }

	public void Execute()
    {
		_Close();
    }
}
