using System.Collections.Generic;
using System.Text;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class FillteringDB : BaseDB
{
	public List<string>	m_FillterList = new List<string>();

	public FillteringDB() { }

	public override void Release() {
		base.Release();
		m_FillterList.Clear();
	}

	public override void Init() {
		base.Init();
		ReadSqliteDB("BanWorddb");
		if (DB == null) return;
		StringQueryParsing("ChatWordinfo");
		DB.Close();
	}

	void StringQueryParsing(string QueryName)
	{
		SQLiteQuery ResultQuery = ReadQuery(QueryName);
		if (ResultQuery == null) {
			return;
		}
		while (ResultQuery.Step()) {
			string tempStr = ResultQuery.GetString("s_ChatBanWord");
			m_FillterList.Add(tempStr);
		}
		ResultQuery.Release();
	}

}
