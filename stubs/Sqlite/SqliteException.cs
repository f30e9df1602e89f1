// Replacement for the SQLite helper's SqliteException (global namespace): what SqliteDatabase throws when SQLite reports an error.
using System;

public class SqliteException : Exception
{
	public SqliteException(string message) : base(message)
	{
	}

	public SqliteException(string message, Exception inner) : base(message, inner)
	{
	}
}
