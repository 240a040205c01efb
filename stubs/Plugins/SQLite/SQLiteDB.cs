// Stand-in for the SQLite wrapper's SQLiteDB (global namespace): one SQLite database, handed on to Microsoft.Data.Sqlite.
// The game's table databases ship as SQL text (src/Resources), so a database is opened in memory from that text
// with SQLiteDB.OpenSql; Close() ends the statements still open on it, then the connection.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
	SqliteConnection connection;
	readonly List<SQLiteQuery> openQueries = new List<SQLiteQuery>();

	internal SqliteConnection Connection
	{
		get
		{
			if (connection == null)
				throw new InvalidOperationException("The SQLite database is closed.");
			return connection;
		}
	}

	/// <summary>
	/// Opens a new in-memory database and runs sqlText in it (CREATE TABLE / INSERT statements).
	/// Returns null, after logging the error, when the text is null or its SQL fails.
	/// </summary>
	public static SQLiteDB OpenSql(string sqlText)
	{
		if (sqlText == null)
		{
			UnityEngine.Debug.LogError("SQLiteDB.OpenSql: no SQL text");
			return null;
		}

		SqliteConnection connection = new SqliteConnection("Data Source=:memory:");
		try
		{
			connection.Open();
			using (SqliteTransaction transaction = connection.BeginTransaction())
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.Transaction = transaction;
				command.CommandText = sqlText;
				command.ExecuteNonQuery();
				transaction.Commit();
			}
		}
		catch (SqliteException e)
		{
			connection.Dispose();
			UnityEngine.Debug.LogError("SQLiteDB.OpenSql: " + e.Message);
			return null;
		}

		SQLiteDB db = new SQLiteDB();
		db.connection = connection;
		return db;
	}

	internal void Track(SQLiteQuery query) { openQueries.Add(query); }

	internal void Untrack(SQLiteQuery query) { openQueries.Remove(query); }

	/// <summary>Finalizes every query not yet released, then closes the database. Calling it again does nothing.</summary>
	public void Close()
	{
		foreach (SQLiteQuery query in openQueries.ToArray())
			query.Release();
		openQueries.Clear();

		if (connection != null)
		{
			connection.Dispose();
			connection = null;
		}
	}
}
