/*
 * Init reads each Characterinfo row of Characterdb into a CharacterInfo. AddInfo files each new
 * index in the sorted map and also adds player ids to a list. GetInfo and GetListPlayer read them
 * back, and Release empties both.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player characters (11xxxxxxx) and monsters (12xxxxxxx), keyed by i_Index.
/// </summary>
public class CharacterDB : BaseDB
{
	private SortedDictionary<int, DBDefine.CharacterInfo> m_dicCharacter = new SortedDictionary<int, DBDefine.CharacterInfo>();
	private List<DBDefine.CharacterInfo> m_listPlayer = new List<DBDefine.CharacterInfo>();

	public CharacterDB()
	{
	}

	public override void Release()
	{
		base.Release();
		m_dicCharacter.Clear();
		m_listPlayer.Clear();
	}

	public override void Init()
	{
		base.Init();
		ReadSqliteDB("Characterdb");

		if( DB == null ) return;

		SQLiteQuery pQuery = ReadQuery("Characterinfo");
		if( pQuery == null )
		{
			Debug.LogError("Characterinfo table is null");
			return;
		}

		while( pQuery.Step() )
		{
			DBDefine.CharacterInfo Info = new DBDefine.CharacterInfo();

			Info.iIndex					= pQuery.GetInteger("i_Index");
			Info.strPrefabName			= pQuery.GetString("s_PrefabName");
			Info.iObjectName			= pQuery.GetInteger("i_ObjectName");
			Info.strIconName			= pQuery.GetString("s_IconName");
			Info.strBodyMaterialName	= pQuery.GetString("s_BodyMaterialName");
			Info.strClothMaterialName	= pQuery.GetString("s_ClothMaterialName");
			Info.strHairMaterialName	= pQuery.GetString("s_HairMaterialName");
			Info.iDefaultWeapon			= pQuery.GetInteger("i_DefaultWeapon");
			// The scale and speeds are copied exactly as stored, with no range checks.
			Info.fObjectScale			= pQuery.GetFloat("f_ObjectScale");
			Info.fWalkSpeed				= pQuery.GetFloat("f_WalkSpeed");
			Info.fRunSpeed				= pQuery.GetFloat("f_RunSpeed");
			Info.iAggrePoint			= pQuery.GetInteger("i_AggrePoint");
			Info.iComboKnockUp			= pQuery.GetInteger("i_ComboKnockUp");
			Info.iComboKnockDown		= pQuery.GetInteger("i_ComboKnockDown");
			Info.iComboKnockBack		= pQuery.GetInteger("i_ComboKnockBack");
			Info.iComboSetId			= pQuery.GetInteger("i_ComboSetId");
			Info.iHitType				= pQuery.GetInteger("i_HitType");
			Info.strDeathSoundName		= pQuery.GetString("s_DeathSoundName");
			// The loop is bounded by the array length, so the table needs one i_DefaultAction
			// column for each slot the array holds.
			for( int i = 0; i < Info.iDefaultAction.Length; ++i )
			{
				Info.iDefaultAction[i] = pQuery.GetInteger( Helper.GetAppendString( "i_DefaultAction{0}", i ) );
			}

			AddInfo( Info );
		}
		pQuery.Release();

		DB.Close();
	}

	bool AddInfo( DBDefine.CharacterInfo Info )
	{
		// The duplicate check runs before both inserts, so the player list never holds the same
		// index twice.
		if( m_dicCharacter.ContainsKey( Info.iIndex ) ) return false;

		m_dicCharacter.Add( Info.iIndex, Info );

		// 11xxxxxxx are the player characters.
		if( Info.iIndex / 10000000 == 11 )
		{
			// The list keeps rows in the order the query returned them, while the map is sorted by
			// index.
			m_listPlayer.Add( Info );
		}

		return true;
	}

	/// <summary>
	/// Returns null for an unknown index without logging: the monster spawn probes ids that may
	/// not exist and then falls back to the base id.
	/// </summary>
	public DBDefine.CharacterInfo GetInfo( int Index )
	{
		DBDefine.CharacterInfo Info = null;
		m_dicCharacter.TryGetValue( Index, out Info );

		return Info;
	}

	public List<DBDefine.CharacterInfo> GetListPlayer()
	{
		// This returns the live list, not a copy, and Release clears that same list.
		return m_listPlayer;
	}
}
