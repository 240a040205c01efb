using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class ComboBoxDB : BaseDB
{
	SortedDictionary<int, DBDefine.ComboBoxInfo> m_dicComboBox = new SortedDictionary<int, DBDefine.ComboBoxInfo>();

	public ComboBoxDB() { }

	public override void Release() {
		base.Release();
		m_dicComboBox.Clear();
	}

	public override void Init() {
		base.Init();
		ReadSqliteDB("Comboboxdb");
		if (DB == null) return;
		SQLiteQuery ResultQuery = ReadQuery("Comboboxinfo");
		if (ResultQuery == null) {
			Debug.LogError("ComboBoxInfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			DBDefine.ComboBoxInfo tempComboboxinfo = new DBDefine.ComboBoxInfo();
			tempComboboxinfo.iIndex = ResultQuery.GetInteger("i_Index");
			tempComboboxinfo.iName = ResultQuery.GetInteger("i_ComboboxName");
			tempComboboxinfo.iDesc = ResultQuery.GetInteger("i_Discription");
			tempComboboxinfo.iGrade = ResultQuery.GetInteger("i_BoxGrade");
			tempComboboxinfo.strIconFileName = ResultQuery.GetString("s_BoxIconName");
			for (int i = 0; i < 5; ++i) {
				string strColumnName = Helper.GetAppendString("i_ActionIndex{0}", i.ToString());
				tempComboboxinfo.ActionIndex[i] = ResultQuery.GetInteger(strColumnName);
			}
			AddInfo(tempComboboxinfo);
		}
		ResultQuery.Release();
		DB.Close();
	}
	private bool AddInfo(DBDefine.ComboBoxInfo Info) {
		if (m_dicComboBox.ContainsKey(Info.iIndex)) {
			return false;
		}
		m_dicComboBox.Add(Info.iIndex, Info);
		return true;
	}

	public DBDefine.ComboBoxInfo GetInfo(int Index) {
		DBDefine.ComboBoxInfo Info = null;
		m_dicComboBox.TryGetValue(Index, out Info);
		return Info;
	}

	public SortedDictionary<int, DBDefine.ComboBoxInfo> GetAllInfo() {
		return m_dicComboBox;
	}
}
