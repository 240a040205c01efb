// Stand-in for the SQLite wrapper's SQLiteQuery (global namespace): one statement on an SQLiteDB, read row by row
// with Step() and column getters by column name, handed on to Microsoft.Data.Sqlite.
// The constructor runs the statement and throws Microsoft.Data.Sqlite.SqliteException when it fails (for example
// "no such table"); a getter throws ArgumentException for a column the result does not have.
using System;
using Microsoft.Data.Sqlite;

public class SQLiteQuery
{
	SQLiteDB db;
	SqliteCommand command;
	SqliteDataReader reader;

	public SQLiteQuery(SQLiteDB db, string query)
	{
		if (db == null)
			throw new ArgumentNullException("db");

		command = db.Connection.CreateCommand();
		command.CommandText = query;
		try
		{
			reader = command.ExecuteReader();
		}
		catch
		{
			command.Dispose();
			command = null;
			throw;
		}

		this.db = db;
		db.Track(this);
	}

	/// <summary>Moves to the next row; false when there is none (or the query was released).</summary>
	public bool Step()
	{
		return reader != null && reader.Read();
	}

	int Ordinal(string column)
	{
		if (reader == null)
			throw new InvalidOperationException("The SQLite query was released.");
		try
		{
			return reader.GetOrdinal(column);
		}
		catch (ArgumentOutOfRangeException)
		{
			throw new ArgumentException("SQLiteQuery: no column named " + column, "column");
		}
		catch (IndexOutOfRangeException)
		{
			throw new ArgumentException("SQLiteQuery: no column named " + column, "column");
		}
	}

	/// <summary>True when the current row's value in that column is NULL.</summary>
	public bool IsNULL(string column)
	{
		return reader.IsDBNull(Ordinal(column));
	}

	/// <summary>The value as a 32-bit integer, converted the way SQLite converts; NULL gives 0.</summary>
	public int GetInteger(string column)
	{
		int ordinal = Ordinal(column);
		return reader.IsDBNull(ordinal) ? 0 : unchecked((int)reader.GetInt64(ordinal));
	}

	/// <summary>The value as a 64-bit integer; NULL gives 0.</summary>
	public long GetInt64(string column)
	{
		int ordinal = Ordinal(column);
		return reader.IsDBNull(ordinal) ? 0L : reader.GetInt64(ordinal);
	}

	/// <summary>The value as a float; NULL gives 0.</summary>
	public float GetFloat(string column)
	{
		int ordinal = Ordinal(column);
		return reader.IsDBNull(ordinal) ? 0f : (float)reader.GetDouble(ordinal);
	}

	/// <summary>The value as text; NULL gives an empty string.</summary>
	public string GetString(string column)
	{
		int ordinal = Ordinal(column);
		return reader.IsDBNull(ordinal) ? string.Empty : reader.GetString(ordinal);
	}

	/// <summary>
	/// The value as a bool: a number is true when it is not 0; the text "true"/"false" (any case) is read as such.
	/// NULL gives false.
	/// </summary>
	public bool GetBool(string column)
	{
		int ordinal = Ordinal(column);
		if (reader.IsDBNull(ordinal))
			return false;
		if (reader.GetFieldType(ordinal) == typeof(string))
		{
			bool parsed;
			if (bool.TryParse(reader.GetString(ordinal).Trim(), out parsed))
				return parsed;
		}
		return reader.GetInt64(ordinal) != 0;
	}

	/// <summary>Finalizes the statement. Calling it again does nothing.</summary>
	public void Release()
	{
		if (reader != null)
		{
			reader.Dispose();
			reader = null;
		}
		if (command != null)
		{
			command.Dispose();
			command = null;
		}
		if (db != null)
		{
			db.Untrack(this);
			db = null;
		}
	}
}
