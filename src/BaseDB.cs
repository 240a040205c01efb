using System;
using UnityEngine;

/// <summary>
/// Base of every table class. A table database ships as SQL text under Resources/DB, one file per
/// database name (Resources/DB/Itemdb.sql for ReadSqliteDB("Itemdb")). The Resources folder is
/// built into the player, so the bundle build and the local build read it the same way.
/// </summary>
public class BaseDB
{
	const string DB_FOLDER = "DB/";

	protected SQLiteDB DB = null;

	public BaseDB()
	{
	}

	public virtual void Init()
	{
	}

	/// <summary>
	/// Closes the database if a reader left it open. Subclasses close it themselves after reading,
	/// so this only matters for the early-return paths.
	/// </summary>
	public virtual void Release()
	{
		if( DB != null )
		{
			DB.Close();
			DB = null;
		}
	}

	/// <summary>
	/// Opens the database with that name. DB stays null when the file is missing or not valid SQL.
	/// </summary>
	protected void ReadSqliteDB( string name )
	{
		if( DB != null )
		{
			DB.Close();
			DB = null;
		}

		TextAsset asset = Resources.Load<TextAsset>( DB_FOLDER + name );
		if( asset == null || string.IsNullOrEmpty( asset.text ) )
		{
			Debug.LogError( Helper.GetAppendString( "{0} database is missing", name ) );
			return;
		}

		try
		{
			DB = SQLiteDB.OpenSql( asset.text );
		}
		catch( Exception e )
		{
			Debug.LogError( Helper.GetAppendString( "{0} database open failed : {1}", name, e.Message ) );
			DB = null;
		}
	}

	/// <summary>
	/// Returns a query over every row of the table, or null when the table is missing.
	/// </summary>
	protected SQLiteQuery ReadQuery( string tableName )
	{
		if( DB == null )
		{
			return null;
		}

		try
		{
			return new SQLiteQuery( DB, Helper.GetAppendString( "SELECT * FROM {0}", tableName ) );
		}
		catch( Exception e )
		{
			Debug.LogError( Helper.GetAppendString( "{0} query failed : {1}", tableName, e.Message ) );
			return null;
		}
	}
}
