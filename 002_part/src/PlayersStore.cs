/*
 * Reads players and matches from a local SQLite file and turns match rows into MatchConfig
 * objects, with the venue looked up, the player built from the account store and the opponent
 * found by a second query on players. The connection opens lazily on first use through the
 * connection property and is then reused. The constructor makes sure the file exists and may start
 * downloading a fresh copy. A finished download closes the connection and copies the temporary
 * file over the live one, and the next query reopens it. The time of the last download is kept in
 * the settings store under "playersDownloaded".
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

[System.Serializable]
public class PlayersStore
{
	private Downloader downloader;
	private SettingsStore settingsStore;

	/// <summary>
	/// init runs first so databasePath is set before any query opens the connection.
	/// </summary>
	public PlayersStore (SettingsStore settingsStore) {
		this.settingsStore = settingsStore;
		init ();
		downloadPlayersIfDue();
	}
	
	[System.NonSerialized]
	private static readonly int playersDbUpdatePeriod = 432000; //5 days
	
	private string databasePath;
	
	private SqliteDatabase _connection;
	
	/// <summary>
	/// Doubles single quotes so the value stays inside a quoted SQL literal, e.g. O'Neil becomes
	/// O''Neil; null stays null, and concatenation then yields an empty literal ''.
	/// </summary>
	private static string escapeSql (string value)
	{
		return (value == null) ? null : value.Replace("'", "''");
	}
	
	/// <summary>
	/// Only the first matching row is used; null comes back both when nothing matches and when the
	/// query throws, which is logged.
	/// </summary>
	public virtual PlayerConfig retrievePlayer (string id)
	{
		try {
			DataTable table = connection.ExecuteQuery("SELECT * FROM players WHERE id='"+ escapeSql(id) + "'");
			if (table.Rows == null || table.Rows.Count == 0) {
				return null;
			}
			
			return new PlayerConfig(table.Rows[0]);
		} catch(SqliteException e) {
			GAManager.logError(e.ToString());
			return null;
		}
	}
	
	/// <summary>
	/// The player is the current account's player, while the opponent comes from retrievePlayer and
	/// is null if that id has no players row.
	/// </summary>
	public virtual MatchConfig retrieveMatch (string id)
	{
		try {
			
			DataTable table = connection.ExecuteQuery("SELECT * FROM matches WHERE id='"+ escapeSql(id) + "'");
			if (table.Rows == null || table.Rows.Count == 0) {
				return null;
			}
			
			MatchStoreItem matchItem = new MatchStoreItem(table.Rows[0]);
			
			MatchConfig config = new MatchConfig();
			config.id = matchItem.id;
			config.gameMode = matchItem.gameMode;
			config.gameLevel = matchItem.level;
			config.venue = Venues.getVenue(matchItem.venueId);
			config.player = App.Instance().storeManager.accountStore.playerAccount.toPlayerConfig();
			config.player.userControlled = true;
			
			config.opponent = retrievePlayer(matchItem.opponentId);
			config.numberOfSets = matchItem.numberOfSets;
			return config;
		} catch(SqliteException e) {
			GAManager.logError(e.ToString());
			return null;
		}
	}
	
	/// <summary>
	/// Rows come ordered by level, and null, not an empty list, is returned when no match has this
	/// mode.
	/// </summary>
	public virtual List<MatchConfig> retrieveMode (string gameMode)
	{
		
		try {
			DataTable table = connection.ExecuteQuery("SELECT * FROM matches WHERE gameMode='"+ escapeSql(gameMode) + "' ORDER BY level");
			int rows = (table.Rows == null) ? 0 : table.Rows.Count;
			if (rows == 0) {
				return null;
			}
			
			List<MatchConfig> events = new List<MatchConfig>();
			for(int i=0; i < rows; ++i){
				MatchStoreItem matchItem = new MatchStoreItem(table.Rows[i]);
			
				MatchConfig config = new MatchConfig();
				config.id = matchItem.id;
				config.gameMode = matchItem.gameMode;
				config.gameLevel = matchItem.level;
				config.venue = Venues.getVenue(matchItem.venueId);
				// Unlike retrieveMatch, the account's player config is built from the match's own
				// playerId row.
				config.player = App.Instance().storeManager.accountStore.isLoggedIn().toPlayerConfig(retrievePlayer(matchItem.playerId));
				config.player.userControlled = true;
			
				config.opponent = retrievePlayer(matchItem.opponentId);
				config.numberOfSets = matchItem.numberOfSets;
				events.Add(config);
			}
			return events;
		} catch(SqliteException e) {
			GAManager.logError(e.ToString());
			return null;
		}
	}
	
	/// <summary>
	/// Same as retrieveMode but also filtered by playerId, and the player config is built without a
	/// players row.
	/// </summary>
	public virtual List<MatchConfig> retrieveModePlayer (string gameMode, string player)
	{
		
		try {
			DataTable table = connection.ExecuteQuery("SELECT * FROM matches WHERE gameMode='"+ escapeSql(gameMode) + "' AND playerId = '" + escapeSql(player) + "' ORDER BY level");
			int rows = (table.Rows == null) ? 0 : table.Rows.Count;
			if (rows == 0) {
				return null;
			}
			
			List<MatchConfig> events = new List<MatchConfig>();
			for(int i=0; i < rows; ++i){
				MatchStoreItem matchItem = new MatchStoreItem(table.Rows[i]);
			
				MatchConfig config = new MatchConfig();
				config.id = matchItem.id;
				config.gameMode = matchItem.gameMode;
				config.gameLevel = matchItem.level;
				config.venue = Venues.getVenue(matchItem.venueId);
				config.player = App.Instance().storeManager.accountStore.isLoggedIn().toPlayerConfig();
				config.player.userControlled = true;
			
				config.opponent = retrievePlayer(matchItem.opponentId);
				config.numberOfSets = matchItem.numberOfSets;
				events.Add(config);
			}
			return events;
		} catch(SqliteException e) {
			GAManager.logError(e.ToString());
			return null;
		}
	}
	
	public virtual void downloadPlayersIfDue()
	{
		uint lastDownloadTime = (uint)settingsStore.retrieve("playersDownloaded");
		uint currentTime = timestamp.forDate(DateTime.UtcNow);
		// Times are Unix seconds, so with a last download of 1,000,000 a new one starts only once
		// the current time passes 1,432,000.
		if(currentTime > lastDownloadTime + playersDbUpdatePeriod) {
			DateTime lastDownloadDate = timestamp.unixTimeStampToDateTime(lastDownloadTime);
			downloader = new Downloader();
			downloader.complete.add(finishDownload);
			downloader.notChanged.add(downloadNotChanged);
			downloader.failed.add(downloadFailed);
			downloader.download("http://static.example/db/sticktennistour/" + "players.db?q=1399468450", STCommon.connectionString + "temp." + "players.db", lastDownloadDate, true);
		}
	}
	
	/// <summary>
	/// Every download outcome calls this, so the handlers never stay attached to a finished
	/// downloader.
	/// </summary>
	private void removeDownloadListeners() {
		downloader.complete.remove(finishDownload);
		downloader.notChanged.remove(downloadNotChanged);
		downloader.failed.remove(downloadFailed);
	}

	private void finishDownload (byte[] bytes)
	{
		removeDownloadListeners();
		
		string destFileName = STCommon.connectionString + "temp." + "players.db";
		string outputFileName = STCommon.connectionString+"players.db";
		
		// The open connection is closed before its file is replaced; the next query opens the new one.
		dispose();
		try {
			// If the copy or delete throws, the error is logged and the download time is still
			// stored below, so no new attempt happens until the period passes again.
			System.IO.File.Copy(destFileName, outputFileName, true);	
			System.IO.File.Delete (destFileName);
		} catch(System.Exception e) {
			Debug.Log (e);
			GAManager.logError(e.ToString());
		}
		
		// Sets databasePath again and restores the bundled copy through DBScript if players.db is
		// missing.
		init();
		//-60 because it takes too long to download, resulting in too high download time
		settingsStore.store("playersDownloaded", timestamp.forDate(DateTime.UtcNow) - 60);
	}
	
	private void downloadNotChanged ()
	{
		removeDownloadListeners();
		//update the lastDownloadDate anyway
		//-60 because it takes too long to download, resulting in too high download time
		settingsStore.store("playersDownloaded", timestamp.forDate(DateTime.UtcNow) - 60);
	}
	
	/// <summary>
	/// No time is stored here, so the next call to downloadPlayersIfDue tries again.
	/// </summary>
	private void downloadFailed ()
	{
		removeDownloadListeners();
	}
	
	void init ()
	{
		try {
			databasePath = STCommon.connectionString + "players.db";
			if (!System.IO.File.Exists (databasePath)) {
				DBScript.DBCopy ("players.db");
			}
		} catch (SqliteException e) {
        	Debug.LogError(e);
			GAManager.logError(e.ToString());
		}
	}
	
	/// <summary>
	/// The setter lets dispose clear the field, so the next read opens databasePath again.
	/// </summary>
	public virtual SqliteDatabase connection {
		get {
			if(_connection == null) {
				_connection = new SqliteDatabase();
				_connection.Open(databasePath);
			}
			return _connection;
		}
		set { this._connection = value; }
	}
	
	public virtual void dispose() {
		if (_connection != null) {
			connection.Close();
			connection = null;
		}
	}
}
