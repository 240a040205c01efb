/*
 * Loads item definitions from the "Itemdb" SQLite database into two sorted lists keyed by item
 * index: common items come from the table of the same name, and miscellaneous items come from
 * "MiscInfo". Init clears both lists, opens the database through the inherited ReadSqliteDB, reads
 * both tables on that one connection and then closes it. GetInfo and GetMiscInfo therefore only
 * see data once Init has run. If an index appears in more than one row, the first row read is
 * kept. A lookup for an unknown index logs an error and returns null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemDB : BaseDB
{
	/// <summary>
	/// Filled only through AddInfo during Init and emptied by Release; the key is the row's
	/// i_Index.
	/// </summary>
	private SortedList<int, DBDefine.CommonItemInfo> m_slItemContainer              = new SortedList<int, DBDefine.CommonItemInfo>();
	private SortedList<int, DBDefine.MiscItemInfo> m_slMiscItemContainer			= new SortedList<int, DBDefine.MiscItemInfo>();


	public ItemDB()
	{

	}

	public override void Release()
	{
		// Init calls this first, so a repeated Init starts empty instead of keeping old rows,
		// which AddInfo would otherwise never replace.
		m_slItemContainer.Clear();
		m_slMiscItemContainer.Clear();
	}

	public override void Init()
	{
		Release();

		ReadSqliteDB( "Itemdb" );

		// If the database could not be opened, both lists are left empty and no close is
		// attempted.
		if( DB == null ) return;

		// Both tables share the open connection, so they must be read before DB.Close below.
		QueryCommonTable( "Itemdb" );
		QueryMiscInfoTable( "MiscInfo" );
		
		DB.Close();
	}
		
	/// <summary>
	/// Turns every row of the named table into a CommonItemInfo and hands it to AddInfo. A missing
	/// table is logged and leaves the list unchanged. The query is released once the last row has
	/// been stepped past.
	/// </summary>
	void QueryCommonTable( string tableName )
	{
        SQLiteQuery query = ReadQuery( tableName );
        if( query == null )
        {
            Debug.LogError( Helper.GetAppendString("{0} table is null", tableName) );
            return;
        }

        // The loop runs once per row while Step reports another row.
        while( query.Step() )
        {
			DBDefine.CommonItemInfo Info = new DBDefine.CommonItemInfo();

			Info.iIndex 			= query.GetInteger( "i_Index" );
			Info.iKind              = query.GetInteger( "i_Kind" );
			Info.iType              = query.GetInteger( "i_Type" );
			Info.iUseType           = query.GetInteger( "i_UseType" );
            Info.iName				= query.GetInteger( "i_Name" );
            Info.iText				= query.GetInteger( "i_Text" );
            Info.sSIcon				= query.GetString( "s_Icon" );
			Info.s_PrefabL 			= query.GetString( "s_PrefabNameLeft" );
			Info.s_PrefabR 			= query.GetString( "s_PrefabNameRight" );
			Info.iCharTableIndex	= query.GetInteger( "i_CharacterIndex" );
			Info.iSetOption			= query.GetInteger("i_SetOption");
			Info.iGrade 			= query.GetInteger( "i_Grade" );
			Info.iStrBase 			= query.GetInteger( "i_StrBase" );
			Info.iDexBase 			= query.GetInteger( "i_DexBase" );
			Info.iDurBase 			= query.GetInteger( "i_DurBase" );
			Info.iLucBase 			= query.GetInteger( "i_LucBase" );
			Info.iBuyCurrency 		= query.GetInteger( "i_BuyCurrency" );
			Info.iSellCurrency		= query.GetInteger( "i_SellCurrency" );			
			Info.iItemVarIdx 		= query.GetInteger( "i_ItemVarId" );
			Info.iBuffOptionMin     = query.GetInteger("i_BuffOptionMin");
			Info.iBuffOptionMax     = query.GetInteger("i_BuffOptionMax");
			Info.i2ndOptionMin      = query.GetInteger("i_2ndOptionMin");
			Info.i2ndOptionMax      = query.GetInteger("i_2ndOptionMax");

			// The bool result is ignored, so a row whose index was already stored is dropped
			// without a message.
			AddInfo( Info );
		}
		query.Release();
	}

	/// <summary>
	/// Follows the same row-to-object pattern as QueryCommonTable, but for the misc list. Its rows
	/// also carry buff, purchase-money, combo and cash-item-list columns.
	/// </summary>
	void QueryMiscInfoTable( string tableName )
	{
        SQLiteQuery query = ReadQuery( tableName );
        if( query == null )
        {
            Debug.LogError( Helper.GetAppendString( "{0} table is null", tableName ) );
            return;
        }
        while( query.Step() )
        {
			DBDefine.MiscItemInfo Info = new DBDefine.MiscItemInfo();

			Info.iIndex				= query.GetInteger("i_Index");
			Info.iName 				= query.GetInteger("i_Name");
			Info.iText 				= query.GetInteger("i_Text");
			Info.sSIcon 			=	query.GetString("s_Icon");
			Info.iKind 				= query.GetInteger("i_Kind");
			Info.iType 				= query.GetInteger("i_Type");
			Info.iUseType			= query.GetInteger("i_UseType");			
			Info.iGrade 			= query.GetInteger("i_Grade");
			Info.iStrBase 			= query.GetInteger("i_StrBase");
			Info.iDexBase 			= query.GetInteger("i_DexBase");
			Info.iDurBase 			= query.GetInteger("i_DurBase");
			Info.iLucBase 			= query.GetInteger("i_LucBase");
			Info.iBuyCurrency 		= query.GetInteger("i_BuyCurrency");
			Info.iSellCurrency 		= query.GetInteger("i_SellCurrency");
			Info.iItemVarIdx 		= query.GetInteger("i_ItemVarId");
			Info.iBuffId 			= query.GetInteger("i_BuffId");
			Info.iBuyMoneyKind 		= query.GetInteger("i_BuyMoneyKind");
			Info.iBuyMoneyValue 	= query.GetInteger("i_BuyMoneyValue");
			Info.iBuyAddValue 		= query.GetInteger("i_BuyAddValue");
			Info.iComboKind 		= query.GetInteger("i_ComboKind");
			Info.iComboId 			= query.GetInteger("i_ComboId");
			Info.strCashItemList 	= query.GetString("s_CashItemList");

			AddMiscInfo( Info );

		}
		query.Release();
	}

	/// <summary>
	/// Returns false and keeps the existing entry when the index is taken. Because of this check,
	/// SortedList.Add never sees a duplicate key, which would throw.
	/// </summary>
	bool AddInfo( DBDefine.CommonItemInfo Info )
	{
		if( m_slItemContainer.ContainsKey( Info.iIndex ) ) return false;

		m_slItemContainer.Add( Info.iIndex, Info );

		return true;
	}

	bool AddMiscInfo( DBDefine.MiscItemInfo Info )
	{
		if( m_slMiscItemContainer.ContainsKey( Info.iIndex ) ) return false;

		m_slMiscItemContainer.Add( Info.iIndex, Info );

		return true;
	}

	/// <summary>
	/// TryGetValue leaves Info null when Index is absent, which triggers the error log; callers
	/// receive null and must check for it.
	/// </summary>
	public DBDefine.CommonItemInfo GetInfo(int Index)
	{
		DBDefine.CommonItemInfo Info;
		m_slItemContainer.TryGetValue(Index, out Info);

		if( Info == null ) Debug.LogErrorFormat( "{0} ItemDb에 존재하지 않음.", Index );

		return Info;
	}

	public DBDefine.MiscItemInfo GetMiscInfo( int Index )
	{
		DBDefine.MiscItemInfo Info;
		m_slMiscItemContainer.TryGetValue( Index, out Info );

		// This message names ItemDb even though the lookup went to the misc list.
		if( Info == null ) Debug.LogErrorFormat( "{0} ItemDb에 존재하지 않음.", Index );

		return Info;
	}
}
