/*
 * Keeps promotional campaigns in a local "promos" table in settings.db and refreshes them from a
 * PromoService at most once per update period. The constructor creates the table first and then
 * checks the "promosDownloaded" time in the settings store. If more than promosDbUpdatePeriod
 * seconds have passed, it starts a download. The success callback records a new download time, and
 * the failure callback only clears the in-progress flag. store, retrieveCurrent and clear all go
 * through the lazily reopened connection property and log exceptions instead of throwing.
 * retrieveCurrent returns one promo whose time window covers the current UTC time.
 */
using System;
using System.Data;
using SimpleJSON;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;

[Serializable]
public class PromoStore
{
	/// <summary>
	/// 86400 seconds is one day, measured in the same seconds-based timestamps that
	/// timestamp.forDate produces.
	/// </summary>
	[NonSerialized] public static readonly int promosDbUpdatePeriod = 86400;
	/// <summary>
	/// startTime and endTime hold integer timestamps so retrieveCurrent can compare them
	/// numerically. id is assigned by the database because store never supplies it.
	/// </summary>
	[NonSerialized] public static string createScript = "CREATE TABLE IF NOT EXISTS promos " +
	             "( id INTEGER PRIMARY KEY, " +
	             "campaign  TEXT, " +
	             "colour TEXT, " +
	             "imageJson TEXT, " +
	             "link TEXT, " +
	             "redirects BOOLEAN, " +
	             "startTime INTEGER, " +
	             "endTime INTEGER )";
	
	/// <summary>
	/// Null until the first access through connection, and null again after dispose.
	/// </summary>
	private SQLConnection _connection; 	
	private PromoService promoService;
	private SettingsStore settingsStore;
	private string databasePath;
	/// <summary>
	/// Stops a second download from starting while one is pending. Either callback sets it back to
	/// false.
	/// </summary>
	private bool promosDownloading = false;
	
	public PromoStore(SettingsStore settingsStore)
	{
		this.settingsStore = settingsStore;
		// init runs first so the table exists and databasePath is set before anything reads
		// connection.
		init();
		downloadPromosIfDue();
	}
	
	public virtual void store(Promo promo)
	{
		try
		{
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "INSERT INTO promos (campaign, imageJson,link,redirects,startTime,endTime,colour) VALUES (:campaign, :imageJson,:link,:redirects,:startTime,:endTime,:colour)";
			statement.parameters[":campaign"] = promo.campaign;
			statement.parameters[":imageJson"] = promo.images.ToString();
			statement.parameters[":link"] = promo.link;
			statement.parameters[":redirects"] = promo.redirects;
			// Dates are stored as integer timestamps, which the range query in retrieveCurrent
			// depends on.
			statement.parameters[":startTime"] = timestamp.forDate(promo.startTime);
			statement.parameters[":endTime"] = timestamp.forDate(promo.endTime);
			// The colour is stored as a hex string rather than as separate components.
			statement.parameters[":colour"] = STCommon.RGBToHex(promo.colour).ToString();
			statement.execute();
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}
	}

	public virtual Promo retrieveCurrent()
	{
		try
		{
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			// Both bounds are inclusive. A promo with startTime 100 and endTime 200 matches at 100
			// and at 200.
			statement.text = "SELECT * FROM promos WHERE startTime<=:time1 AND endTime>=:time2";
			statement.itemClass = typeof(Promo);
			int currentTstamp = (int)timestamp.forDate(DateTime.UtcNow);
			statement.parameters[":time1"] = currentTstamp;
			statement.parameters[":time2"] = currentTstamp;
			statement.execute();
			
			DataTable result = statement.getResult();
			// A null Rows collection is treated the same as zero matches.
			int rowCount = result.Rows == null ? 0 : result.Rows.Count;
			if (rowCount == 0)
				return null;
			else if (rowCount == 1)
				return new Promo(result.Rows[0]);
			else
				return new Promo(result.Rows[UnityEngine.Random.Range(0,rowCount)]);
		}
		catch(Exception e)
		{
			Debug.LogError(e);
			return null;
		}
	}

	public virtual void clear()
	{
		try
		{
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "DELETE FROM promos";
			statement.execute();
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}
	}
	
	public virtual void downloadPromosIfDue()
	{
		uint lastDownloaded = (uint)settingsStore.retrieve("promosDownloaded");
		uint currentTstamp = timestamp.forDate(DateTime.UtcNow);
		// The sum is widened to long so it cannot overflow uint. With lastDownloaded 1000, a
		// download is due once the current time exceeds 87400.
		if (currentTstamp > ((long)lastDownloaded+promosDbUpdatePeriod))
		{
			if (promosDownloading) return;
			promosDownloading = true;
			DateTime lastDownloadDate = timestamp.unixTimeStampToDateTime(lastDownloaded);
			if (promoService == null)
				promoService = new PromoService(this);
			// Handlers are added on every start and removed in both callbacks, so they do not pile
			// up on the reused service.
			promoService.promosComplete.add(promosUpdated);
			promoService.promosFailed.add(promosUpdateFailed);
			promoService.getPromos(lastDownloadDate);
		}
	}
	
	private void promosUpdated()
	{
		promoService.promosComplete.remove(promosUpdated);
		promoService.promosFailed.remove(promosUpdateFailed);
		// The stored time is 60 seconds earlier than now, so the next download becomes due 86340
		// seconds after this one completes.
		settingsStore.store("promosDownloaded", (double)(timestamp.forDate(DateTime.UtcNow) - 60));
		promosDownloading = false;
	}
	
	/// <summary>
	/// promosDownloaded is left unchanged, so the next downloadPromosIfDue call is still due and
	/// retries.
	/// </summary>
	private void promosUpdateFailed()
	{
		promoService.promosComplete.remove(promosUpdated);
		promoService.promosFailed.remove(promosUpdateFailed);
		promosDownloading = false;
	}
	
	private void init()
	{
		try
		{
			databasePath = STCommon.connectionString+"settings.db";
			SQLConnection conn = new SQLConnection();
			// This connection is used only to create the table and is not kept. Later statements
			// open _connection through the property.
			conn.open(databasePath);
			// create tables if they don't exist
			SQLStatement createStatement = new SQLStatement();
			createStatement.sqlConnection = conn;
			createStatement.text = createScript;
			createStatement.execute();
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}
	}
	
	public virtual void dispose()
	{
		// After dispose, the next read of connection opens a fresh connection.
		if (!RuntimeServices.EqualityOperator(_connection, null))
		{
			_connection.close();
			_connection = null;
		}
	}
	
	public virtual SQLConnection connection
	{
		get	
		{
			// Reopens the connection when either the wrapper or its inner connection is null.
			if (RuntimeServices.EqualityOperator(_connection, null) || RuntimeServices.EqualityOperator(_connection.connection, null))
			{
				_connection = new SQLConnection();   
				_connection.open(databasePath);
			}
			return _connection;	
		}
	}
}
