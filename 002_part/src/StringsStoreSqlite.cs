/*
 * Looks up display strings by id in a per-language SQLite file and returns the id itself when no
 * row matches or the query throws. The constructor resolves the language, opens that language's
 * database, then starts a download when the stored per-language timestamp is more than a week old.
 * A finished download is written to a temp file, copied over the language file, the connection
 * reopened and the timestamp stored. A not-changed reply only stores the timestamp, and a failure
 * only detaches the handlers. checkLanguage reopens the database when the resolved language
 * changes.
 */
using System;
using Boo.Lang;

using System.IO;
using UnityEngine;

using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class StringsStoreSqlite : StringsStore
{
	// every week = 1 week * 7 days * 24 hours * 60 minutes * 60 seconds
	[NonSerialized] public static readonly int languageDbUpdatePeriod = 1*7*24*60*60;
	
	protected SqliteDatabase connection;
	private SettingsStore settingsStore;
	private string currentLanguage;
	private Downloader downloader;
	
	/// <summary>
	/// Order matters: initialise sets currentLanguage, which downloadLanguageIfDue uses for its
	/// settings key and file names.
	/// </summary>
	public StringsStoreSqlite(SettingsStore settingsStore)
	{
		currentLanguage = string.Empty;
		this.settingsStore = settingsStore;
		initialise();
		downloadLanguageIfDue();
	}
	
	public override string retrieve(string id)
	{
		try
		{
			// The id is quoted by doubling single quotes, so don't becomes 'don''t'.
			var sqlQuery = "SELECT value FROM strings WHERE id='" + escapeSql(id) + "'";
			var table = connection.ExecuteQuery(sqlQuery);
			
			if (table == null || table.Rows.Count == 0)
				return id;
			
			return (string)table.Rows[0][table.Columns[0]];
		} 
		catch ( SqliteException e )
		{
			UnityEngine.Debug.LogError(e);
			GAManager.logError(e.ToString());
		}
		
		return id;
	}
	
	protected static string escapeSql(string value)
	{
		return value == null ? value : value.Replace("'", "''");
	}
	
	public virtual void downloadLanguageIfDue()
	{	
		var lastDownloadedTimestamp = (uint)settingsStore.retrieve("languageDownloaded" + currentLanguage);
		var currentTime = timestamp.now();
		// For example, a stored value of 1000000 means no download until the current timestamp
		// passes 1604800.
		if(currentTime > lastDownloadedTimestamp + languageDbUpdatePeriod)
		{
			var lastDownloaded = timestamp.unixTimeStampToDateTime(lastDownloadedTimestamp);
			
			downloader = new Downloader();
			downloader.complete += finishDownload;
			downloader.notChanged += downloadNotChanged;
			downloader.failed += downloadFailed;
			downloader.download("https://static.example/db/tennistour/"+currentLanguage+".db",  STCommon.connectionString + "temp."+"strings.db", lastDownloaded, true);
		}
	}

	/// <summary>
	/// Each of the three outcome handlers calls this first, so one download's result is handled
	/// once.
	/// </summary>
	private void removeDownloadListeners() {
		downloader.complete -= finishDownload;
		downloader.notChanged -= downloadNotChanged;
		downloader.failed -= downloadFailed;
	}
	
	void finishDownload(byte[] bytes) 
	{
		removeDownloadListeners();

		var tempFileName = STCommon.connectionString + "temp." + "strings.db";
		var currentFileName = STCommon.connectionString + currentLanguage + ".db";
		try
		{
			// The temp file is overwritten by each download; if copying fails, the error is logged
			// and init reopens the existing language file.
			File.Copy(tempFileName, currentFileName, true);
			File.Delete(tempFileName);
		}
		catch (Exception e)
		{
			Debug.Log(e);
			GAManager.logError(e.ToString());
		}
		
		init();
		// The time is stored 60 seconds before now, as a double, under the per-language key.
		settingsStore.store("languageDownloaded" + currentLanguage, (double)(timestamp.forDate(DateTime.UtcNow) - 60));

		Debug.Log("SS: dinishdownload");
	}

	private void downloadNotChanged() {
		removeDownloadListeners();

		settingsStore.store("languageDownloaded" + currentLanguage, (double)(timestamp.forDate(DateTime.UtcNow) - 60));
	}

	private void downloadFailed() {
		removeDownloadListeners();
	}
	
	private void init()
	{
		var fileName = STCommon.connectionString+ currentLanguage + ".db";
		connection = new SqliteDatabase();
		connection.Open(fileName);
	}

	public virtual void initialise()
	{
		// currentLanguage must be set before init, since the file name is built from it.
		currentLanguage = getLanguage();
		init();
	}

	public virtual void checkLanguage() 
	{
		// Only reopens the database; it does not start a download.
		if(currentLanguage != getLanguage()){
			initialise();
		}
	}
	
	//used to map base Unity language codes availible to Enum to something in the language DBs
	private string getLanguage() 
	{
		var languagesToCheck = TLanguages.SystemLanguage;
		
		// if SystemLanguage was empty use the device's system language
		if(languagesToCheck == null || languagesToCheck.length == 0)
			languagesToCheck = (UnityScript.Lang.Array)(System.Array)new []{Application.systemLanguage.ToString()};
		
		for ( var i = 0; i < languagesToCheck.length; i++ ) 
		{ 
			//the language code we're loking for
			string code = ( (string)languagesToCheck[i]).Substring(0, 2).ToLower();
		
			// if found a match in available languages return it
			if(Array.IndexOf(AppConfig.availableLanguages, code) > -1) {
				// The first entry in list order that is available wins.
				return code;
			}
		}
	
		// if here then no matches found so return back whichever is first in the 
		// availableLanguages or English if we don't have any available languages ?!
		return AppConfig.availableLanguages.Length > 0 ? AppConfig.availableLanguages[0] : "en";
	}

	public virtual string getDeviceLanguage()
	{
		return currentLanguage;
	}
	
	/// <summary>
	/// The connection is set to null, so a second call does nothing.
	/// </summary>
	public virtual void dispose()
	{
		if (connection != null)
		{
			connection.Close();
			connection = null;
		}
	}
}
