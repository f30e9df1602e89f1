/*
 * Keeps player configurations in a SQLite file, events.db, under STCommon.connectionString. The
 * constructor runs init, which creates the file and the players table only when the file is
 * missing. After that, every query goes through the connection property, which opens one
 * SQLConnection on demand and keeps it. Read methods turn DataTable rows into PlayerConfig
 * objects. Write methods bind PlayerConfig fields to named parameters and use INSERT OR REPLACE,
 * so a row with the same id is overwritten. retrievePlayers, storePlayers and retrievePlayer close
 * the shared connection in finally, and the next access to connection opens it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventsStore  {
	/// <summary>
	/// Full path of events.db, set by init; the connection getter opens this path.
	/// </summary>
	private string databasePath = null; 
	/// <summary>
	/// Table schema used only when init creates a new database file. Because id is the primary key,
	/// INSERT OR REPLACE in the store methods replaces the whole row for a repeated id.
	/// </summary>
	[System.NonSerialized]
	public static string createScriptPlayers = "" + 	"CREATE TABLE IF NOT EXISTS players ( " +
		"id TEXT, " +
		"shortName TEXT, " +
		"fullName TEXT, " +
		"female BOOLEAN, " +
		"leftHanded BOOLEAN, " +
		"twoHandedBackhand BOOLEAN, " +
		"runSpeed REAL, " +
		"serveSpeed REAL, " +
		"smashSpeed REAL, " +
		"forehandSpeed REAL, " +
		"backhandSpeed REAL, " +
		"followThroughTime REAL, " +
		"reactionTime REAL, " +
		"accuracy INTEGER, " +
		"netApproachProbability REAL, " +
		"shotPlacement REAL, " +
		"timingAccuracy INTEGER, " +
		"hairStyle TEXT, " +
		"headGear TEXT, " +
		"skinColour INTEGER, " +
		"hairColour INTEGER, " +
		"hatColour INTEGER, " +
		"kitColour INTEGER, " +
		"kitSecondaryColour INTEGER, " +
		"grunt TEXT, " +
		"PRIMARY KEY ( id ) )";
	
	/// <summary>
	/// Gives the current player account, which decides the gender filter in
	/// loadAllAvatarTourPlayers and the id rule in savePlayerInDb.
	/// </summary>
	private AccountStore accountStore;
	private PlayerAccount playerAccount {
		get { return accountStore.playerAccount; }
	}
	
	/// <summary>
	/// init must run before any query, because databasePath stays null until it does.
	/// </summary>
	public EventsStore(AccountStore accountStore ) {
		init(accountStore);
	}
	
	/// <summary>
	/// Fetches several players in one query and returns them in the same order as playerIds. Ids
	/// with no row are left out, and null is returned when no id matches or a SqliteException is
	/// logged.
	/// </summary>
	public virtual List<PlayerConfig> retrievePlayers( List<string> playerIds ) {
		SQLStatement sql = null;
		try {
			sql = new SQLStatement();
			sql.sqlConnection = connection;
			// Each id gets its own parameter, so the id values are never placed in the SQL text.
			System.Text.StringBuilder whereID = new System.Text.StringBuilder();
			whereID.Append(" WHERE ");
			System.Text.StringBuilder orderByID = new System.Text.StringBuilder();
			// The CASE gives each row the index of its id in the input list. For ids ["a","b"] the
			// text becomes "WHERE id = :pid0 OR id = :pid1 ORDER BY CASE id WHEN :pid0 THEN 0 WHEN
			// :pid1 THEN 1 END", so row "a" sorts before row "b".
			orderByID.Append(" ORDER BY CASE id ");
			for(int i=0; i<playerIds.Count; i++) {
				string paramName = ":pid" + i.ToString();
				sql.parameters[ paramName ] = playerIds[i];
				whereID.Append("id").Append(" = ").Append(paramName);
				if (i < playerIds.Count-1)
					whereID.Append(" OR ");
				orderByID.Append(" WHEN ").Append(paramName).Append(" THEN ").Append(i.ToString());
			}
			orderByID.Append(" END");
			
			// SELECT * means PlayerConfig's row constructor reads the columns from
			// createScriptPlayers by name.
			sql.text = "SELECT * FROM players " + whereID.ToString() + orderByID.ToString();
			sql.execute();
			DataTable players = sql.getResult();
			if( players.Rows == null || players.Rows.Count == 0 )
				return null;
			
			int numOfRows = players.Rows.Count;
			List<PlayerConfig> allPlayers = new List<PlayerConfig> ( numOfRows );
			for( int dataIndex = 0; dataIndex < numOfRows; ++dataIndex ) {
				PlayerConfig player = new PlayerConfig( players.Rows[dataIndex] );
				allPlayers.Add( player );
			}
			return allPlayers;
		} catch( SqliteException x ) {
			Debug.LogError( x );
		} finally {
			// This closes the shared _connection, not a private one, so the connection getter has
			// to open it again on the next call.
			sql.sqlConnection.close();
		}
		
		return null;
	}
	/// <summary>
	/// Writes all players in a single multi-row INSERT OR REPLACE. Every row uses 25 parameters
	/// with the list index as a suffix, so two players bind 50 values, from :id0 to :grunt1.
	/// </summary>
	public virtual void storePlayers( List<PlayerConfig> players ) {
		SQLStatement sql = null;
		try {
			sql = new SQLStatement();
			sql.sqlConnection = connection;
			
			// Builds the placeholder groups, such as "(:id0,...,:grunt0),(:id1,...,:grunt1)". The
			// column order must match the column list in the statement text below.
			System.Text.StringBuilder valuesSQL = new System.Text.StringBuilder();
			int index = 0;
			string number = null;
			for( index = 0; index < players.Count; ++index ) {
				number = index.ToString();
				
				valuesSQL.Append("(");
				valuesSQL.Append( ":id" ).Append( number ).Append(",");
				valuesSQL.Append( ":shortName" ).Append( number ).Append(",");
				valuesSQL.Append( ":fullName" ).Append( number ).Append(",");
				valuesSQL.Append( ":female" ).Append( number ).Append(",");
				valuesSQL.Append( ":leftHanded" ).Append( number ).Append(",");
				valuesSQL.Append( ":twoHandedBackhand" ).Append( number ).Append(",");
				valuesSQL.Append( ":runSpeed" ).Append( number ).Append(",");
				valuesSQL.Append( ":serveSpeed" ).Append( number ).Append(",");
				valuesSQL.Append( ":smashSpeed" ).Append( number ).Append(",");
				valuesSQL.Append( ":forehandSpeed" ).Append( number ).Append(",");
				valuesSQL.Append( ":backhandSpeed" ).Append( number ).Append(",");
				valuesSQL.Append( ":followThroughTime" ).Append( number ).Append(",");
				valuesSQL.Append( ":reactionTime" ).Append( number ).Append(",");
				valuesSQL.Append( ":accuracy" ).Append( number ).Append(",");
				valuesSQL.Append( ":netApproachProbability" ).Append( number ).Append(",");
				valuesSQL.Append( ":shotPlacement" ).Append( number ).Append(",");
				valuesSQL.Append( ":timingAccuracy" ).Append( number ).Append(",");
				valuesSQL.Append( ":hairStyle" ).Append( number ).Append(",");
				valuesSQL.Append( ":headGear" ).Append( number ).Append(",");
				valuesSQL.Append( ":skinColour" ).Append( number ).Append(",");
				valuesSQL.Append( ":hairColour" ).Append( number ).Append(",");
				valuesSQL.Append( ":hatColour" ).Append( number ).Append(",");
				valuesSQL.Append( ":kitColour" ).Append( number ).Append(",");
				valuesSQL.Append( ":kitSecondaryColour" ).Append( number ).Append(",");
				valuesSQL.Append( ":grunt" ).Append( number );
				valuesSQL.Append(")");
				
				// The comma goes only between groups; a trailing comma would make the VALUES
				// clause invalid.
				if( index < players.Count - 1 )
					valuesSQL.Append(",");
			}
			
			// A second pass binds the values under the same names the first pass wrote. A name
			// that differs between the two loops leaves a placeholder unbound.
			for( index = 0; index < players.Count; ++index ) {
				number = index.ToString();
				
				PlayerConfig player = players[ index ];
				sql.parameters[ ":id" + number ] = player.id;
				sql.parameters[ ":shortName" + number] = player.shortName;
				sql.parameters[ ":fullName" + number] = player.fullName;
				sql.parameters[ ":female" + number] = player.female;
				sql.parameters[ ":leftHanded" + number] = player.leftHanded;
				sql.parameters[ ":twoHandedBackhand" + number] = player.twoHandedBackhand;
				sql.parameters[ ":runSpeed" + number] = player.runSpeed;
				sql.parameters[ ":serveSpeed" + number] = player.serveSpeed;
				sql.parameters[ ":smashSpeed" + number] = player.smashSpeed;
				sql.parameters[ ":forehandSpeed" + number] = player.forehandSpeed;
				sql.parameters[ ":backhandSpeed" + number] = player.backhandSpeed;
				sql.parameters[ ":followThroughTime" + number] = player.followThroughTime;
				sql.parameters[ ":reactionTime" + number] = player.reactionTime;
				sql.parameters[ ":accuracy" + number] = player.accuracy;
				sql.parameters[ ":netApproachProbability" + number] = player.netApproachProbability;
				sql.parameters[ ":shotPlacement" + number] = player.shotPlacement;
				sql.parameters[ ":timingAccuracy" + number] = player.timingAccuracy;
				sql.parameters[ ":hairStyle" + number] = player.hairStyle;
				sql.parameters[ ":headGear" + number] = player.headGear;
				// Colours are converted by STCommon.ColorToDecimal before binding, to fit the
				// INTEGER colour columns.
				sql.parameters[ ":skinColour" + number] = STCommon.ColorToDecimal(player.skinColour);
				sql.parameters[ ":hairColour" + number] = STCommon.ColorToDecimal(player.hairColour);
				sql.parameters[ ":hatColour" + number] = STCommon.ColorToDecimal(player.hatColour);
				sql.parameters[ ":kitColour" + number] = STCommon.ColorToDecimal(player.kitColour);
				sql.parameters[ ":kitSecondaryColour" + number] = STCommon.ColorToDecimal(player.kitSecondaryColour);
				sql.parameters[ ":grunt" + number] = player.grunt;
				
			}
			
			sql.text = "INSERT OR REPLACE INTO players " +
				"( id, shortName, fullName, female, leftHanded, twoHandedBackhand, runSpeed" +
				", serveSpeed, smashSpeed, forehandSpeed, backhandSpeed, followThroughTime" +
				", reactionTime, accuracy, netApproachProbability, shotPlacement, timingAccuracy" +
				", hairStyle, headGear, skinColour, hairColour, hatColour, kitColour" +
				", kitSecondaryColour, grunt )" +
				" VALUES " + valuesSQL.ToString();
			
			valuesSQL = null;
			sql.execute();
		} catch( SqliteException x ) {
			Debug.LogError( x );
		} finally {
			sql.sqlConnection.close();
		}
	}
	
	/// <summary>
	/// Looks up one player by exact id. It returns null when there is no row or when a
	/// SqliteException is logged.
	/// </summary>
	public virtual PlayerConfig retrievePlayer( string id ) {
		SQLStatement sql = null;
		try {
			sql = new SQLStatement();
			sql.sqlConnection = connection;
			
			sql.text = "SELECT * FROM players WHERE id = :id";
			sql.parameters[":id"] = id;
			sql.execute();
			DataTable player = sql.getResult();
			if( player.Rows == null || player.Rows.Count == 0 )
				return null;
			
			PlayerConfig playerConfig = new PlayerConfig( player.Rows[0] );
			return playerConfig;
		} catch( SqliteException x ) {
			Debug.LogError( x );
		} finally {
			sql.sqlConnection.close();
		}
		
		return null;
	}
	
	/// <summary>
	/// Loads every player whose id contains the account's gender letter followed by a literal
	/// underscore. Results are keyed by id in a Hashtable, and an empty table is returned when
	/// nothing matches.
	/// </summary>
	public virtual Hashtable loadAllAvatarTourPlayers() {
		SQLStatement sql = new SQLStatement();
		sql.sqlConnection = connection;
		// With a female account the pattern becomes '%F\_%' with ESCAPE '\'. The backslash makes
		// '_' match only a real underscore instead of any single character, so "F_" can appear
		// anywhere in the id.
		sql.text = string.Format("select * from players where id LIKE '%{0}{1}_%' ESCAPE '{1}'",
			playerAccount.playerGender == "female" ? "F": "M",
			@"\");
		sql.execute();
		DataTable players = sql.getResult();
		// A null Rows collection counts as zero rows, so the result is then an empty Hashtable
		// rather than null.
		int numOfRows = players.Rows == null ? 0 : players.Rows.Count;
		Hashtable players1 = new Hashtable();
		
		if( numOfRows > 0 ) {
			for( int dataIndex = 0; dataIndex < numOfRows; ++dataIndex )
				players1[players.Rows[dataIndex]["id"]] = new PlayerConfig( players.Rows[dataIndex] );
		}
		return players1;
	}

	/// <summary>
	/// Saves one player. Before binding, it replaces the player's id with TourStore.getPlayerId,
	/// built from the account's female flag and the player's shortName. Two players with the same
	/// shortName and the same account gender therefore overwrite each other's row.
	/// </summary>
	public virtual void savePlayerInDb(string matchId, PlayerConfig player) {
		SQLStatement sql = new SQLStatement();
		sql.sqlConnection = connection;
		
		sql.text = "INSERT OR REPLACE INTO players " +
			"( id, shortName, fullName, female, leftHanded, twoHandedBackhand, runSpeed" +
			", serveSpeed, smashSpeed, forehandSpeed, backhandSpeed, followThroughTime" +
			", reactionTime, accuracy, netApproachProbability, shotPlacement, timingAccuracy" +
			", hairStyle, headGear, skinColour, hairColour, hatColour, kitColour" +
			", kitSecondaryColour, grunt )" +
			" VALUES " +
			"( :id, :shortName, :fullName, :female, :leftHanded, :twoHandedBackhand, :runSpeed" +
			", :serveSpeed, :smashSpeed, :forehandSpeed, :backhandSpeed, :followThroughTime" +
			", :reactionTime, :accuracy, :netApproachProbability, :shotPlacement, :timingAccuracy" +
			", :hairStyle, :headGear, :skinColour, :hairColour, :hatColour, :kitColour" +
			", :kitSecondaryColour, :grunt)";

		// The id is written back onto the PlayerConfig object, so the caller sees the same id that
		// is stored.
		player.id = TourStore.getPlayerId(playerAccount.female, player.shortName);
		
		sql.parameters[":id"] = player.id;
		sql.parameters[":shortName"] = player.shortName;
		sql.parameters[":fullName"] = player.fullName;
		sql.parameters[":female"] = player.female;
		sql.parameters[":leftHanded"] = player.leftHanded;
		sql.parameters[":twoHandedBackhand"] = player.twoHandedBackhand;
		sql.parameters[":runSpeed"] = player.runSpeed;
		sql.parameters[":serveSpeed"] = player.serveSpeed;
		sql.parameters[":smashSpeed"] = player.smashSpeed;
		sql.parameters[":forehandSpeed"] = player.forehandSpeed;
		sql.parameters[":backhandSpeed"] = player.backhandSpeed;
		sql.parameters[":followThroughTime"] = player.followThroughTime;
		sql.parameters[":reactionTime"] = player.reactionTime;
		sql.parameters[":accuracy"] = player.accuracy;
		sql.parameters[":netApproachProbability"] = player.netApproachProbability;
		sql.parameters[":shotPlacement"] = player.shotPlacement;
		sql.parameters[":timingAccuracy"] = player.timingAccuracy;
		sql.parameters[":hairStyle"] = player.hairStyle;
		sql.parameters[":headGear"] = player.headGear;
		sql.parameters[":skinColour"] = STCommon.ColorToDecimal(player.skinColour);
		sql.parameters[":hairColour"] = STCommon.ColorToDecimal(player.hairColour);
		sql.parameters[":hatColour"] = STCommon.ColorToDecimal(player.hatColour);
		sql.parameters[":kitColour"] = STCommon.ColorToDecimal(player.kitColour);
		sql.parameters[":kitSecondaryColour"] = STCommon.ColorToDecimal(player.kitSecondaryColour);
		sql.parameters[":grunt"] = player.grunt;
		sql.execute();
	}
	
	/// <summary>
	/// Cached connection, created by the connection getter and cleared by dispose.
	/// </summary>
	SQLConnection _connection = null;
	
	/// <summary>
	/// Only a missing file triggers table creation. An existing events.db is used as it is, without
	/// checking its schema.
	/// </summary>
	private void init(AccountStore accountStore) {
		this.accountStore = accountStore;
		
		SQLConnection sqlConnection = null;
		SQLStatement createStatement = null;
		try {
			databasePath = STCommon.connectionString + "events.db";

			if (!System.IO.File.Exists(databasePath)) {
				sqlConnection = new SQLConnection();
				sqlConnection.open(databasePath); 
				createStatement = new SQLStatement();
				createStatement.sqlConnection = sqlConnection;
				createStatement.text = createScriptPlayers;
				createStatement.execute();
			}

			
		} catch( SqliteException x ) {
			Debug.LogError( x );
		} finally {
			// sqlConnection is non-null only when a new file was created; the creation connection
			// is closed here. Any cached _connection is dropped too, so later queries open a fresh
			// one.
			if ( sqlConnection != null ) {
				createStatement.sqlConnection.close();
				createStatement = null;
				sqlConnection.close();
				sqlConnection = null;
				if( _connection != null )
					_connection.close();
				_connection = null;
			}
		}
	}
	
	/// <summary>
	/// Closes the cached connection if there is one. A later query reopens it through the
	/// connection getter.
	/// </summary>
	public virtual void dispose() {
		if( _connection != null ) {
			_connection.close();
			_connection = null;
		}
	}
	
	/// <summary>
	/// Opens a connection the first time, or again when the wrapper's inner connection is null.
	/// Otherwise it returns the cached instance, which all the query methods share.
	/// </summary>
	public virtual SQLConnection connection {
		get {
			if (_connection == null || _connection.connection == null) {
				_connection = new SQLConnection();
				_connection.open( databasePath );
			}
			return _connection;
		}
	}
	
	/// <summary>
	/// Does nothing; writes are sent to the database as each statement executes.
	/// </summary>
	public virtual void flush() {
	}
}
