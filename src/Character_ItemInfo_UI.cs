using UnityEngine;
using JsonFx.Json;
#if UNITY_ANDROID
using UnityEngine.Advertisements;
#endif

public class Character_ItemInfo_UI : MonoBehaviour
{

	public Item_InfoWindow.e_ItemInfoUIType	InfoType { get; set; }
	public ItemDefine.e_ItemLocationType ItemLocation { get; private set; }
	UISprite m_ItemGradeIcon;
	private UISprite[]		m_ItemIcon = new UISprite[4];
	UILabel					m_Grade;
	UILabel					m_ItemName;
	UIToggle				m_Lock;
	UILabel					m_ItemDesc;
	UILabel					m_RemainTime;
	UILabel					m_ReinforceLv;
	UILabel					m_EquipLabel;
	public string ItemUID { get; set; }

	ItemDefine.Equip		m_Equip;
	ItemDefine.InvenItem	m_Inven;

	private ItemLockInfo	m_LockInfo;
	public ItemLockInfo		ItemLockInfo	{ get { return m_LockInfo; } }

	public ReinforceComplete CompleteNowDlg { get; private set; }


	private static int		MaxEquipStat		= 3;
	private static int      MaxStatType			= 5;
	private static int      MaxSetEffectText	= 4;


	private EquipStatInfo[] m_EquipStats = new EquipStatInfo[MaxEquipStat];		
	private OptionStatInfo[] m_OptionStats = new OptionStatInfo[MaxStatType];
	private UILabel[]	m_SetOptionStats = new UILabel[MaxSetEffectText];

	UIToggle[]			m_StatsTab = new UIToggle[3];
	GameObject[]		m_ObjStats = new GameObject[3];

	Item_Grade	m_GradeIcon;

	UIButton				m_SellBtn;
	UIButton				m_EquipBtn;

	string					m_stringReinforce;

	bool					m_bInitLock = false;
	bool                    m_bEquiped = false;

	void Awake()
	{
		m_ItemGradeIcon		= Helper.GetFindChildComponent<UISprite>(transform, "ItemGradeIcon");
		
		
		for(int i = 0; i < 4; ++i)
		{
			m_ItemIcon[i] = Helper.GetFindChildComponent<UISprite>(transform, Helper.GetAppendString("ItemIcon{0}", i));
			m_ItemIcon[i].spriteName = string.Empty;
		}
		
		m_Grade				= Helper.GetFindChildComponent<UILabel>(transform, "GradeLabel");
		m_ItemName			= Helper.GetFindChildComponent<UILabel>(transform, "ItemName");
		m_Lock				= Helper.GetFindChildComponent<UIToggle>(transform, "Lock");
		m_ItemDesc			= Helper.GetFindChildrenComponent<UILabel>(transform, "Description");
		m_ReinforceLv		= Helper.GetFindChildComponent<UILabel>(transform, "ReinforceLabel");
		m_EquipLabel = Helper.GetFindChildComponent<UILabel>(transform, "EquipLabel");

		Transform SpecRoot	= transform.FindChild("ItemSpec");
		m_ObjStats[0] = SpecRoot.gameObject;

		for(int i = 0; i < MaxEquipStat; ++i)
		{
			string fieldname = Helper.GetAppendString("PowLabel{0}", i);
			m_EquipStats[i].m_Label = Helper.GetFindChildrenComponent<UILabel>(SpecRoot, fieldname);

			fieldname = Helper.GetAppendString("PowVal{0}", i);
			m_EquipStats[i].m_Value = Helper.GetFindChildrenComponent<UILabel>(SpecRoot, fieldname);

			fieldname = Helper.GetAppendString("PowCompare{0}", i);
			m_EquipStats[i].m_Diff	= Helper.GetFindChildrenComponent<UISprite>(SpecRoot, fieldname);
		}

		
		Transform OpRoot	= transform.FindChild("OptionSpec");
		m_ObjStats[1] = OpRoot.gameObject;

		for(int i = 0; i < MaxStatType; ++i)
		{
			string fieldname = Helper.GetAppendString("OptionVal{0}", i);
			m_OptionStats[i].m_Value = Helper.GetFindChildrenComponent<UILabel>(OpRoot, fieldname);
		}
		OpRoot.gameObject.SetActive(false);

		Transform SetOptionRoot = transform.FindChild("SetOpSpec");
		if(SetOptionRoot != null)
		{
			m_ObjStats[2] = SetOptionRoot.gameObject;
			for (int i = 0; i < MaxSetEffectText; ++i)
			{
				string fieldname = Helper.GetAppendString("OptionVal{0}", i);
				m_SetOptionStats[i] = Helper.GetFindChildrenComponent<UILabel>(SetOptionRoot, fieldname);
			}
            SetOptionRoot.gameObject.SetActive(false);
		}

	
		m_SellBtn			= Helper.GetFindChildComponent<UIButton>(transform, "SellBtn");
		Transform BtnBuff	= transform.FindChild("EquipBtn");
		if(BtnBuff != null)
		{
		}
		m_StatsTab[0]		= Helper.GetFindChildComponent<UIToggle>(transform, "OptionBtn");
		m_StatsTab[1]		= Helper.GetFindChildComponent<UIToggle>(transform, "DetailBtn");
		m_StatsTab[2]		= Helper.GetFindChildComponent<UIToggle>(transform, "SetOpBtn");

		
		for(int i = 0; i < 3; ++i)
		{
			EventDelegate ValueChangeDel = new EventDelegate(this, "OnChangeStatTab");
			ValueChangeDel.parameters[0].value = i;
			ValueChangeDel.parameters[1].value = m_StatsTab[i];
			EventDelegate.Set(m_StatsTab[i].onChange, ValueChangeDel);
		}

		if (InfoType == Item_InfoWindow.e_ItemInfoUIType.Unequip)
		{
			m_StatsTab[0].gameObject.SetActive(false);
			m_StatsTab[1].gameObject.SetActive(false);
			m_StatsTab[2].gameObject.SetActive(false);
			m_Lock.gameObject.SetActive(false);
        }
        else
		{
			m_Lock.gameObject.SetActive(true);
		}
		m_GradeIcon = Helper.GetFindChildComponent<Item_Grade>(transform, "GradeIcon");
		SetUIString();
    }

