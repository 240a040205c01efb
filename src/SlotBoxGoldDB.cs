/*
 * Loads cost rows keyed by combo rate from the slotboxgolddb SQLite file and answers cost lookups
 * for one slot, in normal or PvP play. Init opens the file, IntQueryParsing fills the dictionary,
 * and the connection is closed before any lookup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SlotBoxGoldDB : BaseDB
{
	private SortedDictionary<int, DBDefine.SlotBoxGoldInfo> m_dicSlotBoxGold = new SortedDictionary<int, DBDefine.SlotBoxGoldInfo>();

	public SlotBoxGoldDB()
		: base()
	{
	}

	public override void Release()
	{
		base.Release();
		m_dicSlotBoxGold.Clear();
	}

	public override void Init()
	{
		base.Init();

		ReadSqliteDB("slotboxgolddb");
		
		if (DB == null)
		{
			return;
		}

		IntQueryParsing("slotboxgoldinfo");

		DB.Close();
	}

	private void IntQueryParsing(string QueryName)
	{
		SQLiteQuery qr = ReadQuery(QueryName);
		
		if (qr == null)
		{
			return;
		}

		while (qr.Step())
		{
			// A repeated combo rate keeps its first row. Columns numbered 1 to 5 fill indices 0 to
			// 4; for example, i_PVPCostCombo3 goes to iPvpCostCombo[2].
			int Index = qr.GetInteger("i_ComboRate");

			if (!m_dicSlotBoxGold.ContainsKey(Index))
			{
				DBDefine.SlotBoxGoldInfo Info = new DBDefine.SlotBoxGoldInfo();
				Info.iCostCombo[0]		= qr.GetInteger("i_CostCombo1");
				Info.iCostCombo[1]		= qr.GetInteger("i_CostCombo2");
				Info.iCostCombo[2]		= qr.GetInteger("i_CostCombo3");
				Info.iCostCombo[3]		= qr.GetInteger("i_CostCombo4");
				Info.iCostCombo[4]		= qr.GetInteger("i_CostCombo5");
				Info.iPvpCostCombo[0]	= qr.GetInteger("i_PVPCostCombo1");
				Info.iPvpCostCombo[1]	= qr.GetInteger("i_PVPCostCombo2");
				Info.iPvpCostCombo[2]	= qr.GetInteger("i_PVPCostCombo3");
				Info.iPvpCostCombo[3]	= qr.GetInteger("i_PVPCostCombo4");
				Info.iPvpCostCombo[4]	= qr.GetInteger("i_PVPCostCombo5");
				m_dicSlotBoxGold.Add(Index, Info);
			}
		}
		qr.Release();
	}

	public DBDefine.SlotBoxGoldInfo GetSlotBoxGoldInfo(int ComboRate)
	{
		DBDefine.SlotBoxGoldInfo Info;
		if (m_dicSlotBoxGold.TryGetValue(ComboRate, out Info))
		{
			return Info;
		}
		return null;
	}

	/// <summary>
	/// Returns 0 for an unknown combo rate. ixSlot indexes the cost arrays directly, and only
	/// indices 0 to 4 are filled.
	/// </summary>
	public int GetSlotBoxGold(int ComboRate, int ixSlot, bool IsPvp)
	{
        DBDefine.SlotBoxGoldInfo Info;
        if (m_dicSlotBoxGold.TryGetValue(ComboRate, out Info))
        {
			if (IsPvp)
			{
				return Info.iPvpCostCombo[ixSlot];
			}
			else
			{
				return Info.iCostCombo[ixSlot];
			}
        }
        return 0;
	}
}
