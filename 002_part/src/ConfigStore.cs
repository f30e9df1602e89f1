/*
 * Reads tuning values and equipment catalogue data from an SQLite file, config.db, through a
 * connection that is opened the first time it is used. The constructor first calls init, which
 * settles the file path and calls DBScript.DBCopy when no file is there yet. It then calls
 * primeCache, which loads every id/value pair of the config table into one shared Hashtable.
 * retrieve reads numbers from that table. Racquet and shoe lookups check the same table first and
 * store each object they build in it. Clothes lookups and the list methods always query the
 * database, and each query method logs an SqliteException and returns an empty list or null.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable()]
public class ConfigStore
{
	/// <summary>
	/// One table serves two purposes: config values keyed by config id, and Racquet or Shoe objects
	/// keyed by item id once they have been looked up.
	/// </summary>
	private Hashtable cache;
	private StoreManager storeManager;
	private string databasePath;
	[System.NonSerialized]
	private static readonly int configDbUpdatePeriod = 3*24*3600;
	
	public ConfigStore(StoreManager storeManager)
	{
		this.storeManager = storeManager;
		// init has to run before primeCache, because the first query goes through the connection
		// getter, which opens databasePath; a null path would be opened otherwise.
		init();
		primeCache();
	}
	
	public virtual void primeCache()
	{
		// A new table is built on each call, so priming again also drops any racquets and shoes
		// cached earlier.
		cache = new Hashtable();
		try {
			string commandString = "SELECT id, value FROM config";;
			DataTable results = connection.ExecuteQuery(commandString);
			int resultCount = results.Rows == null ? 0 : results.Rows.Count;
			for (int i = 0; i < resultCount; i++) {
				// If an id appears twice, the later row overwrites the earlier value.
				cache[results.Rows[i]["id"]] = results.Rows[i]["value"];
			}
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
	}

	public virtual double retrieve(string id)
	{
		return Convert.ToDouble(cache[id]);
	}

	public virtual List<Racquet> retrieveAllRacquets()
	{
		List<Racquet> results = new List<Racquet>();
		try {
			DataTable result = connection.ExecuteQuery("SELECT * FROM racquets order by displayOrder");
			int resultCount = result.Rows == null ? 0 : result.Rows.Count;
			for (int i = 0; i < resultCount; i++) {
				results.Add(new Racquet(result.Rows[i]));
			}
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
		return results;
	}
	
	[System.Serializable()]
	public enum IdType {
		Racquet,
		Shoe,
		Clothe
	}

	public virtual List<string> retrieveAllIds(IdType idType)
	{
		List<string> results = new List<string>();
		try {
			// Every value other than Racquet or Shoe, including Clothe, selects the clothes table.
			string table = idType == IdType.Racquet ? "racquets" : (idType == IdType.Shoe ? "shoes" : "clothes");
			DataTable result = connection.ExecuteQuery("SELECT id FROM " + table);
			int resultCount = result.Rows == null ? 0 : result.Rows.Count;
			for (int i = 0; i < resultCount; i++) {
				DataRow dataRow = result.Rows[i];
				results.Add((string)dataRow["id"]);
			}
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
		return results;
	}
	
	public virtual Racquet retrieveRacquet(string id)
	{
		if(id != null) {
			// A cached entry of another type, such as a config value under the same key, gives
			// null through the as cast, and no query is run.
			if (cache.ContainsKey(id)) {
				return cache[id] as Racquet;
			}
			try {
				// Doubling each single quote keeps the id inside the SQL literal, so O'Neil is
				// sent as O''Neil.
				DataTable result = connection.ExecuteQuery("SELECT * FROM racquets WHERE id='" + id.Replace("'", "''") + "'");
				int resultCount = result.Rows == null ? 0 : result.Rows.Count;
				// When several rows match, only the first is used.
				if (resultCount > 0) {
					Racquet racquet = new Racquet(result.Rows[0]);
					cache[id] = racquet;
					return racquet;
				}
			} catch (SqliteException e) {
				Debug.LogError(e);
			}
		}
		return null;
	}
	
	public virtual List<Shoe> retrieveAllShoes()
	{
		List<Shoe> results = new List<Shoe>();
		try {
			DataTable result = connection.ExecuteQuery("SELECT * FROM shoes order by displayOrder");
			int resultCount = result.Rows == null ? 0 : result.Rows.Count;
			for (int i = 0; i < resultCount; i++) {
				results.Add(new Shoe(result.Rows[i]));
			}
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
		return results;
	}
		
	public virtual Shoe retrieveShoe(string id)
	{
		if(id != null) {
			if (cache.ContainsKey(id)) {
				return cache[id] as Shoe;
			}
			try {
				DataTable result = connection.ExecuteQuery("SELECT * FROM shoes WHERE id='" + id.Replace("'", "''") + "'");
				int resultCount = result.Rows == null ? 0 : result.Rows.Count;
				if (resultCount > 0) {
					Shoe shoe = new Shoe(result.Rows[0]);
					cache[id] = shoe;
					return shoe;
				}
			} catch (SqliteException e) {
				Debug.LogError(e);
			}
		}
		return null;
	}

	public virtual List<Clothes> retrieveAllClothes()
	{
		List<Clothes> results = new List<Clothes>();
		try {
			string genderPrefix = App.Instance().storeManager.accountStore.isLoggedIn().female ? "F" : "M";
			// The pattern matches any id that contains the letter anywhere, and SQLite's LIKE
			// ignores ASCII case. For example, the default "M_F_standard" contains both M and F,
			// so it is listed for either gender.
			string queryString = string.Format(
				"select * from clothes where id LIKE '%{0}%' ESCAPE '{1}'", 
				App.Instance().storeManager.accountStore.isLoggedIn().female ? "F" : "M", 
				"\\"
			);
			DataTable result = connection.ExecuteQuery(queryString);
			int resultCount = result.Rows == null ? 0 : result.Rows.Count;
			for (int i = 0; i < resultCount; i++) {
				results.Add(new Clothes(result.Rows[i]));
			}
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
		return results;
	}
	
	public virtual Clothes retrieveClothes(string id)
	{
		// Unlike racquets and shoes, clothes are not cached, so each call queries again.
		if(id != null) {			
			try {
				DataTable result = connection.ExecuteQuery("SELECT * FROM clothes WHERE id='" + id.Replace("'", "''") + "'");
				int resultCount = result.Rows == null ? 0 : result.Rows.Count;
				if (resultCount > 0) {
					Clothes clothes = new Clothes(result.Rows[0]);
					return clothes;
				}
			} catch (SqliteException e) {
				Debug.LogError(e);
			}
		}
		return null;
	}
	
	private SqliteDatabase _connection = null;
	/// <summary>
	/// The connection is created and opened on first access, which is why databasePath must already
	/// be set.
	/// </summary>
	protected virtual SqliteDatabase connection
	{
		get { 
			if (_connection == null) {
				_connection = new SqliteDatabase();
				_connection.Open(databasePath);
			}
			return _connection;
		}
		set {
			_connection = value;
		}
	}

	private void init()
	{
		try {
			databasePath = STCommon.connectionString + "config.db";
			if (!File.Exists(databasePath)) {		
				DBScript.DBCopy("config.db");
			}
		} catch (SqliteException e) {
			Debug.LogError(e);
		}
	}
	
	/// <summary>
	/// Setting the property to null lets a later access open a fresh connection through the getter.
	/// </summary>
	public virtual void dispose()
	{
		if (connection != null) {
			connection.Close();
			connection = null;
		}
	}
}