	void SetUIString()
	{
		UILabel SellLabel = Helper.GetFindChildComponent<UILabel>(m_SellBtn.transform, "SellLabel");
		if (SellLabel != null)
		{
			SellLabel.text = Helper.GetUIString("Shop_Sell");
		}
    }



	#region Common
	public void ChangeStatTab(int ixTab)
	{
		m_StatsTab[ixTab].value = true;
        OnChangeStatTab(ixTab, m_StatsTab[ixTab]);
	}
	public void ClearEquipStats(bool bOnlyValue = false)
	{
		for(int i = 0; i < MaxEquipStat; ++i)
		{
			m_EquipStats[i].m_Value.text = string.Empty;
			m_EquipStats[i].m_Diff.spriteName = string.Empty;
			if (!bOnlyValue)
			{
				m_EquipStats[i].m_Label.text = string.Empty;
			}
		}
	}

	public void OnClickItemSpec()
	{
		if (m_Inven != null)
		{
			if(!m_Inven.BaseInfo.bEquipable)
				return;
			
			ItemDefine.Equip Equip = m_Inven.BaseInfo as ItemDefine.Equip;
            
        }
		Singleton<SoundManager>.Instance.UIClickSound();
	}

	public void OnChangeStatTab(int ixTab, UIToggle TglBtn)
	{
		if(TglBtn.value)
		{
			switch((e_EquipInfoTabType)ixTab)
			{
				case e_EquipInfoTabType.Option:
					{
						m_ObjStats[1].gameObject.SetActive(true);
						m_ObjStats[2].gameObject.SetActive(false);
						m_ItemDesc.gameObject.SetActive(false);
					}
					break;
				case e_EquipInfoTabType.Detail:
					{
						m_ObjStats[1].gameObject.SetActive(false);
						m_ObjStats[2].gameObject.SetActive(false);
						m_ItemDesc.gameObject.SetActive(true);
					}
					break;	
				 case e_EquipInfoTabType.SetOption:
				 	{
					   m_ObjStats[2].gameObject.SetActive(true);
					   m_ObjStats[1].gameObject.SetActive(false);
					   m_ItemDesc.gameObject.SetActive(false);
					}
					break;
			}
            if (InfoType == Item_InfoWindow.e_ItemInfoUIType.InInven)
            {
                UI.ItemWindow.EquipInfo.ChangeStatTab(ixTab);
            }
        }
	}

	// 장착 버튼
	public void OnClickEquip()
	{
		if(ItemLocation == ItemDefine.e_ItemLocationType.Equip)
		{
			Debug.Log("이큅에서 누른 경우 무시");
			return;
		}

		if(m_Inven != null)
		{
			Singleton<SoundManager>.Instance.UIClickSound();
			if(m_Inven.BaseInfo.bEquipable)
			{
				ItemDefine.Equip ItemInfo = m_Inven.BaseInfo as ItemDefine.Equip;

				ObjectDefine.BaseCharacterInfo CharInfo = UI.EquipInven.GetCurrentUIChar();

				DBDefine.CommonItemInfo DBinfo = Singleton<TableManager>.Instance.GetItemInfo(ItemInfo.TableIndex);
				if ((DBinfo.iUseType != 0) && (DBinfo.iUseType != CharInfo.GetChracterType()))
				{
					UI.Panel_Dialog.SetInfo("", Helper.GetUIString("InvaildUseType"), true);
					return;
				}

				if (NetworkManager.IsConnectServer)
				{
					Singleton<NetworkManager>.Instance.Send_EquipItem(CharInfo.CharacterUID, (int)ItemInfo.EquipType, m_Inven.BaseInfo.strUID);
				}
                else
				{
					CharInfo.EquipSlot((int)ItemInfo.EquipType, m_Inven.BaseInfo.strUID);
				}
			}
			else
			{
				string notice = Helper.GetUIString("CannotEquipItem");
				UI.Panel_Dialog.SetInfo("", notice, true);
			}
        }
	}

