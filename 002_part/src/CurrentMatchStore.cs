/*
 * Saves the state of a match in progress as id/value text rows in a table named current inside
 * settings.db. Both constructors call init, which opens the connection and creates the table if it
 * does not exist. storeMatch writes eight fixed keys, and retrieve rebuilds a CurrentMatchData by
 * passing each row to its Set method. clearMatch removes only the match-related keys, while clear
 * empties the table.
 */
using System;
using System.Data;
using UnityEngine;

[System.Serializable()]
public class CurrentMatchStore
{	
	[System.NonSerialized]
	public static string createScript = "CREATE TABLE IF NOT EXISTS current ( id TEXT PRIMARY KEY, value TEXT )";
	private SQLConnection connection;
	
	public CurrentMatchStore(SQLConnection connection)
	{
		this.connection = connection;
		init();
	}

	public CurrentMatchStore()
	{
		init();
	}
	
	public virtual void storeMatch(CurrentMatchData data)
	{
		try {
			//matchId
			SQLStatement insertStatement = new SQLStatement();
			insertStatement.sqlConnection = connection;
			
			// Because id is the primary key, REPLACE keeps exactly one row per key, so storing a
			// new match overwrites the old values. The same statement is reused, and only its
			// parameters change between executions.
			insertStatement.text = "REPLACE INTO current (id,value) VALUES (:id,:value)";
			insertStatement.parameters[":id"] = "matchId";
			insertStatement.parameters[":value"] = data.matchId;
			insertStatement.execute();
			//matchGameMode
			insertStatement.parameters[":id"] = "matchGameMode";
			insertStatement.parameters[":value"] = data.matchGameMode;
			insertStatement.execute();
			//matchGameLevel
			insertStatement.parameters[":id"] = "matchGameLevel";
			// The game level is converted to text for the TEXT value column. The other fields are
			// passed as they are.
			insertStatement.parameters[":value"] = data.matchGameLevel.ToString();
			insertStatement.execute();
			//matchPlayerId
			insertStatement.parameters[":id"] = "matchPlayerId";
			insertStatement.parameters[":value"] = data.matchPlayerId;
			insertStatement.execute();
			//matchOpponentId
			insertStatement.parameters[":id"] = "matchOpponentId";
			insertStatement.parameters[":value"] = data.matchOpponentId;
			insertStatement.execute();
			//matchEngineState
			insertStatement.parameters[":id"] = "matchEngineState";
			insertStatement.parameters[":value"] = data.matchEngineState;
			insertStatement.execute();
			//matchStartTime
			insertStatement.parameters[":id"] = "matchStartTime";
			insertStatement.parameters[":value"] = data.matchStartTime;
			insertStatement.execute();
			//seasonId
			insertStatement.parameters[":id"] = "seasonId";
			insertStatement.parameters[":value"] = data.seasonId;
			insertStatement.execute();
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
	}

	public virtual CurrentMatchData retrieve()
	{
		try {
			SQLStatement selectStatement = new SQLStatement();
			selectStatement.sqlConnection = connection;
			selectStatement.text = "SELECT id, value FROM current";
				
			selectStatement.execute();
			DataTable results = selectStatement.getResult();
			int resultCount = results.Rows == null ? 0 : results.Rows.Count;
			// An empty table gives null rather than an empty CurrentMatchData, so callers can tell
			// that no match was stored.
			if (resultCount == 0) {
				return null;
			}
			CurrentMatchData set1 = new CurrentMatchData();
			for (int i = 0; i < resultCount; i++) {
				// Column 0 is id and column 1 is value, following the order of the SELECT. Both
				// are cast to string.
				set1.Set(((string)results.Rows[i][results.Columns[0]]), (string)results.Rows[i][results.Columns[1]]);
			}
			return set1;
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
		return null;
	}
	
	public virtual void clearMatch()
	{
		try {
			SQLStatement deleteStatement = new SQLStatement();
			deleteStatement.sqlConnection = connection;
			// 'match%' matches the seven match* keys written by storeMatch but not seasonId, so
			// the season survives the clear.
			deleteStatement.text = "DELETE FROM current WHERE id LIKE 'match%'";
			deleteStatement.execute();
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
	}
	
	public virtual void clear()
	{
		try {
			SQLStatement deleteStatement = new SQLStatement();
			deleteStatement.sqlConnection = connection;
			deleteStatement.text = "DELETE FROM current";
			deleteStatement.execute();
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
	}

	private void init()
	{
		try {
			// This store reads and writes settings.db, not the config.db used by ConfigStore.
			string databasePath = STCommon.connectionString + "settings.db";
			connection = new SQLConnection();
			connection.open(databasePath);
			
			SQLStatement sqlStatement = new SQLStatement();
			sqlStatement.sqlConnection = connection;
			sqlStatement.text = createScript;
			sqlStatement.execute();
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
	}
}
