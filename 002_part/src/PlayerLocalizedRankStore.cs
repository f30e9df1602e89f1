/*
 * Caches three leaderboards (world, region and friends) in the local SQLite table playerRank
 * inside ranking.db, and reads them back. The constructor runs init, which creates the table on
 * its own short-lived connection. Later calls share one lazily opened connection from the
 * connection property until dispose closes it. updatePlayerRanking upserts each player of each
 * list, tagged with the list's type, and retrievePlayerRanking rebuilds the three lists with one
 * query per type. Rows are keyed by (type, playerid), so the same player can hold one row in each
 * list.
 */
using UnityEngine;
using System.Data;

[System.Serializable]
public class PlayerLocalizedRankStore
{
	/// <summary>
	/// Path of the database file, built in init; the connection property opens this path, and the
	/// constructor runs init before anything can use it.
	/// </summary>
	private string database;
	/// <summary>
	/// Cached connection reused by every statement; when it or its inner connection is null, the
	/// next access to connection opens a new one.
	/// </summary>
	public SQLConnection _connection;
	
	public PlayerLocalizedRankStore (StoreManager storeManager)
	{
		init();
	}
	
	/// <summary>
	/// The composite key (type, playerid) lets INSERT OR REPLACE overwrite a player's earlier row
	/// in the same list while leaving that player's rows in other lists untouched.
	/// </summary>
	[System.NonSerialized]
	public static string createScriptRanking = 
		"CREATE TABLE IF NOT EXISTS playerRank ( " +
		"type TEXT, " +
		"displayName TEXT, " +
		"playerid INTEGER , " +
		"rank INTEGER, " +
		"points INTEGER, " +
		"regionName TEXT, " +
		"week INTEGER, " +
		"onlineProfile TEXT, " +
		"sex TEXT, " +
		"handed TEXT, " +
		"backhandHands INTEGER , " +
		"hairStyle TEXT, " +
		"headGear TEXT, " +
		"skinColour TEXT, " +
		"hairColour TEXT, " +
		"hatColour TEXT, " +
		"clothes TEXT, " +
		"racquet TEXT, " +
		"shoes TEXT ," +
		"PRIMARY KEY ( type, playerid ) )";
	
	/// <summary>
	/// Writes the lists in the order world, region, friends, one row per player. Nothing is deleted
	/// first, so players missing from the new lists keep their old rows until flush runs; a row
	/// that fails is logged and the remaining rows are still written.
	/// </summary>
	public virtual void updatePlayerRanking (STPlayerLocalizedRank playerRankData){
		// Region and week come from the list, not the player, so every row of one list gets the
		// same values, which the read path takes back from its first row.
		string region = playerRankData.world.regionName;
		int week = playerRankData.world.week;
		string rankingType = "world";
		foreach (PlayerRank p in playerRankData.world.players) {
			updatePlayerRankingWithType(p, region, week, rankingType);
		}
		
		region = playerRankData.region.regionName;
		week = playerRankData.region.week;
		rankingType = "region";
		foreach (PlayerRank p in playerRankData.region.players) {
			updatePlayerRankingWithType(p, region, week, rankingType);
		}
		
		region = playerRankData.friends.regionName;
		week = playerRankData.friends.week;
		rankingType = "friends";
		foreach (PlayerRank p in playerRankData.friends.players) {
			updatePlayerRankingWithType(p, region, week, rankingType);
		}
	}
	