	ItemDefine.Equip GetCurrentEquip()
	{
		if(m_Inven != null)
		{
			if (m_Inven.BaseInfo.bEquipable)
			{
				return m_Inven.BaseInfo as ItemDefine.Equip;
			}
		}
		else if(m_Equip != null)
		{
			return m_Equip;
		}
		return null;
	}

	public void OnChangeLockBtn()
	{
		m_SellBtn.isEnabled = !m_bEquiped && !m_Lock.value;
    }

	// 멀티 잠금 버튼
	void SetLock()
	{
		if (m_bInitLock != m_Lock.value)
		{
			m_LockInfo.sUID		= ItemUID;
			m_LockInfo.Lock		= m_Lock.value;
			m_LockInfo.Location = ItemLocation;

			Singleton<NetworkManager>.Instance.Send_LockItems();

			m_bInitLock = m_Lock.value;
		}
	}

	void OnChangeItem()
	{
		ItemUID = string.Empty;

		m_Equip	= null;
		m_Inven	= null;
	}

	public void Close()
	{
		SetLock();
		ItemUID = string.Empty;

		m_Equip	= null;
		m_Inven	= null;
	}

	public void OnClickSell()
	{
		if(UI.CompleteNowDlg != null)
		{
			UI.CompleteNowDlg.ShowSell(GetCurrentEquip());
			Singleton<SoundManager>.Instance.UIClickSound();
		}
	}

	// DB
	public void SetItemDBInfo(DBDefine.CommonItemInfo DBInfo, ItemDefine.CommonItem ItemInfo)
	{
		string strItemDesc = (DBInfo != null) ? Singleton<TableManager>.Instance.GetStringInfo(DBInfo.iText) : string.Empty;
        if (string.IsNullOrEmpty(strItemDesc))
		{
            m_ItemDesc.text = string.Empty;
		}
		else
		{
		    m_ItemDesc.text = strItemDesc;
		}
		int Grade;
		if (ItemInfo != null)
		{
			Grade = ItemInfo.Grade;
			int Reinforce = ItemInfo.Level - 1;
			bool bEnRf = (Reinforce > 0);
			m_ReinforceLv.gameObject.SetActive(bEnRf);
			if (bEnRf)
			{
				m_ReinforceLv.text = Helper.GetAppendString("+{0}", Reinforce);
			}
		}
		else
		{
			Grade = DBInfo.iGrade;
			switch ((ItemDefine.e_SetItemPrefix)(DBInfo.iIndex / 10000000))
            {
                case ItemDefine.e_SetItemPrefix.Sky: // 상급장비
					{
						m_ItemDesc.text = Helper.GetUIString("Item_UpperDesc");
					}
					break;
				case ItemDefine.e_SetItemPrefix.Balanced:
					{
						m_ItemDesc.text = Helper.GetUIString("Item_BalanceDesc");
					}
					break;
				case ItemDefine.e_SetItemPrefix.Earth:
					{
						m_ItemDesc.text = Helper.GetUIString("Item_LowerDesc");
					}
					break;
				default:
					{
						m_ItemDesc.text = string.Empty;
					}
					break;
			}
			m_ReinforceLv.gameObject.SetActive(false);

			string strRandomOption = string.Empty;
			DBDefine.BuffOptionInfo Buff = Singleton<TableManager>.Instance.GetBuffOption(DBInfo.iBuffOptionMin);
			if(Buff != null)
			{
				strRandomOption = Helper.GetAppendString(Helper.GetUIString("Shop_RandomOption"), 3);
			}
			m_ItemDesc.text = Helper.GetAppendString("{0}\n{1}", m_ItemDesc.text, strRandomOption);
		}
		m_Grade.text = Helper.GetUIString(Helper.GetAppendString("Item_Grade{0}", Grade));
		m_ItemGradeIcon.spriteName	= Helper.GetAppendString("Icon_Grade_{0}",Grade);



		int					ixSprite = DBInfo.iKind - 1;
		m_ItemIcon[ixSprite].spriteName = DBInfo.sSIcon;
		m_ItemIcon[ixSprite].gameObject.SetActive(true);
		
		for(int i = 0; i < 4; ++i)
		{
			if(i == ixSprite)
				continue;
			m_ItemIcon[i].gameObject.SetActive(false);
		}

		string strItemName = Singleton<TableManager>.Instance.GetStringInfo(DBInfo.iName);
		if(string.IsNullOrEmpty(strItemName))
        {
            m_ItemName.text = string.Empty;
        }
        else
        {
            m_ItemName.text = strItemName;
        }
        
    }

	void ClearItemInfo()
	{
		m_ItemDesc.text = string.Empty;
		m_ReinforceLv.gameObject.SetActive(false);

		m_ReinforceLv.text = string.Empty;
		m_ItemDesc.text = string.Empty;
		m_Grade.text = string.Empty;
		m_ItemGradeIcon.spriteName	= string.Empty;
		
		for(int i = 0; i < 4; ++i)
		{
			m_ItemIcon[i].gameObject.SetActive(false);
		}

		m_ItemName.text = string.Empty;
    }

