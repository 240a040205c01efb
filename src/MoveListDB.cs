/*
 * Loads move definitions from the "Moveinfo" table of the "Movelistdb" database. Each move holds
 * an animation clip name, attack shape, position type, range and hit distance, an effect, a sound,
 * a camera number range and an icon. While reading, frame counts in the table are converted to
 * seconds at 30 frames per second. GetInfo returns the entry for an index or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveListDB : BaseDB
{
    private SortedDictionary<int, DBDefine.MovingInfo> m_dicMoving = new SortedDictionary<int, DBDefine.MovingInfo>();
	
	public MoveListDB()
    {

	}

	public override void Release()
    {
		base.Release ();
		m_dicMoving.Clear();
	}

	public override void Init()
    {
		base.Init();
		ReadSqliteDB("Movelistdb");

        if( DB == null ) return;
		
		SQLiteQuery pQuery = ReadQuery("Moveinfo");
        if (pQuery == null)
        {
            Debug.LogError("moveinfo table is null");
            return;
        }

        while (pQuery.Step())
        {
			DBDefine.MovingInfo Info = new DBDefine.MovingInfo();

			Info.iIndex                     = pQuery.GetInteger("i_Index");
			Info.AniClipName                = pQuery.GetString("s_MoveName");

            // The integers are cast straight to the enums; C# accepts values with no named member,
            // so the table's numbers must match the enum definitions.
            Info.AtkInfo.eType              = (DBDefine.e_AttackType)pQuery.GetInteger("i_AttackShape");
			Info.AtkInfo.ePosType			= (DBDefine.e_AttackPosType)pQuery.GetInteger("i_AttackPosType");
            Info.AtkInfo.iTargetStatus      = pQuery.GetInteger("i_TargetStatus");
			Info.AtkInfo.AttackPossibleRange.fMin		= pQuery.GetFloat("f_AttackPossibleRangeMin");
            Info.AtkInfo.AttackPossibleRange.fMax		= pQuery.GetFloat("f_AttackPossibleRangeMax");
            Info.AtkInfo.fDmagePossibleDistance         = pQuery.GetFloat("f_AttackDistance");
            // The float divisor forces a fractional result: 45 frames becomes 1.5 seconds, and 20
            // frames about 0.667.
            Info.AtkInfo.fAttackTime                    = pQuery.GetInteger("i_AttackFrameCount") / 30.0f;

			Info.iEffectIndex               = pQuery.GetInteger("i_EffectIndex");
			// The effect start frame uses the same 30-frames-per-second conversion.
			Info.fEffectTime                = pQuery.GetInteger("i_UseEffectFrame") / 30.0f;

			Info.SoundInfo.strName          = pQuery.GetString("s_UseSound");
			// The sound frame is converted the same way, so all three timings share one unit.
			Info.SoundInfo.fFrameTime       = pQuery.GetInteger("i_UseSoundFrame") / 30.0f;

			Info.iMinCamera					= pQuery.GetInteger("i_UseCameraNumberMin");
			Info.iMaxCamera					= pQuery.GetInteger("i_UseCameraNumberMax");

            Info.strIconName                = pQuery.GetString("s_IconName");

			AddInfo( Info );
		}
		pQuery.Release();

		DB.Close();
	}

	/// <summary>
	/// Keeps the first row for an index; a later duplicate returns false and is skipped.
	/// </summary>
	bool AddInfo( DBDefine.MovingInfo Info )
	{
		if(m_dicMoving.ContainsKey(Info.iIndex)) return false;

		m_dicMoving.Add( Info.iIndex, Info );

		return true;
	}

	public DBDefine.MovingInfo GetInfo( int Index )
	{
		DBDefine.MovingInfo pInfo = null;
		m_dicMoving.TryGetValue(Index, out pInfo );

		return pInfo;
	}
}
