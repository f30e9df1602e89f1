/*
 * Stores a player's tour ranking, one current and one previous entry, in the playerTourRank table
 * of the same ranking.db path the localized rank store builds. init fetches the App instance and
 * creates the table. Each write tags its row with the avatar gender of the account returned by the
 * account store, and loadPlayerRankFromDB reads back only the rows whose gender matches the
 * account it is given. All statements share one lazily opened connection that dispose closes.
 */
using UnityEngine;
using System.Data;

[System.Serializable]
public class PlayerTourRankStore
{
	private string databasePath;
	public SQLConnection sqlConnection;
	/// <summary>
	/// App instance fetched in init; its storeManager.accountStore supplies the account whose
	/// avatar decides the femaleTour key on each write.
	/// </summary>
	public App app;
	
	public PlayerTourRankStore (StoreManager storeManager)
	{
		init ();
	}
	
	/// <summary>
	/// Key (femaleTour, type) allows at most one current and one previous row per tour gender, so
	/// each update overwrites only the pair for that gender.
	/// </summary>
	[System.NonSerialized]
	public static string createScriptRanking = "CREATE TABLE IF NOT EXISTS playerTourRank ( " +
		"femaleTour BOOLEAN, " +
		"type TEXT, " +
		"week INTEGER, " +
		"points INTEGER, " +
		"worldRank INTEGER, " +
		"regionRank INTEGER, " +
		"regionName TEXT, " +
		"friendsRank INTEGER, " +
		"impendingDeductions INTEGER , " +
		"PRIMARY KEY ( femaleTour, type ) )";
	
	/// <summary>
	/// Writes current, then previous; each upsert catches its own errors, so a failure in one does
	/// not stop the other.
	/// </summary>
	public virtual void updatePlayerRanking (STPlayerTourRank playerRankData) {
		updatePlayerRankingWithType(playerRankData.current, "current");
		updatePlayerRankingWithType(playerRankData.previous, "previous");
	}
	
	private void updatePlayerRankingWithType(TourRank playerRank, string type) {
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "INSERT OR REPLACE INTO playerTourRank " +
				"(femaleTour, type, week, points, worldRank, regionRank, regionName, friendsRank, " +
				"impendingDeductions ) VALUES " +
				"(:femaleTour, :type, :week, :points, :worldRank, :regionRank, :regionName, :friendsRank" +
				", :impendingDeductions)";
			// Gender is read from the stored account at write time, not from playerRankData; a
			// null account or avatar throws here and is logged like any other failure.
			PlayerAccount player = app.storeManager.accountStore.retrievePlayer();
			statement.parameters[":femaleTour"] = player.avatar.female;
			statement.parameters[":type"] = type;
			statement.parameters[":week"] = playerRank.week;
			statement.parameters[":points"] = playerRank.points;
			statement.parameters[":worldRank"] = playerRank.worldRank;
			statement.parameters[":regionRank"] = playerRank.regionRank;
			statement.parameters[":regionName"] = playerRank.regionName;
			statement.parameters[":friendsRank"] = playerRank.friendsRank;
			statement.parameters[":impendingDeductions"] = playerRank.impendingDeductions;
			statement.execute();
		} catch (System.Exception e) {			
			Debug.Log(e);
		}
	}
	
	/// <summary>
	/// A missing current or previous row leaves that field at the STPlayerTourRank default, and
	/// rows with any other type value are skipped. Errors are not caught.
	/// </summary>
	public virtual STPlayerTourRank loadPlayerRankFromDB (PlayerAccount playerAccount){
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "select * from playerTourRank where femaleTour = :femaleTour";
		statement.parameters [":femaleTour"] = playerAccount.avatar.female;
		statement.execute ();	
		DataTable table = statement.getResult ();
		int rows = (table.Rows == null) ? 0 : table.Rows.Count;
		STPlayerTourRank STPlayerTourRank = new STPlayerTourRank ();
		if (rows > 0) {
			for (int i=0; i<rows; ++i) {
				TourRank tourRank = new TourRank (table.Rows [i]);
				switch ((string)table.Rows[i]["type"]) {
					case "current":
						STPlayerTourRank.current = tourRank;
						break;
					case "previous":
						STPlayerTourRank.previous = tourRank;
						break;
				}
			}
		}
		return STPlayerTourRank;
	}
	
	public virtual void flush ()
	{
		SQLStatement statement = new SQLStatement ();
		statement.sqlConnection = connection;
		statement.text = "DELETE FROM playerTourRank";
		statement.execute ();
	}
	
	void init ()
	{
		app = App.Instance ();
		// Closes any connection already held before the table is created on a separate short-lived
		// connection.
		dispose();
		try {
			databasePath = STCommon.connectionString + "ranking.db";
			SQLConnection sql = new SQLConnection();
			sql.open(databasePath);
			SQLStatement statement = new SQLStatement();
	        statement.sqlConnection = sql;
	        statement.text = createScriptRanking;
	        statement.execute();
			sql.close();
			sql = null;
		}
		catch (SqliteException e) {
        	Debug.LogError(e);
    	}
	}
	
	public virtual SQLConnection connection {
		get {
			// Opens a fresh connection when none is cached or its inner connection is gone.
			if(sqlConnection == null || sqlConnection.connection == null) {
				sqlConnection = new SQLConnection();
				sqlConnection.open(databasePath);
			}
			return sqlConnection;
		}
	}
	
	public virtual void dispose() {
		if (sqlConnection != null) {
			sqlConnection.close();
			sqlConnection = null;
		}
	}
}
