using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Account defaults: the starting use rate of each of the five combo slots (one row).
/// </summary>
public class AccountDB : BaseDB
{
	private float[] m_fDefaultComboSlotRate = new float[5];

	public AccountDB()
	{
	}

	public override void Release()
	{
		base.Release();
		for( int i = 0; i < m_fDefaultComboSlotRate.Length; ++i )
		{
			m_fDefaultComboSlotRate[i] = 0.0f;
		}
	}

	public override void Init()
	{
		base.Init();
		ReadSqliteDB("Accountdb");

		if( DB == null ) return;

		SQLiteQuery pQuery = ReadQuery("Accountinfo");
		if( pQuery == null )
		{
			Debug.LogError("Accountinfo table is null");
			return;
		}

		// Only the first row is used.
		if( pQuery.Step() )
		{
			for( int i = 0; i < m_fDefaultComboSlotRate.Length; ++i )
			{
				m_fDefaultComboSlotRate[i] = pQuery.GetFloat( Helper.GetAppendString( "f_DefaultComboSlotRate{0}", i ) );
			}
		}
		pQuery.Release();

		DB.Close();
	}

	public float GetDefalutComboSlotRate( int ComboSlot )
	{
		if( ComboSlot < 0 || ComboSlot >= m_fDefaultComboSlotRate.Length )
		{
			return 0.0f;
		}

		return m_fDefaultComboSlotRate[ComboSlot];
	}
}
