/*
 * Loads three option tables from the SetOptiondb SQLite file into lists keyed by index and serves
 * lookups by index. Init first empties all three lists through Release and then opens the
 * database. It reads the buff, set and item option tables in that order and then closes the
 * connection. Each Query method turns every row into an info object with five slot entries and
 * hands it to an Add method, which keeps the first row seen for each index. The Get methods return
 * the stored entry, or null after logging a miss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SetOptionDB : BaseDB
{
	/// <summary>
	/// All three lists are keyed by the row's i_Index, and SortedList keeps keys ascending, so
	/// enumeration follows index order.
	/// </summary>
	private SortedList<int, DBDefine.SetOptionInfo> m_slSetOptionContainer = new SortedList<int, DBDefine.SetOptionInfo>();
	private SortedList<int, DBDefine.BuffOptionInfo> m_slBuffOptionContainer = new SortedList<int, DBDefine.BuffOptionInfo>();
	private SortedList<int, DBDefine.ItemOptionInfo> m_slItemOptionContainer = new SortedList<int, DBDefine.ItemOptionInfo>();
	public SetOptionDB()
		: base()
	{
	}

	public override void Release()
	{
		base.Release();
		m_slSetOptionContainer.Clear();
		m_slBuffOptionContainer.Clear();
		m_slItemOptionContainer.Clear();
	}

	public override void Init()
	{
		// Clearing first matters on a reload: the Add methods keep the first entry per index, so
		// old entries would otherwise shadow freshly read rows.
		Release();
		ReadSqliteDB("SetOptiondb");

		// When the file cannot be opened, the lists stay empty and every Get returns null.
		if (DB == null)
		{
			return;
		}
		QueryBuffOptionTable("BuffOptionInfo");
		QuerySetOptionTable("SetOptioninfo");
		QueryItemOptionTable("ItemOptioninfo");
		DB.Close();
	}
	
	private void QueryBuffOptionTable(string tableName)
	{
		SQLiteQuery qr = ReadQuery(tableName);
		if (qr == null)
		{
			Debug.LogError(Helper.GetAppendString("{0} table is null",tableName));
			return;
		}
		
		while (qr.Step())
		{
			// The slot arrays are written by index without allocation here, so the info type must
			// already provide arrays of at least five elements.
			DBDefine.BuffOptionInfo ItemInfo = new DBDefine.BuffOptionInfo();
			ItemInfo.iIndex = qr.GetInteger("i_Index");
			for(int i = 0; i < 5; ++i)
			{
                // Slot i reads the columns suffixed with i. For example, i = 2 reads i_BuffOption2
                // and i_BuffOptionGrade2.
                ItemInfo.iBuffOption[i] = qr.GetInteger(Helper.GetAppendString("i_BuffOption{0}", i));
                ItemInfo.iBuffOptionGrade[i] = qr.GetInteger(Helper.GetAppendString("i_BuffOptionGrade{0}", i));
            }
			AddBuffOptionInfo(ItemInfo);
		}
		
	}

	private void QuerySetOptionTable(string tableName)
	{
		SQLiteQuery qr = ReadQuery(tableName);
		if (qr == null)
		{
			Debug.LogError(Helper.GetAppendString("{0} table is null", tableName));
			return;
		}
		while (qr.Step())
		{
			DBDefine.SetOptionInfo ItemInfo = new DBDefine.SetOptionInfo();
			ItemInfo.iIndex = qr.GetInteger("i_Index");
			ItemInfo.iText = qr.GetInteger("i_Text");
			ItemInfo.iSetRequire = qr.GetInteger("i_SetRequire");
			for (int i = 0; i < 5; i++)
			{
				// The unsuffixed i_Text column fills iText, while the per-slot texts come from
				// i_Text0 through i_Text4.
				ItemInfo.iSetOptionKind[i] = qr.GetInteger(Helper.GetAppendString("i_OptionKind{0}",i));
				ItemInfo.iSetOptionValue[i] = qr.GetInteger(Helper.GetAppendString("i_SetOptionValue{0}", i));
				ItemInfo.iSetOptionText[i] = qr.GetInteger(Helper.GetAppendString("i_Text{0}", i));
			}
			AddSetOptionInfo(ItemInfo);
		}
	}

	private void QueryItemOptionTable(string tableName)
	{
		SQLiteQuery qr = ReadQuery(tableName);
		if (qr == null)
		{
			Debug.LogError(Helper.GetAppendString("{0} table is null", tableName));
			return;
		}
		while (qr.Step())
		{
			DBDefine.ItemOptionInfo ItemInfo = new DBDefine.ItemOptionInfo();
			ItemInfo.iIndex = qr.GetInteger("i_Index");
			for (int i = 0; i < 5; i++)
			{
				ItemInfo.iGrade[i]				= qr.GetInteger(Helper.GetAppendString("i_Grade{0}", i));
				ItemInfo.Options[i].iType		= qr.GetInteger(Helper.GetAppendString("i_2ndOption{0}", i));
				ItemInfo.Options[i].fValue		= qr.GetFloat(Helper.GetAppendString("f_2ndOptionValue{0}", i));
			}
			AddItemOptionInfo(ItemInfo);
		}
	}
	
	/// <summary>
	/// Returns false and drops the row when the index is already stored, so the first row per
	/// i_Index wins; the callers here ignore the result.
	/// </summary>
	private bool AddBuffOptionInfo(DBDefine.BuffOptionInfo Info)
	{
		if (m_slBuffOptionContainer.ContainsKey(Info.iIndex))
		{
			return false;
		}
		m_slBuffOptionContainer.Add(Info.iIndex, Info);
		return true;
	}

	private bool AddSetOptionInfo(DBDefine.SetOptionInfo Info)
	{
		if (m_slSetOptionContainer.ContainsKey(Info.iIndex))
		{
			return false;
		}
		m_slSetOptionContainer.Add(Info.iIndex, Info);
		return true;
	}

	private bool AddItemOptionInfo(DBDefine.ItemOptionInfo Info)
	{
		if (m_slItemOptionContainer.ContainsKey(Info.iIndex))
		{
			return false;
		}
		m_slItemOptionContainer.Add(Info.iIndex, Info);
		return true;
	}

	public DBDefine.BuffOptionInfo GetBuffOption(int Index)
	{
		DBDefine.BuffOptionInfo Info;
		m_slBuffOptionContainer.TryGetValue(Index, out Info);
		// TryGetValue leaves Info null on a miss, and that null is what the caller receives.
		if (null == Info)
		{
			Debug.LogWarningFormat("{0} ItemDb에 존재하지 않음.", Index);
		}
		return Info;
	}

	public DBDefine.SetOptionInfo GetSetOption(int Index)
	{
		DBDefine.SetOptionInfo Info;
		m_slSetOptionContainer.TryGetValue(Index, out Info);
		if (null == Info)
		{
			// A missing set option is logged as an error, while the buff and item lookups log only
			// warnings.
			Debug.LogErrorFormat("{0} ItemDb에 존재하지 않음.", Index);
		}
		return Info;
	}

	public DBDefine.ItemOptionInfo GetItemOption(int Index)
	{
		DBDefine.ItemOptionInfo Info;
		m_slItemOptionContainer.TryGetValue(Index, out Info);
		if (null == Info)
		{
            Debug.LogWarningFormat("{0} ItemDb ItemOptioninfo에 존재하지 않음.", Index);
		}
		return Info;
	}
}
