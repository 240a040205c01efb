using System;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class DamageCalDB : BaseDB
{
	SortedDictionary<int, DBDefine.DamageCalInfo> m_dicDamageCal = new SortedDictionary<int, DBDefine.DamageCalInfo>();

	public DamageCalDB() { }

	public override void Release() {
		base.Release();
		m_dicDamageCal.Clear();
	}

	public override void Init() {
		base.Init();
		ReadSqliteDB("dmgcaldb");
		if (DB == null) return;
		SQLiteQuery ResultQuery = ReadQuery("dmgcalinfo");
		if (ResultQuery == null) {
			Debug.LogError("dmgcalinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			DBDefine.DamageCalInfo tempDamageCalInfo = new DBDefine.DamageCalInfo();
			tempDamageCalInfo.iIndex = ResultQuery.GetInteger("i_index");
			tempDamageCalInfo.fPerLow = ResultQuery.GetFloat("f_atkperlow");
			tempDamageCalInfo.fPerHigh = ResultQuery.GetFloat("f_atkperhigh");
			tempDamageCalInfo.RangeLow = ResultQuery.GetFloat("f_atkrangelow");
			tempDamageCalInfo.RangeMid = ResultQuery.GetFloat("f_atkrangemid");
			tempDamageCalInfo.RangeHigh = ResultQuery.GetFloat("f_atkrangehigh");
			tempDamageCalInfo.MovedDmgVar = ResultQuery.GetFloat("f_movedmgvar");
			tempDamageCalInfo.StunResistVar = ResultQuery.GetInteger("i_StunResistVar");
			AddInfo(tempDamageCalInfo);
		}
		ResultQuery.Release();
		DB.Close();
	}
	private bool FindInfo(int Index) {
		return m_dicDamageCal.ContainsKey(Index);
	}
	private bool AddInfo(DBDefine.DamageCalInfo Info) {
		if (FindInfo(Info.iIndex)) {
			return false;
		}
		m_dicDamageCal.Add(Info.iIndex, Info);
		return true;
	}

	public DBDefine.DamageCalInfo GetInfo(int Index) {
		DBDefine.DamageCalInfo Info = null;
		m_dicDamageCal.TryGetValue(Index, out Info);
		return Info;
	}
}
