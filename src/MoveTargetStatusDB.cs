/*
 * Loads how a move's target reacts from the "MoveTargetinfo" table of the "MoveTargetdb" database:
 * sounds, an effect with a flag for where it is generated, and guard, damage and death animation
 * clip names. Init opens the database, ParsingQuery fills a dictionary sorted by index, and the
 * connection is closed afterwards. GetInfo returns an entry or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveTargetStatusDB : BaseDB
{
	private SortedDictionary<int,DBDefine.MoveTargetStatusInfo> m_dicMoveTargetStatus = new SortedDictionary<int, DBDefine.MoveTargetStatusInfo>();

	public MoveTargetStatusDB()
    {

	}

	public override void Release()
    {
		base.Release ();
		m_dicMoveTargetStatus.Clear();
    }

	public override void Init()
    {
		base.Init();

		ReadSqliteDB("MoveTargetdb");

        if( DB == null ) return;

		ParsingQuery("MoveTargetinfo");

		DB.Close();
	}

	/// <summary>
	/// Reads every row of the named table and releases the query at the end. A missing table is
	/// logged and nothing is added.
	/// </summary>
	void ParsingQuery( string QueryName )
	{
		SQLiteQuery pQuery = ReadQuery(QueryName);
        if( pQuery == null )
        {
            Debug.LogErrorFormat( "{0} table is null", QueryName );
            return;
        }

        while( pQuery.Step() )
        {
			DBDefine.MoveTargetStatusInfo Info = new DBDefine.MoveTargetStatusInfo();

			Info.iIndex 		= pQuery.GetInteger("i_Index");

			// Five sound names come from s_SoundName0 to s_SoundName4, so strSoundName needs at
			// least five slots.
			for( int i = 0; i < 5; ++i )
			{
				string s = Helper.GetAppendString( "s_SoundName{0}", i.ToString() );
				Info.strSoundName[i] = pQuery.GetString(s);
			}

			Info.iEffectIndex 				= pQuery.GetInteger("i_EffectIndex");		
			Info.IsEffectGenerateTarget 	= pQuery.GetBool("b_EffectPlayer");

			// Clip names are stored lowercase. Slot 0 holds the guard clip and slots 1 to 3 hold
			// damage types 0 to 2, so strAniClipName needs four slots.
			Info.strAniClipName[0]    		= pQuery.GetString("s_AniGuardName").ToLower();
            Info.strAniClipName[1]     		= pQuery.GetString("s_AniDamageTypeName0").ToLower();
            Info.strAniClipName[2]     		= pQuery.GetString("s_AniDamageTypeName1").ToLower();
            Info.strAniClipName[3]     		= pQuery.GetString("s_AniDamageTypeName2").ToLower();

            Info.strDeathClipName           = pQuery.GetString("s_AniDeathName").ToLower();

			AddInfo( Info );
		}
		pQuery.Release();
	}

	bool FindInfo( int Index )
	{
		return m_dicMoveTargetStatus.ContainsKey(Index);
	}

	/// <summary>
	/// A duplicate index returns false and leaves the first row in place.
	/// </summary>
	bool AddInfo( DBDefine.MoveTargetStatusInfo Info )
	{
		if( FindInfo( Info.iIndex ) ) return false;

		m_dicMoveTargetStatus.Add( Info.iIndex, Info );

		return true;
	}

	public DBDefine.MoveTargetStatusInfo GetInfo( int Index )
	{
		DBDefine.MoveTargetStatusInfo pInfo = null;
		m_dicMoveTargetStatus.TryGetValue(Index, out pInfo );
		
		return pInfo;
	}
	
}
