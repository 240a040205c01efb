using System;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class ComboLevelDB : BaseDB
{
	SortedDictionary<int, DBDefine.ComboLevelInfo> m_dicComboLevel = new SortedDictionary<int, DBDefine.ComboLevelInfo>();

	public ComboLevelDB() { }

	public override void Release() {
		base.Release();
		m_dicComboLevel.Clear();
	}

	public override void Init() {
		base.Init();
		ReadSqliteDB("ComboLvdb");
		if (DB == null) return;
		ParsingQuery("ComboLvinfo01");
		ParsingQuery("ComboLvinfo02");
		ParsingQuery("ComboLvinfo03");
		DB.Close();
	}

	void ParsingQuery(string QueryName) {
		SQLiteQuery ResultQuery = ReadQuery(QueryName);
		if (ResultQuery == null) {
			UnityEngine.Debug.LogErrorFormat("{0} table is null", QueryName);
			return;
		}
		while (ResultQuery.Step()) {
			DBDefine.ComboLevelInfo tempComboLeveinfo = new DBDefine.ComboLevelInfo();
			tempComboLeveinfo.iIndex = ResultQuery.GetInteger("i_Index");

			for (int i = 0; i < 5; ++i) {
				string strColumnName = Helper.GetAppendString("i_Combo{0}", i.ToString());
				tempComboLeveinfo.iComboIndex[i] = ResultQuery.GetInteger(strColumnName);

				strColumnName = Helper.GetAppendString("f_ComboProbability{0}", i.ToString());
				tempComboLeveinfo.fUseRate[i] = ResultQuery.GetFloat(strColumnName);
			}
			

			AddInfo(tempComboLeveinfo);
		}
		ResultQuery.Release();
	}
	private bool AddInfo(DBDefine.ComboLevelInfo Info) {
		if (m_dicComboLevel.ContainsKey(Info.iIndex)) {
			return false;
		}
		m_dicComboLevel.Add(Info.iIndex, Info);
		return true;
	}

	public DBDefine.ComboLevelInfo GetInfo(int Index) {
		DBDefine.ComboLevelInfo Info = null;
		m_dicComboLevel.TryGetValue(Index, out Info);
		return Info;
	}
}
