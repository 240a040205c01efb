/*
 * Loads localized text from the Stringdb SQLite file into two dictionaries, one keyed by integer
 * index and one by string key. Lookups return the text for the language in GameOption.eLanguage.
 * Init reads four tables in a fixed order, two into each dictionary, and closes the connection
 * afterwards. Both parsers keep the first row per key, so earlier tables take precedence.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StringDB : BaseDB
{
	private SortedDictionary<string, DBDefine.StringInfo> m_dicstrString = new SortedDictionary<string, DBDefine.StringInfo>();
	private SortedDictionary<int, DBDefine.StringInfo> m_dicintString = new SortedDictionary<int, DBDefine.StringInfo>();

	public StringDB()
		: base()
	{
	}

	public override void Release()
	{
		base.Release();
		m_dicstrString.Clear();
		m_dicintString.Clear();
	}

	public override void Init()
	{
		base.Init();

		ReadSqliteDB("Stringdb");
		
		if (DB == null)
		{
			return;
		}

		// The order matters because the tables share dictionaries. An index present in both
		// ServerErrorStringinfo and Stringinfo02 keeps the ServerErrorStringinfo text, and
		// Stringinfo01 likewise wins over UiStringinfo.
		IntQueryParsing("ServerErrorStringinfo");
		StringQueryParsing("Stringinfo01");
		IntQueryParsing("Stringinfo02");
		StringQueryParsing("UiStringinfo");

		DB.Close();
	}

	private void StringQueryParsing(string QueryName)
	{
		SQLiteQuery qr = ReadQuery(QueryName);

		if (qr == null)
		{
			return;
		}

		while (qr.Step())
		{
			string Index = qr.GetString("s_Index");

			if (!m_dicstrString.ContainsKey(Index))
			{
				DBDefine.StringInfo Info = new DBDefine.StringInfo();
				Info.strKor = qr.GetString("s_TextKor");
				Info.strEng = qr.GetString("s_TextEng");
				// Korean and English are read for every row. Chinese and Japanese are assigned
				// only when their column is non-NULL; otherwise they keep whatever StringInfo
				// initializes them to.
				if (!qr.IsNULL("s_TextChina"))
				{
					Info.strChina = qr.GetString("s_TextChina");
				}
				if (!qr.IsNULL("s_TextJap"))
				{
					Info.strJpn = qr.GetString("s_TextJap");
				}
				
				m_dicstrString.Add(Index, Info);
			}
		}
		qr.Release();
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
			int Index = qr.GetInteger("i_Index");

			if (!m_dicintString.ContainsKey(Index))
			{
				DBDefine.StringInfo Info = new DBDefine.StringInfo();
				Info.strKor = qr.GetString("s_TextKor");
				Info.strEng = qr.GetString("s_TextEng");
				if (!qr.IsNULL("s_TextChina"))
				{
					Info.strChina = qr.GetString("s_TextChina");
				}
				if (!qr.IsNULL("s_TextJap"))
				{
					Info.strJpn = qr.GetString("s_TextJap");
				}
				m_dicintString.Add(Index, Info);
			}
		}
		qr.Release();
	}

	/// <summary>
	/// Returns string.Empty when the index is missing or when the language is none of the four
	/// handled.
	/// </summary>
	public string GetStringInfo(int Index)
	{
		DBDefine.StringInfo Info = null;
		if (m_dicintString.TryGetValue(Index, out Info))
		{
			if (GameOption.eLanguage == GameOption.e_Language.Kor)
			{
				return Info.strKor;
			}
			else if (GameOption.eLanguage == GameOption.e_Language.Eng)
			{
				return Info.strEng;
			}
			else if (GameOption.eLanguage == GameOption.e_Language.China)
			{
				return Info.strChina;
			}
			else if (GameOption.eLanguage == GameOption.e_Language.Jpn)
			{
				return Info.strJpn;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Unlike the int overload, a miss or an unhandled language here yields null rather than
	/// string.Empty, so callers need a null check.
	/// </summary>
	public string GetStringInfo(string strIndex)
	{
		DBDefine.StringInfo Info = null;
		if (m_dicstrString.TryGetValue(strIndex, out Info))
		{
			if (GameOption.eLanguage == GameOption.e_Language.Kor)
			{
				return Info.strKor;
			}
			else if (GameOption.eLanguage == GameOption.e_Language.Eng)
			{
				return Info.strEng;
			}
			else if (GameOption.eLanguage == GameOption.e_Language.China)
			{
				return Info.strChina;
			}
			else if (GameOption.eLanguage == GameOption.e_Language.Jpn)
			{
				return Info.strJpn;
			}
		}

		return null;
	}
}
