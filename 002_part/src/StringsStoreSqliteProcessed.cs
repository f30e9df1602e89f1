/*
 * Returns strings from a stringsNew table and records every id looked up there with accessed set
 * to 1 and the current scene name as context. An id with no row is inserted and returned as is. An
 * empty stored value also returns the id. On a SqliteException the base lookup in the strings
 * table is used.
 */
using System;
using Boo.Lang;

using UnityEngine;

using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class StringsStoreSqliteProcessed : StringsStoreSqlite
{
	public StringsStoreSqliteProcessed(SettingsStore settingsStore) : base(settingsStore)
	{
		
	}

	public override string retrieve(string id)
	{
		try
		{
			var sqlQuery = "SELECT value FROM stringsNew WHERE id='" + escapeSql(id) + "'";
			var table = connection.ExecuteQuery(sqlQuery);

			if (table == null || table.Rows.Count == 0)
			{
				insert(id);
				markTrue(id);
				return id;
			}
			
			markTrue(id);
			
			// A null or empty value counts as untranslated.
			if (!String.IsNullOrEmpty((string)table.Rows[0][table.Columns[0]]))
				return (string)table.Rows[0][table.Columns[0]];

			return id;
		} 
		catch (SqliteException e)
		{
			UnityEngine.Debug.LogError(e);
		}

		return base.retrieve(id);
	}

	private void insert(string id)
	{
		string sql = "INSERT INTO stringsNew( id, accessed, context ) VALUES( '" + escapeSql(id) + "', 1, '" + escapeSql(Application.loadedLevelName) + "' )";
		connection.ExecuteQuery(sql);
	}

	private void markTrue(object id)
	{
		string sql = "UPDATE stringsNew SET accessed = 1, context = '" + escapeSql(Application.loadedLevelName) + "' WHERE id = '" + escapeSql(Convert.ToString(id)) + "';";
		connection.ExecuteQuery(sql);
	}
}
