/*
 * Keeps live events in a local SQLite table in events.db, one row per player gender and match id,
 * and rebuilds LiveEvent objects from those rows. Each public method takes the shared connection
 * from the connection property, runs one or a few statements, and closes that connection before
 * returning, so the property opens a new one on the next use. Rows are written and read for the
 * gender of the current player account. Only the opponent's id is kept in the row: the full
 * opponent is stored through the EventsStore and fetched again on read. The constructor must run
 * first, because init sets the database path and creates the table.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Each instance holds an AccountStore, used for the player gender and player config, and an
/// EventsStore, used for opponent players, plus a connection that is opened on demand.
/// </summary>
[Serializable]
public class LiveStore
{
	AccountStore accountStore;
	EventsStore eventsStore;
	/// <summary>
	/// Cached connection handed out by the connection property; methods close it when they finish,
	/// and init and dispose reset it.
	/// </summary>
	SQLConnection _connection;
	/// <summary>
	/// Path to events.db, set in init; the connection property opens this path, so it has to be set
	/// before any query runs.
	/// </summary>
	string databasePath;

	public LiveStore(AccountStore accountStore, EventsStore eventsStore) : base()
	{
		init(accountStore, eventsStore);
	}

	// Handle the events
	[NonSerialized]
	public static string createLiveEvents = "CREATE TABLE IF NOT EXISTS liveEvents ( " + 
		"gender TEXT, " +
		"matchId TEXT, " +
		"eventType Text, " +
		"title  TEXT, " +
		"description TEXT, " +
		"startTime INTEGER, " +
		"endTime INTEGER, " +
		"splashImage TEXT, " +
		"scoreDescription TEXT, " +
		"emailRequired BOOLEAN, " +
		"venueSurface TEXT," +
		"venueAssetBundle TEXT," +
		"venueTileImage TEXT, " +
		"venueCrowd BOOLEAN, " +
		"venueFrench BOOLEAN, " +
		"venueAmbient TEXT, " +
		"venueUmpire BOOLEAN, " +
		"venueNetShadow BOOLEAN, " +
		"venueShadow BOOLEAN, " +
		"venueOfficials TEXT, " +
		"venueBackboard TEXT, " +
		"venueCourtSurface TEXT, " +
		"venueCourtSurround TEXT, " +
		"venueSurfaceTexture TEXT, " +
		"venueCourtType TEXT, " +
		"venueLinesLogo TEXT, " +
		"venueScuffMarks TEXT, " +
		"menuBackground TEXT, " +
		"gameType TEXT, " +
		"gameLength INTEGER, " +
		"tokens TEXT," +
		"opponentId TEXT, " +
		"tileColour TEXT," +

		"PRIMARY KEY ( gender, matchId ) )";

	/// <summary>
	/// The gender of this account scopes almost every query; accountStore is set by init during
	/// construction.
	/// </summary>
	PlayerAccount playerAccount{ get{ return accountStore.playerAccount; } }

	/// <summary>
	/// Prunes daily events whose end time has already passed and that have no stored result in the
	/// given progress store, so events that were played stay available.
	/// </summary>
	public virtual void  removeClosedEvents (ProgressStore progressStore)
	{
		SQLStatement statement = null;
		try {
			// Remove events which have ended	// & don't have a saved progress ie they weren't played
			uint currentTime = timestamp.now ();
			statement = new SQLStatement ();
			statement.sqlConnection = connection;
			statement.text = 
				"SELECT matchId " +
					"FROM   liveEvents " + 
					"WHERE  endTime < :currentTime AND eventType == 'daily'";
			statement.parameters [":currentTime"] = currentTime;
			statement.execute ();
			DataTable dataTable = statement.getResult ();
			// Each match id is checked on its own, and the same statement object is reused for the
			// delete; the earlier :currentTime parameter stays bound but the delete text does not
			// use it.
			for (int i = 0; i < dataTable.Rows.Count; i++){
				if (progressStore.retrieveLiveEventResult (dataTable.Rows [i] ["matchId"] as string) == null) {
					// Deletes by match id alone, so the rows for that match are removed for every
					// gender, not just the current one.
					statement.text = 
						"DELETE FROM liveEvents " + 
							"WHERE matchId = :matchId";	
					statement.parameters [":matchId"] = dataTable.Rows [i] ["matchId"];
					statement.execute ();
				}
			}
		} catch (SqliteException ex) {
			Debug.LogError (ex);
		} finally {
			statement.sqlConnection.close();
		}
	}

	/// <summary>
	/// Writes all events in one multi-row INSERT OR REPLACE keyed on (gender, matchId), so storing
	/// an event again overwrites its row; afterwards every opponent is saved through the
	/// EventsStore.
	/// </summary>
	public virtual void  storeLiveEvents (List<LiveEvent> events)
	{
		SQLStatement statement = null;
		try {
			statement = new SQLStatement ();
			statement.sqlConnection = connection;
			int i = 0;
			// Placeholder names carry the row index so each row binds its own values; for two
			// events the text becomes (:gender0, ..., :opponent0),(:gender1, ..., :opponent1).
			var query = new StringBuilder ();
			var opponents = new List<PlayerConfig> ();
			string lastIndex = null;
			for (i = 0; i < events.Count; i++) {
				lastIndex = i.ToString ();
				query.Append ("(");
				query.Append (":gender").Append (lastIndex).Append (",");
				query.Append (":matchId").Append (lastIndex).Append (",");
				query.Append (":eventType").Append (lastIndex).Append (",");
				query.Append (":title").Append (lastIndex).Append (",");
				query.Append (":description").Append (lastIndex).Append (",");
				query.Append (":startTime").Append (lastIndex).Append (",");
				query.Append (":endTime").Append (lastIndex).Append (",");
				query.Append (":splashImage").Append (lastIndex).Append (",");
				query.Append (":scoreDescription").Append (lastIndex).Append (",");
				query.Append (":emailRequired").Append (lastIndex).Append (",");
				query.Append (":venueSurface").Append (lastIndex).Append (",");
				query.Append (":venueAssetBundle").Append (lastIndex).Append (",");
				query.Append (":venueTileImage").Append (lastIndex).Append (",");
				query.Append (":venueCrowd").Append (lastIndex).Append (",");
				query.Append (":venueFrench").Append (lastIndex).Append (",");
				query.Append (":venueAmbient").Append (lastIndex).Append (",");
				query.Append (":venueUmpire").Append (lastIndex).Append (",");
				query.Append (":venueNetShadow").Append (lastIndex).Append (",");
				query.Append (":venueShadow").Append (lastIndex).Append (",");
				query.Append (":venueOfficials").Append (lastIndex).Append (",");
				query.Append (":venueBackboard").Append (lastIndex).Append (",");
				query.Append (":venueCourtSurface").Append (lastIndex).Append (",");
				query.Append (":venueCourtSurround").Append (lastIndex).Append (",");
				query.Append (":venueSurfaceTexture").Append (lastIndex).Append (",");
				query.Append (":venueCourtType").Append (lastIndex).Append (",");
				query.Append (":venueLinesLogo").Append (lastIndex).Append (",");
				query.Append (":venueScuffMarks").Append (lastIndex).Append (",");
				// gameType through opponent must stay in the same order as the column list built
				// below, which names tokens, tileColour, menuBackground and opponentId last.
				query.Append (":gameType").Append (lastIndex).Append (",");
				query.Append (":gameLength").Append (lastIndex).Append (",");
				query.Append (":tokens").Append (lastIndex).Append (",");
				query.Append (":tileColour").Append (lastIndex).Append (",");
				query.Append (":menuBackground").Append (lastIndex).Append (",");
				query.Append (":opponent").Append (lastIndex);
				query.Append (")");
				// A comma goes between the groups but not after the last one.
				if (i < events.Count - 1)
					query.Append (",");
			}
			// The second pass binds values under the same indexed names; the gender comes from the
			// current account, not from the event.
			for (i = 0; i < events.Count; i++) {
				var lEvent = events [i];
				lastIndex = i.ToString ();
				statement.parameters [":gender" + lastIndex] = playerAccount.playerGender;
				statement.parameters [":matchId" + lastIndex] = lEvent.matchId;
				statement.parameters [":eventType" + lastIndex] = lEvent.eventType;
				statement.parameters [":title" + lastIndex] = lEvent.title;
				statement.parameters [":description" + lastIndex] = lEvent.description;
				statement.parameters [":startTime" + lastIndex] = lEvent.startTime;
				statement.parameters [":endTime" + lastIndex] = lEvent.endTime;
				statement.parameters [":splashImage" + lastIndex] = lEvent.splashImage;
				statement.parameters [":scoreDescription" + lastIndex] = lEvent.scoreDescription;
				statement.parameters [":emailRequired" + lastIndex] = lEvent.emailRequired;
				statement.parameters [":venueSurface" + lastIndex] = lEvent.venue.surface;
				statement.parameters [":venueAssetBundle" + lastIndex] = lEvent.venue.assets;
				statement.parameters [":venueTileImage" + lastIndex] = lEvent.venue.tileImage;
				statement.parameters [":venueCrowd" + lastIndex] = lEvent.venue.crowd;
				statement.parameters [":venueFrench" + lastIndex] = lEvent.venue.french;
				statement.parameters [":venueAmbient" + lastIndex] = lEvent.venue.ambientToString ();
				statement.parameters [":venueUmpire" + lastIndex] = lEvent.venue.umpire;
				statement.parameters [":venueNetShadow" + lastIndex] = lEvent.venue.netShadow;
				statement.parameters [":venueShadow" + lastIndex] = lEvent.venue.shadow;
				statement.parameters [":venueOfficials" + lastIndex] = lEvent.venue.officials;
				// Colours are stored as hex text produced by STCommon.RGBToHex, and the ambient
				// setting is stored as the text from ambientToString.
				statement.parameters [":venueBackboard" + lastIndex] = STCommon.RGBToHex (lEvent.venue.backboard);
				statement.parameters [":venueCourtSurface" + lastIndex] = STCommon.RGBToHex (lEvent.venue.courtSurface);
				statement.parameters [":venueCourtSurround" + lastIndex] = STCommon.RGBToHex (lEvent.venue.courtSurround);
				statement.parameters [":venueSurfaceTexture" + lastIndex] = lEvent.venue.surfaceTexture;
				statement.parameters [":venueCourtType" + lastIndex] = lEvent.venue.courtType;
				statement.parameters [":venueLinesLogo" + lastIndex] = lEvent.venue.linesLogo;
				statement.parameters [":venueScuffMarks" + lastIndex] = lEvent.venue.scuffMarks;
				// The token count is saved as the Base64 of its decimal text, so a count of 5 is
				// stored as the Base64 of "5".
				var token = Convert.ToBase64String (Encoding.UTF8.GetBytes (lEvent.numberOfTokens.ToString ()));
				statement.parameters [":gameType" + lastIndex] = lEvent.gameType.scoreType;
				statement.parameters [":gameLength" + lastIndex] = lEvent.gameType.gameLength;
				statement.parameters [":tokens" + lastIndex] = token;
				statement.parameters [":tileColour" + lastIndex] = STCommon.RGBToHex (lEvent.tileColour);
				statement.parameters [":menuBackground" + lastIndex] = STCommon.RGBToHex (lEvent.venue.menuBackground);
				// Only the opponent id goes into the row; the full opponent is collected here and
				// stored after the insert.
				statement.parameters [":opponent" + lastIndex] = lEvent.opponent.id;
				opponents.Add (lEvent.opponent);
			}
			statement.text = 
				"INSERT OR REPLACE INTO liveEvents " +
					"( gender, matchId, eventType, title, description, startTime, endTime" +
					",splashImage, scoreDescription, emailRequired" +
					",venueSurface, venueAssetBundle, venueTileImage, venueCrowd, venueFrench, venueAmbient,venueUmpire, " +
					"venueNetShadow, venueShadow, venueOfficials, venueBackboard, venueCourtSurface, venueCourtSurround, " +
					"venueSurfaceTexture, venueCourtType, venueLinesLogo, venueScuffMarks, " +
					"gameType, gameLength, tokens, tileColour, menuBackground, opponentId )" +
					"VALUES " + query.ToString ();
			query = null;
			statement.execute();				
			// Opponents are stored only after the insert's execute returns; a SQLite exception
			// there skips this step.
			eventsStore.storePlayers(opponents);
		} catch (SqliteException ex) {
			Debug.LogError (ex);
		} finally {
			statement.sqlConnection.close();
		}		
	}

	/// <summary>
	/// Returns all events for the current gender with the earliest start time first: the query
	/// sorts newest first and Reverse flips the list. An empty table gives an empty list, and a
	/// SQLite error gives null.
	/// </summary>
	public virtual List<LiveEvent> retrieveLiveEvents ()
	{
		SQLStatement statement = null;
		try {
			statement = new SQLStatement ();
			statement.sqlConnection = connection;
			statement.text =
				"SELECT * " +
					"FROM liveEvents " +
					"WHERE gender = :gender " + 
					"ORDER BY startTime DESC ";
			statement.parameters [":gender"] = playerAccount.playerGender;
			statement.execute ();
			DataTable dataTable = statement.getResult ();
			var rowCount = dataTable.Rows == null ? 0 : dataTable.Rows.Count;
			var events = new List<LiveEvent> (rowCount);
			if (rowCount > 0) {
				for (int i = 0; i < rowCount; i++) {
					// LiveEvent and VenueParams each read their fields from the same row, and the
					// opponent is looked up by the stored id.
					LiveEvent liveEvent = new LiveEvent (dataTable.Rows [i]);
					liveEvent.opponent = eventsStore.retrievePlayer (dataTable.Rows [i] ["opponentId"] as string);
					liveEvent.venue = new VenueParams (dataTable.Rows [i]);	
					events.Add (liveEvent);
				}
			}
			events.Reverse();
			return events;
		} catch (SqliteException ex) {
			Debug.LogError (ex);
		} finally {
			statement.sqlConnection.close();
		}
		return null;
	}

	/// <summary>
	/// Looks up one event by match id for the current gender; the primary key allows at most one
	/// such row. Returns null when nothing matches or when SQLite throws.
	/// </summary>
	public virtual LiveEvent retrieveLiveEvent (string matchId)
	{
		SQLStatement statement = null;
		try {
			statement = new SQLStatement ();
			statement.sqlConnection = connection;
			statement.text = 
				"SELECT * " +
					"FROM liveEvents " +
					"WHERE gender = :gender " + 
					"AND matchId = :matchId";
			statement.parameters [":gender"] = playerAccount.playerGender;
			statement.parameters [":matchId"] = matchId;
			statement.execute ();
			DataTable dataTable = statement.getResult ();
			var rowCount = dataTable.Rows == null ? 0 : dataTable.Rows.Count;
			if (rowCount > 0) {
				LiveEvent liveEvent = new LiveEvent (dataTable.Rows [0]);
				liveEvent.opponent = eventsStore.retrievePlayer (dataTable.Rows [0] ["opponentId"] as string); 
				liveEvent.venue = new VenueParams (dataTable.Rows [0]);
				return liveEvent;
			}			
		} catch (SqliteException ex) {
			Debug.LogError (ex);
		} finally {
			statement.sqlConnection.close();
		}
		return null;
	}

	/// <summary>
	/// Removes one event for the current gender; any exception, not only a SQLite one, is logged at
	/// normal level rather than as an error.
	/// </summary>
	public virtual void  deleteEvent (string matchId)
	{
		SQLStatement statement = null;
		try {
			statement = new SQLStatement ();
			statement.sqlConnection = connection;
			statement.text = "DELETE FROM liveEvents WHERE gender = :gender AND matchId = :matchId";
			statement.parameters [":gender"] = playerAccount.playerGender;
			statement.parameters [":matchId"] = matchId;
			statement.execute();
		} catch (System.Exception ex) {
			Debug.Log (ex);	
		} finally {
			statement.sqlConnection.close();
		}
	}

	/// <summary>
	/// Returns the earliest-starting event whose window contains the current time, with both start
	/// and end included. The loop returns on its first row, so no later row is ever built.
	/// </summary>
	public virtual LiveEvent getFirstActiveLiveEvent ()
	{
		SQLStatement statement = new SQLStatement ();
		statement.sqlConnection = connection;
		statement.text =
			"SELECT * " +
			"FROM liveEvents " +
			"WHERE gender = :gender and ( startTime<=:startTime and endTime>=:endTime )" +
			"ORDER BY startTime ASC ";
			// The time is read once so that both bounds use the same instant.
			var time = timestamp.now ();
		statement.parameters [":gender"] = playerAccount.playerGender;
		statement.parameters [":startTime"] = time;
		statement.parameters [":endTime"] = time;
		statement.execute ();
		DataTable dataTable = statement.getResult ();
		var rowCount = dataTable.Rows == null ? 0 : dataTable.Rows.Count;
		if (rowCount > 0) {
			for (int i = 0; i < rowCount; i++) {
				LiveEvent liveEvent = new LiveEvent (dataTable.Rows [i]);
				liveEvent.opponent = eventsStore.retrievePlayer (dataTable.Rows [i] ["opponentId"] as String);
				liveEvent.venue = new VenueParams (dataTable.Rows [i]);
				return liveEvent;
			}
		}
		return null;
	}

	/// <summary>
	/// Builds a live-mode match config from a stored event: level 0, the account's player, and the
	/// event's venue, opponent and daily and token flags; gameType.assign then adds the game
	/// settings.
	/// </summary>
	public virtual MatchConfig retrieveMatch (string matchId)
	{
		try {
			var liveEvent = retrieveLiveEvent (matchId);
			var match = new MatchConfig ();
			match.id = liveEvent.matchId;
			match.gameMode = "live";
			match.gameLevel = 0;
			match.venue = liveEvent.venueConfig;
			match.player = playerAccount.toPlayerConfig ();
			match.opponent = liveEvent.opponent;
			match.isDaily = liveEvent.isDaily;
			match.isToken = liveEvent.isToken;
			liveEvent.gameType.assign (match);
			return match;
		} catch (SqliteException ex) {
			Debug.LogError (ex);
		}
		return null;
	}

	// -- privates
	void  init (AccountStore accountStore, EventsStore eventsStore)
	{
		this.accountStore = accountStore;
		this.eventsStore = eventsStore;
		// Opens a short-lived connection of its own only to create the table, then closes it and
		// clears the cached connection, so later calls open a fresh one through the connection
		// property.
		SQLConnection connection = null;
		SQLStatement statement = null;
		try {
			// The path is STCommon.connectionString with events.db appended, and the connection
			// property reuses it.
			databasePath = STCommon.connectionString + "events.db";
			connection = new SQLConnection ();
			connection.open (databasePath);
			statement = new SQLStatement ();
			statement.sqlConnection = connection;
			statement.text = createLiveEvents;
			statement.execute ();
		} catch (SqliteException ex) {
			Debug.LogError (ex);
		} finally {
			// Cleanup runs only if a connection object was created; it closes the statement's
			// connection, the local connection and any cached one.
			if (!(connection == null)){
				statement.sqlConnection.close();
				statement = null;
				connection.close();
				connection = null;
				if (!(_connection == null))
					_connection.close();
				_connection = null;
			}
		}
	
	}

	/// <summary>
	/// Closes and drops the cached connection; a later query reopens it through the connection
	/// property.
	/// </summary>
	public virtual void  dispose ()
	{
		if (!(_connection == null)) {
			_connection.close ();
			_connection = null;
		}
	}

	// data access
	public virtual SQLConnection connection{ get {
			// Opens a new connection when none is cached or when the cached wrapper's inner
			// connection is null, so a caller that closed it gets a fresh one.
			if (_connection == null || _connection.connection == null) {
				_connection = new SQLConnection ();
				_connection.open (databasePath);
			}
			return _connection;
		}
	}

	/// <summary>
	/// Deletes every live event row for all genders, not only for the current one.
	/// </summary>
	public virtual void flush() {
		SQLStatement statement = new SQLStatement ();
		statement.sqlConnection = connection;
		statement.text = "DELETE FROM liveEvents";
		statement.execute();
		statement.sqlConnection.close ();
		statement = null;
	}
}
