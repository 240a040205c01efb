using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class EffectDB : BaseDB
{
	SortedDictionary<int, DBDefine.EffectInfo> m_dicEffect = new SortedDictionary<int, DBDefine.EffectInfo>();

	public EffectDB() { }

	public override void Release() {
		base.Release();
		m_dicEffect.Clear();
	}

	public override void Init() {
		base.Init();
		ReadSqliteDB("Effectdb");
		if (DB == null) return;
		SQLiteQuery ResultQuery = ReadQuery("Effectinfo");
		if (ResultQuery == null) {
			Debug.LogError("Effectinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			DBDefine.EffectInfo tempEffecinfo = new DBDefine.EffectInfo();
			tempEffecinfo.iIndex = ResultQuery.GetInteger("i_Index");
			tempEffecinfo.strName = ResultQuery.GetString("s_EffectName");
			tempEffecinfo.IsAttach = ResultQuery.GetBool("b_EffectAttach");
            tempEffecinfo.eSocketType = (ObjectDefine.e_SocketType)ResultQuery.GetInteger("i_EffectSocketType");
            tempEffecinfo.IsRotation = ResultQuery.GetBool("b_DirectionalEffect");
			AddInfo(tempEffecinfo);
		}
		ResultQuery.Release();
		DB.Close();
	}
	private bool FindInfo(int Index) {
		return m_dicEffect.ContainsKey(Index);
	}
	private bool AddInfo(DBDefine.EffectInfo Info) {
		if (FindInfo(Info.iIndex)) {
			return false;
		}
		m_dicEffect.Add(Info.iIndex, Info);
		return true;
	}

	public DBDefine.EffectInfo GetInfo(int Index) {
		DBDefine.EffectInfo Info = null;
		m_dicEffect.TryGetValue(Index, out Info);
		return Info;
	}
}
