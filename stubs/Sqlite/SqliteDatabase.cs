// Replacement for the SQLite helper's SqliteDatabase (global namespace): opens a database file and runs SQL text, handing on to Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;

public class SqliteDatabase
{
	private SqliteConnection connection;

	public SqliteDatabase()
	{
	}

	/// <summary>Opens (creating when missing) the database file at path; a database already open is closed first.</summary>
	public virtual void Open(string path)
	{
		Close();
		try
		{
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
			builder.DataSource = path;
			builder.Mode = SqliteOpenMode.ReadWriteCreate;
			builder.Pooling = false;
			connection = new SqliteConnection(builder.ToString());
			connection.Open();
		}
		catch (Microsoft.Data.Sqlite.SqliteException e)
		{
			connection = null;
			throw new global::SqliteException("Could not open database '" + path + "': " + e.Message, e);
		}
	}

	/// <summary>Runs the SQL text (every statement in it) and gives the rows of the first statement that returns columns; a statement that
	/// returns none (a write) gives an empty table.</summary>
	public virtual DataTable ExecuteQuery(string query)
	{
		if (connection == null)
		{
			throw new global::SqliteException("The database is not open.");
		}
		DataTable table = new DataTable();
		try
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = query;
				BindUnboundAsNull(command, query);
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					bool read = false;
					do
					{
						if (read || reader.FieldCount == 0)
						{
							while (reader.Read())
							{
							}
							continue;
						}
						read = true;
						for (int i = 0; i < reader.FieldCount; i++)
						{
							table.Columns.Add(reader.GetName(i));
						}
						while (reader.Read())
						{
							DataRow row = new DataRow();
							for (int i = 0; i < reader.FieldCount; i++)
							{
								row[reader.GetName(i)] = ReadValue(reader, i);
							}
							table.Rows.Add(row);
						}
					}
					while (reader.NextResult());
				}
			}
		}
		catch (Microsoft.Data.Sqlite.SqliteException e)
		{
			throw new global::SqliteException(e.Message, e);
		}
		return table;
	}

	public virtual void Close()
	{
		if (connection != null)
		{
			connection.Close();
			connection.Dispose();
			connection = null;
		}
	}

	// SQLite binds a parameter left without a value as NULL (a name still in the text after the game has put its values in,
	// such as a second use of one name); Microsoft.Data.Sqlite would refuse the statement, so each name (:a, @a, $a) outside
	// quotes gets NULL.
	private static void BindUnboundAsNull(SqliteCommand command, string query)
	{
		for (int i = 0; i < query.Length; i++)
		{
			char c = query[i];
			if (c == '\'' || c == '"')
			{
				int end = query.IndexOf(c, i + 1);
				i = end < 0 ? query.Length : end;
				continue;
			}
			if ((c == ':' || c == '@' || c == '$') && i + 1 < query.Length && (char.IsLetter(query[i + 1]) || query[i + 1] == '_'))
			{
				int start = i;
				i++;
				while (i + 1 < query.Length && (char.IsLetterOrDigit(query[i + 1]) || query[i + 1] == '_'))
				{
					i++;
				}
				string name = query.Substring(start, i - start + 1);
				if (!command.Parameters.Contains(name))
				{
					command.Parameters.AddWithValue(name, DBNull.Value);
				}
			}
		}
	}

	// A column's value boxed as the callers cast it: by the declared type, BOOLEAN as bool, INTEGER as int (long when it does not fit),
	// REAL/FLOAT/DOUBLE as double, DATE/DATETIME text or Julian day as DateTime; otherwise by what is stored (integer as int, real as double, text as string,
	// blob as byte[]); NULL as null.
	private static object ReadValue(SqliteDataReader reader, int i)
	{
		if (reader.IsDBNull(i))
		{
			return null;
		}
		object stored = reader.GetValue(i);
		string declared = (reader.GetDataTypeName(i) ?? string.Empty).ToUpperInvariant();
		if (declared.Contains("BOOL"))
		{
			if (stored is string)
			{
				string text = ((string)stored).Trim();
				double number;
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				{
					return number != 0.0;
				}
				return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
			}
			return Convert.ToDouble(stored, CultureInfo.InvariantCulture) != 0.0;
		}
		if ((declared.StartsWith("DATE") || declared.Contains("TIME")) && (stored is string || stored is double))
		{
			try
			{
				return reader.GetDateTime(i);
			}
			catch (FormatException)
			{
				return stored;
			}
		}
		if ((declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB")) && (stored is long || stored is double))
		{
			return Convert.ToDouble(stored, CultureInfo.InvariantCulture);
		}
		if (declared.Contains("INT") && stored is double)
		{
			return Narrow((long)(double)stored);
		}
		if (stored is long)
		{
			return Narrow((long)stored);
		}
		return stored;
	}

	private static object Narrow(long value)
	{
		return value >= int.MinValue && value <= int.MaxValue ? (object)(int)value : value;
	}
}