	/// <summary>
	/// Upserts one player as one row through a fresh SQLStatement on the shared connection, with
	/// values bound as named parameters. Any exception, including one from opening the connection,
	/// is logged and swallowed.
	/// </summary>
	private void updatePlayerRankingWithType(PlayerRank player, string region, int week, string type)
	{
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "INSERT OR REPLACE INTO playerRank " +
				"(type,displayName,playerid,rank,points,regionName,week,onlineProfile, " +
					"sex,handed,backhandHands,hairStyle,headGear,skinColour,hairColour,hatColour,clothes,racquet,shoes) " +
				"VALUES " +
				"(:type,:displayName,:playerid,:rank,:points,:regionName,:week,:onlineProfile, " +
					":sex,:handed,:backhandHands,:hairStyle,:headGear,:skinColour,:hairColour,:hatColour,:clothes,:racquet,:shoes)";
			
			statement.parameters[":type"] = type;
			// A null display name or region is stored as an empty string, so reads see "" rather
			// than NULL.
			statement.parameters[":displayName"] = (player.displayName != null) ? player.displayName : string.Empty;
			statement.parameters[":playerid"] = player.playerid;
			statement.parameters[":rank"] = player.rank;
			statement.parameters[":points"] = player.points;
			statement.parameters[":regionName"] = (region != null) ? region : string.Empty;
			statement.parameters[":week"] = week;
			statement.parameters[":onlineProfile"] = player.onlineProfile;
			
			// Without an avatar every appearance column is written as NULL, which replaces any
			// appearance stored earlier for this type and player.
			if(player.avatar == null) {
				statement.parameters[":sex"] = null;
				statement.parameters[":handed"] = null;
				statement.parameters[":backhandHands"] = null;
				statement.parameters[":hairStyle"] = null;
				statement.parameters[":headGear"] = null;
				statement.parameters[":skinColour"] = null;
				statement.parameters[":hairColour"] = null;
				statement.parameters[":hatColour"] = null;
				statement.parameters[":clothes"] = null;
				statement.parameters[":racquet"] = null;
				statement.parameters[":shoes"] = null;
			}
			else {
				statement.parameters[":sex"] = player.avatar.female ? "female" : "male";
				statement.parameters[":handed"] = player.avatar.leftHanded ? "left" : "right";
				// Booleans become text codes; for example, a two-handed backhand is stored as "2"
				// and a one-handed one as "1".
				statement.parameters[":backhandHands"] = player.avatar.twoHandedBackhand ? "2" : "1";
				statement.parameters[":hairStyle"] = player.avatar.hairStyle;
				statement.parameters[":headGear"] = player.avatar.headGear;
				// Each colour is passed through STCommon.RGBToHex and kept as the string form of
				// its result.
				statement.parameters[":skinColour"] = STCommon.RGBToHex(player.avatar.skinColour).ToString();
				statement.parameters[":hairColour"] = STCommon.RGBToHex(player.avatar.hairColour).ToString();
				statement.parameters[":hatColour"] = STCommon.RGBToHex(player.avatar.hatColour).ToString();
				statement.parameters[":clothes"] = player.avatar.clothes;
				statement.parameters[":racquet"] = player.avatar.racquet;
				statement.parameters[":shoes"] = player.avatar.shoes;
			}
			statement.execute();
		} catch (System.Exception e) {			
			Debug.Log(e);
		}
	}
	
	/// <summary>
	/// A type with no stored rows comes back as a RankData with an empty players array and default
	/// regionName and week.
	/// </summary>
	public virtual STPlayerLocalizedRank retrievePlayerRanking()
	{
		STPlayerLocalizedRank playerRank = new STPlayerLocalizedRank();
		string rankingType = null;
		
		rankingType = "world";
		playerRank.world = retrievePlayerRankingWithType(rankingType);
		
		rankingType = "region";
		playerRank.region = retrievePlayerRankingWithType(rankingType);
		
		rankingType = "friends";
		playerRank.friends = retrievePlayerRankingWithType(rankingType);
		
		return playerRank;
	}
	
	private RankData retrievePlayerRankingWithType(string rankingType)
	{
		RankData rankData = new RankData ();
		rankData.players = new UnityScript.Lang.Array();
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "SELECT * FROM playerRank WHERE type=:type order by rank ASC";
			statement.itemClass = typeof(PlayerRank);
			statement.parameters[":type"] = rankingType;
			statement.execute();
			
			DataTable table = statement.getResult ();
			// A null Rows collection counts as zero rows.
			int rows = (table.Rows == null) ? 0 : table.Rows.Count;
			if (rows == 0) {
				return rankData;
			}
			
			// Rows arrive sorted by rank ascending, so array order is leaderboard order, with rank
			// 1 first.
			for(int i=0; i < rows; ++i){
				PlayerRank player = new PlayerRank(table.Rows[i]);
				rankData.players.Add(player);
			}
			// List-level regionName and week are read from the first row only, which matches
			// because updates give every row of a list the same values. If a cast here throws, the
			// catch logs it and the already filled players are returned without these fields.
			rankData.regionName = (string)table.Rows[0]["regionName"];
			rankData.week = (int)table.Rows[0]["week"];
			return rankData;
		} catch (System.Exception e) {			
			Debug.Log(e);
		}
		return rankData;
	}
	
	/// <summary>
	/// database is assigned before the open call, so the connection property has its path even if
	/// table creation fails. Only SqliteException is caught here, so any other exception escapes
	/// the constructor.
	/// </summary>
	void init ()
	{
		try {
			database = STCommon.connectionString + "ranking.db";
			SQLConnection sql = new SQLConnection();
			sql.open(database);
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
	
	/// <summary>
	/// Deletes the rows of all three types; errors are not caught and reach the caller.
	/// </summary>
	public virtual void flush ()
	{
		SQLStatement statement = new SQLStatement ();
		statement.sqlConnection = connection;
		statement.text = "DELETE FROM playerRank";
		statement.execute ();
	}
	
	/// <summary>
	/// After this, the next access to connection reopens the database, so the store stays usable.
	/// </summary>
	public virtual void dispose() {
		if (_connection != null) {
			_connection.close();
			_connection = null;
		}
	}
	
	/// <summary>
	/// The cached connection is returned only while it and its inner connection are both non-null;
	/// otherwise a new connection to database is opened and cached.
	/// </summary>
	public virtual SQLConnection connection {
		get {
			if(_connection != null && _connection.connection != null) {
				return _connection;
			}
			
			_connection = new SQLConnection();
			_connection.open(database);
			return _connection;
		}
	}
}
