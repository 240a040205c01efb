using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class CutsceneDB : BaseDB {
	SortedDictionary<int, DBDefine.CutsceneInfo> m_dicCutsceneInfo = new SortedDictionary<int, DBDefine.CutsceneInfo>();

	public CutsceneDB() { }

	public override void Release() {
		base.Release();
		m_dicCutsceneInfo.Clear();
	}

	public override void Init() {
		base.Init();
		ReadSqliteDB("CutScenedb");
		if (DB == null) return;
		SQLiteQuery ResultQuery = ReadQuery("Cutsceneinfo");
		if (ResultQuery == null) {
			Debug.LogError("Cutsceneinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			int Key = ResultQuery.GetInteger("i_Index");
			if (m_dicCutsceneInfo.ContainsKey(Key)) {
				continue;
			}
			DBDefine.CutsceneInfo tempCutsceneInfo = new DBDefine.CutsceneInfo();
			tempCutsceneInfo.TitleIndex = ResultQuery.GetInteger("i_CutsceneTitle");
			tempCutsceneInfo.strFileName = ResultQuery.GetString("s_CutSceneFileName");
			tempCutsceneInfo.iStageNum = ResultQuery.GetInteger("i_CutsceneStageNo");
			tempCutsceneInfo.iOrder = ResultQuery.GetInteger("i_CutsceneOrder");
			tempCutsceneInfo.MapLoopCount = ResultQuery.GetInteger("i_MapLoopCount");
			tempCutsceneInfo.IsOutputTiming = ResultQuery.GetBool("b_CutsceneOutputTiming");
			m_dicCutsceneInfo.Add(Key, tempCutsceneInfo);
		}
		ResultQuery.Release();
		DB.Close();
	}

	public DBDefine.CutsceneInfo GetInfo(int Index) {
		DBDefine.CutsceneInfo Info = null;
		m_dicCutsceneInfo.TryGetValue(Index, out Info);
		return Info;
	}

	public SortedDictionary<int, DBDefine.CutsceneInfo> GetAllInfo() {
		return m_dicCutsceneInfo;
	}
}