	void SetCommonItemInfo(DBDefine.CommonItemInfo DBInfo, ItemDefine.CommonItem ItemInfo, bool bDiff = false)
	{
		SetItemDBInfo(DBInfo, ItemInfo);

		ItemUID = ItemInfo.strUID;

		// Equip
		if(ItemInfo.bEquipable)
		{
			
			DBDefine.ItemVarInfo DBItemVarInfo = Singleton<TableManager>.Instance.GetItemVarInfo(DBInfo.iItemVarIdx);
			
			m_GradeIcon.SetGrade(ItemInfo.Grade, ItemInfo.GradeLimit);

			ItemDefine.ItemBaseStats ItemMaxStat;

			ObjectDefine.BaseCharacterInfo	CharInfo = null;
			if(UI.EquipInven != null)
			{
				CharInfo = UI.EquipInven.GetCurrentUIChar();
			}
			else
			{
				CharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
			}

			switch(ItemInfo.StatType)
			{
				case ItemDefine.e_ItemStatType.Weapon:
					{
						ItemDefine.EquipWeapon Equip = ItemInfo as ItemDefine.EquipWeapon;
                        ItemDefine.EquipWeapon CurEquip = CharInfo.EquipItem[(int)Equip.EquipType] as ItemDefine.EquipWeapon;
						if (Equip != null)
						{
							Equip.CalcFirstStatsMax(DBInfo, DBItemVarInfo, out ItemMaxStat);

							DBDefine.StatsVarInfo Stat = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));
							float MaxVal = Stat.fAtkUpvar * ItemMaxStat.Str * ItemMaxStat.Dex;
							long Maximum = (long)Mathf.Floor(MaxVal);
							MaxVal = ItemMaxStat.Str * Stat.fAtkDownvar;
							MaxVal *= ItemMaxStat.Dex;
							long Minimum = (long)Mathf.Floor(MaxVal);

							MaxVal = ItemMaxStat.Luc * Stat.fCrivar;
							SetStatInfo(0, Helper.GetUIString("Stat_AtkUpper"), Equip.StatInfo.UpperAtk.ToString("#,##0"), Maximum.ToString("#,##0"), false);
							SetStatInfo(1, Helper.GetUIString("Stat_AtkLower"), Equip.StatInfo.LowerAtk.ToString("#,##0"), Minimum.ToString("#,##0"), false);
							SetStatInfo(2, Helper.GetUIString("Stat_Critical"), Equip.StatInfo.Critical.ToString("0.00%"), MaxVal.ToString("0.00%"), false);


							if (CurEquip == null)
							{
                                SetStatDiff(0, CompareStatValue(0, Equip.StatInfo.UpperAtk));
                                SetStatDiff(1, CompareStatValue(0, Equip.StatInfo.LowerAtk));
                                SetStatDiff(2, CompareStatValue(0f, Equip.StatInfo.Critical));
							}
							else
							{
								if (bDiff)
								{
									SetStatDiff(0, CompareStatValue(CurEquip.StatInfo.UpperAtk, Equip.StatInfo.UpperAtk));
									SetStatDiff(1, CompareStatValue(CurEquip.StatInfo.LowerAtk, Equip.StatInfo.LowerAtk));
									SetStatDiff(2, CompareStatValue(CurEquip.StatInfo.Critical, Equip.StatInfo.Critical));
								}
								else
								{
									SetStatDiff(0, UIDefine.eDiffState.Equal);
									SetStatDiff(1, UIDefine.eDiffState.Equal);
									SetStatDiff(2, UIDefine.eDiffState.Equal);
								}
							}
						}
					}
					break;
				case ItemDefine.e_ItemStatType.ArmorUpper:
                    {
						ItemDefine.EquipArmorUpper Equip = ItemInfo as ItemDefine.EquipArmorUpper;
                        ItemDefine.EquipArmorUpper CurEquip = CharInfo.EquipItem[(int)Equip.EquipType] as ItemDefine.EquipArmorUpper;
						if (Equip != null)
						{
							Equip.CalcFirstStatsMax(DBInfo, DBItemVarInfo, out ItemMaxStat);

							DBDefine.StatsVarInfo Stat = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));
							float fMaxVal = ItemMaxStat.Dur * Stat.fDefUpvar;
							fMaxVal *= ItemMaxStat.Luc;
							long MaxDef = (long)Mathf.Floor(fMaxVal);
							fMaxVal = (ItemMaxStat.Dex + ItemMaxStat.Luc) * Stat.fEvaupvar;

							SetStatInfo(0, Helper.GetUIString("Stat_DefUpper"), Equip.StatInfo.Def.ToString("#,##0"), MaxDef.ToString("#,##0"), false);
							SetStatInfo(1, Helper.GetUIString("Stat_GrdUpper"), Equip.StatInfo.DefProb.ToString("0.00%"), fMaxVal.ToString("0.00%"), false);
                            ClearStatInfo(2);

							if (CurEquip == null)
							{
								SetStatDiff(0, CompareStatValue((ulong)0, Equip.StatInfo.Def));
								SetStatDiff(1, CompareStatValue(0f, Equip.StatInfo.DefProb));
							}
							else
							{
								if (bDiff)
								{
									SetStatDiff(0, CompareStatValue(CurEquip.StatInfo.Def, Equip.StatInfo.Def));
									SetStatDiff(1, CompareStatValue(CurEquip.StatInfo.DefProb, Equip.StatInfo.DefProb));
								}
								else
								{
									SetStatDiff(0, UIDefine.eDiffState.Equal);
									SetStatDiff(1, UIDefine.eDiffState.Equal);
								}
							}
							SetStatDiff(2, UIDefine.eDiffState.Equal);
						}
					}
					break;
				case ItemDefine.e_ItemStatType.ArmorLower:
                    {
						ItemDefine.EquipArmorLower Equip = ItemInfo as ItemDefine.EquipArmorLower;
						ItemDefine.EquipArmorLower CurEquip = CharInfo.EquipItem[(int)Equip.EquipType] as ItemDefine.EquipArmorLower;
						if (Equip != null)
						{
							Equip.CalcFirstStatsMax(DBInfo, DBItemVarInfo, out ItemMaxStat);

							DBDefine.StatsVarInfo Stat = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));
							float fMaxVal = Stat.fDefDownvar  * ItemMaxStat.Dur;
							fMaxVal *= ItemMaxStat.Luc;
							long MaxDef = (long)Mathf.Floor(fMaxVal);
							fMaxVal = (ItemMaxStat.Dex + ItemMaxStat.Luc) * Stat.fEvadnvar;

							SetStatInfo(0, Helper.GetUIString("Stat_DefLower"), Equip.StatInfo.Def.ToString("#,##0"), MaxDef.ToString("#,##0"), false);
							SetStatInfo(1, Helper.GetUIString("Stat_GrdLower"), Equip.StatInfo.DefProb.ToString("0.00%"), fMaxVal.ToString("0.00%"), false);
							ClearStatInfo(2);
							SetStatDiff(2, UIDefine.eDiffState.Equal);
							if (CurEquip == null)
							{
								SetStatDiff(0, CompareStatValue((ulong)0, Equip.StatInfo.Def));
								SetStatDiff(1, CompareStatValue(0f, Equip.StatInfo.DefProb));
							}
							else
							{
								if (bDiff)
								{
									SetStatDiff(0, CompareStatValue(CurEquip.StatInfo.Def, Equip.StatInfo.Def));
									SetStatDiff(1, CompareStatValue(CurEquip.StatInfo.DefProb, Equip.StatInfo.DefProb));
								}
								else
								{
									SetStatDiff(0, UIDefine.eDiffState.Equal);
									SetStatDiff(1, UIDefine.eDiffState.Equal);
								}
							}
						}

					}
					break;
				case ItemDefine.e_ItemStatType.Outfit:
					{
						ItemDefine.EquipOutfit Equip = ItemInfo as ItemDefine.EquipOutfit;
						if (Equip != null)
						{
							Equip.CalcFirstStatsMax(DBInfo, DBItemVarInfo, out ItemMaxStat);

							DBDefine.StatsVarInfo Stat = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));

							float MaxVal = ItemMaxStat.Luc * Stat.fDefUpvar;
							long MaxUpperDef = (long)Mathf.Floor(ItemMaxStat.Dur * MaxVal);
							MaxVal = ItemMaxStat.Luc * Stat.fDefDownvar;
							long MaxLowerDef = (long)Mathf.Floor(ItemMaxStat.Dur * MaxVal);

							SetStatInfo(0, Helper.GetUIString("Stat_DefUpper"), Equip.StatInfo.UpperDef.ToString("#,##0"), MaxUpperDef.ToString("#,##0"), false);
							SetStatInfo(1, Helper.GetUIString("Stat_DefLower"), Equip.StatInfo.LowerDef.ToString("#,##0"), MaxLowerDef.ToString("#,##0"), false);
							ClearStatInfo(2);
							SetStatDiff(2, UIDefine.eDiffState.Equal);

							ItemDefine.EquipOutfit ArmorInfo = CharInfo.EquipItem[(int)ItemDefine.e_EquipPartType.Outfit] as ItemDefine.EquipOutfit;
							if (ArmorInfo == null)
							{
								SetStatDiff(0, CompareStatValue((ulong)0, Equip.StatInfo.UpperDef));
								SetStatDiff(1, CompareStatValue((ulong)0, Equip.StatInfo.LowerDef));
							}
							else
							{
								if (bDiff)
								{
									SetStatDiff(0, CompareStatValue(ArmorInfo.StatInfo.UpperDef, Equip.StatInfo.UpperDef));
									SetStatDiff(1, CompareStatValue(ArmorInfo.StatInfo.LowerDef, Equip.StatInfo.LowerDef));

								}
								else
								{
									SetStatDiff(0, UIDefine.eDiffState.Equal);
									SetStatDiff(1, UIDefine.eDiffState.Equal);

								}
							}
						}
					}
					break;
                case ItemDefine.e_ItemStatType.Ring:
                    {
                        ItemDefine.EquipRing CurEquip = CharInfo.EquipItem[(int)ItemDefine.e_EquipPartType.Ring] as ItemDefine.EquipRing;
                        ItemDefine.EquipRing Ring = ItemInfo as ItemDefine.EquipRing;
                        if (Ring != null)
                        {
                            Ring.CalcFirstStatsMax(DBInfo, DBItemVarInfo, out ItemMaxStat);

                            DBDefine.StatsVarInfo Stat = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));
							float fMaxVal = ItemMaxStat.Dur * Stat.fHpvar2;
							long MaxHP = (long)Mathf.Floor(ItemMaxStat.Str * fMaxVal);
							fMaxVal = (ItemMaxStat.Dex + ItemMaxStat.Luc) * Stat.fEvaupvar;
							float fUpperMaxGrd = fMaxVal;
							fMaxVal = (ItemMaxStat.Dex + ItemMaxStat.Luc) * Stat.fEvadnvar;
							float fLowerMaxGrd = fMaxVal;

							SetStatInfo(0, "HP", Ring.StatInfo.HP.ToString("#,##0"), MaxHP.ToString("#,##0"), false);
							SetStatInfo(1, Helper.GetUIString("Stat_GrdUpper"), Ring.StatInfo.UpperDefProb.ToString("0.00%"), fUpperMaxGrd.ToString("0.00%"), false);
							SetStatInfo(2, Helper.GetUIString("Stat_GrdLower"), Ring.StatInfo.LowerDefProb.ToString("0.00%"), fLowerMaxGrd.ToString("0.00%"), false);
							if (CurEquip == null)
							{
								SetStatDiff(0, CompareStatValue(0f, (float)Ring.StatInfo.HP));
								SetStatDiff(1, CompareStatValue(0f, Ring.StatInfo.UpperDefProb));
								SetStatDiff(2, CompareStatValue(0f, Ring.StatInfo.LowerDefProb));
							}
							else
							{
								if (bDiff)
								{
									SetStatDiff(0, CompareStatValue((float)CurEquip.StatInfo.HP, (float)Ring.StatInfo.HP));
                                    SetStatDiff(1, CompareStatValue(CurEquip.StatInfo.UpperDefProb, Ring.StatInfo.UpperDefProb));
                                    SetStatDiff(2, CompareStatValue(CurEquip.StatInfo.LowerDefProb, Ring.StatInfo.LowerDefProb));
                                }
                                else
								{
									SetStatDiff(0, UIDefine.eDiffState.Equal);
									SetStatDiff(1, UIDefine.eDiffState.Equal);
									SetStatDiff(2, UIDefine.eDiffState.Equal);
								}
							}
						}
					}
					break;
				case ItemDefine.e_ItemStatType.Amulet:
					{
						ItemDefine.EquipAmulet CurEquip = CharInfo.EquipItem[(int)ItemDefine.e_EquipPartType.Amulet] as ItemDefine.EquipAmulet;
						ItemDefine.EquipAmulet Amulet = ItemInfo as ItemDefine.EquipAmulet;

                        if (Amulet != null)
						{
							Amulet.CalcFirstStatsMax(DBInfo, DBItemVarInfo, out ItemMaxStat); 

							DBDefine.StatsVarInfo Stat = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));
							float MaxVal = ItemMaxStat.Str * Stat.fAtkUpvar ;
							MaxVal *= ItemMaxStat.Dex;
							long Maximum = (long)Mathf.Floor(MaxVal);
							MaxVal = ItemMaxStat.Str * Stat.fAtkDownvar;
							MaxVal *= ItemMaxStat.Dex;
							long Minimum = (long)Mathf.Floor(MaxVal);

							MaxVal = ItemMaxStat.Luc * Stat.fDcrivar;
							SetStatInfo(0, Helper.GetUIString("Stat_AtkUpper"), Amulet.StatInfo.UpperAtk.ToString("#,##0"), Maximum.ToString("#,##0"), false);
							SetStatInfo(1, Helper.GetUIString("Stat_AtkLower"), Amulet.StatInfo.LowerAtk.ToString("#,##0"), Minimum.ToString("#,##0"), false);
							SetStatInfo(2, Helper.GetUIString("Stat_DoubleCritical"), Amulet.StatInfo.DoubleCritical.ToString("0.00%"), MaxVal.ToString("0.00%"), false);


							if (CurEquip == null)
							{
								SetStatDiff(0, CompareStatValue(0ul, Amulet.StatInfo.UpperAtk));
								SetStatDiff(1, CompareStatValue(0ul, Amulet.StatInfo.LowerAtk));
								SetStatDiff(2, CompareStatValue(0f, Amulet.StatInfo.DoubleCritical));
							}
							else
							{
								if (bDiff)
								{
									SetStatDiff(0, CompareStatValue(CurEquip.StatInfo.UpperAtk, Amulet.StatInfo.UpperAtk));
									SetStatDiff(1, CompareStatValue(CurEquip.StatInfo.LowerAtk, Amulet.StatInfo.LowerAtk));
									SetStatDiff(2, CompareStatValue(CurEquip.StatInfo.DoubleCritical, Amulet.StatInfo.DoubleCritical));
								}
								else
								{
									SetStatDiff(0, UIDefine.eDiffState.Equal);
									SetStatDiff(1, UIDefine.eDiffState.Equal);
									SetStatDiff(2, UIDefine.eDiffState.Equal);
								}
							}
						}
					}
					break;
			}

		}
		// Consume
		else
		{
			ClearEquipStats(false);
		}
		m_bInitLock = m_Lock.value = ItemInfo.bLock;
	}
	#endregion

	#region Upgrade
	public void StartUpgradeItem(ItemDefine.Equip equip)
	{
		if(equip.Mode != ItemDefine.e_UpgradeMode.None)
		{

			m_ItemDesc.text = string.Empty;
		}
	}

	void SetUpgradeItemInfo(ItemDefine.Equip equip, DBDefine.CommonItemInfo DBInfo)
	{

	}
	#endregion

	#region EquipInfo
	public void SetItemInfo(ItemDefine.Equip Equip, bool bEquiped, bool bDiff)
	{
		if (m_Equip != Equip)
		{
			OnChangeItem();
		}
		m_Equip = Equip;
        m_bEquiped = bEquiped;

		if (bEquiped)
		{
			ItemLocation = ItemDefine.e_ItemLocationType.Equip;
		}
		else
		{
			ItemLocation = ItemDefine.e_ItemLocationType.Inventory;
		}
			
		if (m_Equip != null)
		{
			DBDefine.CommonItemInfo DBInfo = Singleton<TableManager>.Instance.GetItemInfo(m_Equip.TableIndex);
			
			SetCommonItemInfo(DBInfo, m_Equip, bDiff);

            m_SellBtn.isEnabled = !bEquiped && !m_Lock.value;

            if (bEquiped)
            {
				m_EquipLabel.text = Helper.GetUIString("Item_OnEquip");
            }
			else
			{
				m_EquipLabel.text = string.Empty;
			}
        }
		else
		{
			ClearItemInfo();
			ClearEquipStats(false);
			m_GradeIcon.Clear();

            m_SellBtn.isEnabled = false;
            m_EquipLabel.text = string.Empty;
		}

		SetItemOption();
		SetEffectOption();
    }

	void EnableBtns(bool bEnable = true)
	{
    }
    #endregion


    #region InvenInfo
	public void SetItemInfo(ItemDefine.InvenItem Item)
	{
		if (m_Inven != Item)
		{
			OnChangeItem();
		}

		m_Inven = Item;

		DBDefine.CommonItemInfo DBInfo = Singleton<TableManager>.Instance.GetItemInfo(m_Inven.BaseInfo.TableIndex);
		SetCommonItemInfo(DBInfo, m_Inven.BaseInfo, true);

		ItemDefine.Equip CurEquip = m_Inven.BaseInfo as ItemDefine.Equip;
		if(CurEquip != null)
		{
			m_Equip = CurEquip;
		}
	}
	#endregion

	void Open(bool Modal = true)
	{
		
	}
	 #region Basic

	public void ClearStatInfo(int i)
	{
		m_EquipStats[i].m_Label.text = string.Empty;
		m_EquipStats[i].m_Value.text = string.Empty;
	}

	public void SetStatInfo(int i, string Label, string Value, string MaxVal, bool bRange = false)
	{
		m_EquipStats[i].m_Label.text = Label;
		m_EquipStats[i].m_Value.text = Helper.GetAppendString("{0} {1} {2}", Value, bRange ? "~" : "/", MaxVal);
	}

	public void SetStatDiff(int i, UIDefine.eDiffState Diff = UIDefine.eDiffState.Equal)
	{
		switch(Diff)
		{
			case UIDefine.eDiffState.Equal :
				m_EquipStats[i].m_Diff.spriteName	= string.Empty; break;
			case UIDefine.eDiffState.Low :
				m_EquipStats[i].m_Diff.spriteName	= "CR_arrow_b"; break;
			case UIDefine.eDiffState.High :
				m_EquipStats[i].m_Diff.spriteName	= "CR_arrow_r"; break;			
		}
	}

	public static UIDefine.eDiffState CompareStatValue(ulong CharVal, ulong InvVal)
	{
		UIDefine.eDiffState iDefine = UIDefine.eDiffState.Equal;
		if(CharVal < InvVal)
		{
			iDefine = UIDefine.eDiffState.High;
		}
		else if(CharVal > InvVal)
		{
			iDefine = UIDefine.eDiffState.Low;
		}
		return iDefine;
	}
	
	public static UIDefine.eDiffState CompareStatValue(float CharVal, float InvVal)
	{
		UIDefine.eDiffState iDefine = UIDefine.eDiffState.Equal;
		if(Mathf.Abs(CharVal - InvVal) > float.Epsilon)
		{
			if(CharVal < InvVal)
			{
				iDefine = UIDefine.eDiffState.High;
			}
			else if(CharVal > InvVal)
			{
				iDefine = UIDefine.eDiffState.Low;
			}
		}
		return iDefine;
	}


	// 옵션
	public void SetItemOption()
	{
		if(m_Equip == null || m_Equip.Option.DBInfo == null)
		{
			for(int i = 0; i < MaxStatType; ++i)
			{
				m_OptionStats[i].m_Value.text = string.Empty;
			}
			return; 
		}


		for(int i = 0; i < MaxStatType; ++i)
		{
			int iGrade = m_Equip.Option.DBInfo.iGrade[i];
			if(m_Equip.Grade >= iGrade && iGrade > 0)
			{
				m_OptionStats[i].m_Value.text = ItemHelper.GetItemOptionString(m_Equip, i);
			}
			else
			{
				m_OptionStats[i].m_Value.text = string.Empty;
			}
		}
	}

	public void ClearSetEffectOption()
	{
		for (int i = 0; i < MaxSetEffectText; ++i)
		{
			m_SetOptionStats[i].text = string.Empty;
		}
	}

	public void SetEffectOption()
	{
		if (m_Equip == null)
		{
			ClearSetEffectOption();
			return;
		}

		ClearSetEffectOption();
		int iCheckFirst = 0;
		DBDefine.SetOptionInfo setInfo = null;

		ObjectDefine.BaseCharacterInfo CharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;

		int equipPrefix = m_Equip.TableIndex / 10000000;
		switch((ItemDefine.e_SetItemPrefix)equipPrefix)
		{
			case ItemDefine.e_SetItemPrefix.Sky:
				{
					setInfo = Singleton<TableManager>.Instance.GetSetOption(660000000);
					m_SetOptionStats[iCheckFirst++].text = Helper.GetAppendString(Singleton<TableManager>.Instance.GetStringInfo(setInfo.iText), CharInfo.SetCount[0]);
				}
				break;
			case ItemDefine.e_SetItemPrefix.Balanced:
				{
					setInfo = Singleton<TableManager>.Instance.GetSetOption(661000000);
					m_SetOptionStats[iCheckFirst++].text = Helper.GetAppendString(Singleton<TableManager>.Instance.GetStringInfo(setInfo.iText), CharInfo.SetCount[1]);
				}
				break;
			case ItemDefine.e_SetItemPrefix.Earth:
				{
					setInfo = Singleton<TableManager>.Instance.GetSetOption(662000000);
					m_SetOptionStats[iCheckFirst++].text = Helper.GetAppendString(Singleton<TableManager>.Instance.GetStringInfo(setInfo.iText), CharInfo.SetCount[2]);
				}
				break;
		}

		if(setInfo != null)
		{
			int iText = setInfo.iSetOptionValue[0] / 100;
			m_SetOptionStats[iCheckFirst].text = Helper.GetAppendString(Singleton<TableManager>.Instance.GetStringInfo(setInfo.iSetOptionText[0]), iText);
			Color textColor = Color.white;
			if(CharInfo.SetOptionInfo[0] != null && CharInfo.SetOptionInfo[0].iIndex == setInfo.iIndex)
			{
				if(CharInfo.PrefixSetEffect != ItemDefine.e_SetItemPrefix.Balanced)
				{
					textColor = Color.yellow;
				}
				else if(Singleton<MyAccount>.Instance.HaveComoboMaxRate(3))
				{
					textColor = Color.yellow;
				}
			}
			m_SetOptionStats[0].color = textColor;
			m_SetOptionStats[1].color = textColor;
			++iCheckFirst;
		}

		bool bHaveSetOption = false;

		int iCheckSecond = iCheckFirst;

		DBDefine.CommonItemInfo DBInfo = Singleton<TableManager>.Instance.GetItemInfo(m_Equip.TableIndex);
		if(DBInfo.iSetOption != 0)
		{
			setInfo = Singleton<TableManager>.Instance.GetSetOption(DBInfo.iSetOption);
			if(setInfo != null && m_Equip.GradeLimit == 7)
			{
				int nameSetCount = CharInfo.GetNameSetCount(DBInfo.iSetOption);
				m_SetOptionStats[iCheckFirst++].text = Helper.GetAppendString(Singleton<TableManager>.Instance.GetStringInfo(setInfo.iText), nameSetCount);

				int iText = setInfo.iSetOptionValue[0] / 100;
				m_SetOptionStats[iCheckFirst++].text = Helper.GetAppendString(Singleton<TableManager>.Instance.GetStringInfo(setInfo.iSetOptionText[0]), iText);

				var temp = Color.white;
				if(CharInfo.SetOptionInfo[1] != null && CharInfo.SetOptionInfo[1].iIndex == DBInfo.iSetOption)
				{
					temp = Color.green;
				}
				m_SetOptionStats[iCheckSecond].color = temp;
				m_SetOptionStats[iCheckSecond + 1].color = temp;
			}
			else
			{
				bHaveSetOption = true;
			}
		}
		else
		{
			bHaveSetOption = true;
		}

		if(bHaveSetOption)
		{
			m_SetOptionStats[iCheckSecond].text = string.Empty;
			m_SetOptionStats[iCheckSecond + 1].text = string.Empty;
		}
	}

	public void ApplyLockData()
	{
		ObjectDefine.BaseCharacterInfo CharInfo = UI.EquipInven.GetCurrentUIChar();
		if (m_LockInfo.Location == ItemDefine.e_ItemLocationType.Equip)
		{
			ItemDefine.Equip Equip = CharInfo.GetEquipment(m_LockInfo.sUID);
			Equip.bLock = m_LockInfo.Lock;
		}
		else
		{
			CharInventory Inven = Singleton<MyInventory>.Instance.GetInventory(CharInfo.CharacterUID);
			ItemDefine.InvenItem LockItem = Inven.GetItem(m_LockInfo.sUID);
			if (LockItem != null)
			{
				LockItem.BaseInfo.bLock = m_LockInfo.Lock;
			}
		}
	}
	#endregion

}
