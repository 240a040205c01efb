/*
 * Loads per-variant item tuning values from the "ItemVarinfo" table of the "ItemVardb" database
 * into a sorted list keyed by i_Index. The values cover stat ranges, price, reinforce, upgrade and
 * dismantle factors, resource bases and up to three additional stat slots. Init clears the list,
 * opens the database, reads every row into an ItemVarInfo and closes the connection. After that,
 * GetInfo returns an entry or logs an error and returns null. Duplicate indexes keep the first row
 * read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemVarDB : BaseDB
{
	/// <summary>
	/// Written only by AddInfo during Init; Release empties it.
	/// </summary>
	private SortedList<int, DBDefine.ItemVarInfo> m_slItemVarContainer = new SortedList<int, DBDefine.ItemVarInfo>();

	public ItemVarDB()
    {
		
	}

	public override void Release()
    {
		m_slItemVarContainer.Clear();		
	}

	public override void Init()
    {
		// Clearing first matters because AddInfo refuses indexes already present, so a repeated
		// Init would otherwise keep stale rows.
		Release();
		
		ReadSqliteDB("ItemVardb");

        // Stops with an empty list when the database could not be opened.
        if( DB == null ) return;
		
		// The table name differs from the database name opened above.
		SQLiteQuery query = ReadQuery("ItemVarinfo");

        if( query == null )
        {
            Debug.LogError( Helper.GetAppendString( "{0} table is null", "ItemVarinfo" ) );
            return;
        }

        while( query.Step() )
        {
			DBDefine.ItemVarInfo Info = new DBDefine.ItemVarInfo();
				
			Info.iIndex 			= query.GetInteger( "i_Index" );
			Info.iStrRange 			= query.GetInteger( "i_StrRange" );
			Info.iDexRange 			= query.GetInteger( "i_DexRange" );
			Info.iDurRange 			= query.GetInteger( "i_DurRange" );
			Info.iLucRange 			= query.GetInteger( "i_LucRange" );			
			Info.iStatsCalcGradeVar	= query.GetInteger( "i_StatsCalcGradeVar" );
			Info.iStatsCalcLvVar	= query.GetInteger( "i_StatsCalcLvVar" );
			Info.fAtkTransVar 		= query.GetFloat( "f_AtkTransVar" );
			Info.fDefTransVar 		= query.GetFloat( "f_DefTransVar" );
			Info.fHpTransVar 		= query.GetFloat( "f_HpTransVar" );			
			Info.fBuyCalcVar		= query.GetFloat( "f_BuyCalcVar" );
			Info.fSellCalcVar		= query.GetFloat( "f_SellCalcVar" );
			Info.fReinforceCalcVar	= query.GetFloat( "f_ReinforceCalcVar" );
			Info.fUpgradeCalcVar	= query.GetFloat( "f_UpgradeCalcVar" );
			Info.fDismantleCalcVar	= query.GetFloat( "f_DismantleCalcVar" );
			Info.fGoldCalcVar		= query.GetFloat( "f_GoldCalcVar" );
			Info.fPowderCalcVar		= query.GetFloat( "f_PowderCalcVar" );
			Info.fEssenceCalcVar	= query.GetFloat( "f_EssenceCalcVar" );
			Info.fCrystalCalcVar	= query.GetFloat( "f_CrystalCalcVar" );
			Info.fTimeCalcVar		= query.GetFloat( "f_TimeCalcVar" );			
			Info.fBuyGradeVar 		= query.GetFloat( "f_BuyGradeVar" );
			Info.fSellGradeVar 		= query.GetFloat( "f_SellGradeVar" );
			Info.fReinforceGradeVar = query.GetFloat( "f_ReinforceGradeVar" );
			Info.fUpgradeVar 		= query.GetFloat( "f_UpgradeVar" );
			Info.fDismantleGradeVar	= query.GetFloat( "f_DismantleGradeVar" );			
			Info.iItemLvBase 		= query.GetInteger( "i_ItemLvBase" );
			Info.iItemLvPlus 		= query.GetInteger( "i_ItemLvPlus" );
			Info.iItemGradeLimit 	= query.GetInteger( "i_ItemGradeLimit" );			
			Info.iGoldCutVar 		= query.GetInteger( "i_GoldCutVar" );
			Info.iPowderCutVar 		= query.GetInteger( "i_PowderCutVar" );
			Info.iEssenceCutVar 	= query.GetInteger( "i_EssenceCutVar" );
			Info.iCrystalCutVar 	= query.GetInteger( "i_CrystalCutVar" );			
			Info.iGoldBaseVar 		= query.GetInteger( "i_GoldBaseVar" );
			Info.iPowderBaseVar 	= query.GetInteger( "i_PowderBaseVar" );
			Info.iEssenceBaseVar 	= query.GetInteger( "i_EssenceBaseVar" );
            Info.iCrystalBaseVar    = query.GetInteger("i_CrystalBaseVar");
			
			// Three additional stat slots come from columns suffixed 0 to 2, for example
			// i_AddStatGrade0, i_AddStatLv1 and f_AddStatVarLv2. sAddStat must hold at least three
			// usable elements as soon as ItemVarInfo is constructed.
			for( int i = 0; i < 3; ++i )
			{
				Info.sAddStat[i].iAddStatGrade 		= query.GetInteger( Helper.GetAppendString( "i_AddStatGrade{0}", i ) );
				Info.sAddStat[i].iAddStatLv    		= query.GetInteger( Helper.GetAppendString( "i_AddStatLv{0}", i ) );
				Info.sAddStat[i].fAddStatVarLv 		= query.GetFloat( Helper.GetAppendString( "f_AddStatVarLv{0}", i ) );
			}
			Info.iAddStatMax   = query.GetInteger( "i_AddStatMax" );
			// A duplicate index makes AddInfo return false, and that row is skipped silently.
			AddInfo( Info );			
		}
		DB.Close();
	}

	/// <summary>
	/// Keeps the first entry for an index and reports false for later ones, so SortedList.Add is
	/// never given an existing key.
	/// </summary>
	bool AddInfo( DBDefine.ItemVarInfo Info )
	{
		if( m_slItemVarContainer.ContainsKey( Info.iIndex ) ) return false;

		m_slItemVarContainer.Add( Info.iIndex, Info );
		
		return true;
	}

	/// <summary>
	/// A missing index leaves Info null; the error is logged and null is returned to the caller.
	/// </summary>
	public DBDefine.ItemVarInfo GetInfo( int Index )
	{
		DBDefine.ItemVarInfo Info;
		m_slItemVarContainer.TryGetValue( Index, out Info );

		if( Info == null ) Debug.LogErrorFormat( "{0} ItemVarDB에 존재하지 않음.", Index );

		return Info;
	}
}
