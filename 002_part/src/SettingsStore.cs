/*
 * Caches app settings from settings.db in one Hashtable keyed by id: numbers come from a settings
 * table and strings from a textSettings table. The constructor opens the database, creating both
 * tables when the file is missing. It then loads every row and inserts any Defaults key not yet
 * present. Reads come only from the cache. Writes update the cache and send REPLACE statements
 * built as SQL text, with single quotes doubled. Because both tables share one cache, an id
 * present in both ends up holding its textSettings value.
 */
using UnityEngine; 
using System;
using System.Collections;
using System.Text;

public class SettingsStore  {
    public static string createScript = "CREATE TABLE IF NOT EXISTS settings ( " 
        + "id TEXT PRIMARY KEY, "
        + "value NUMERIC )";
    public static string createScript2 = "CREATE TABLE IF NOT EXISTS textSettings ( " 
        + "id TEXT PRIMARY KEY, "
        + "value TEXT )";

    /// <summary>
    /// Holds numeric values for settings ids and strings for textSettings ids. primeCache rebuilds
    /// it from scratch.
    /// </summary>
    private Hashtable cache;
    
    public SqliteDatabase connection;
    
    public SettingsStore() {
        init();
        updateDefaults();
    }
    
    public virtual void primeCache()
    {
        // Replacing the table drops any cached value that is not in the database.
        cache = new Hashtable();
        
        try
        {       
            DataTable result = connection.ExecuteQuery("SELECT id, value FROM settings");
            int dataLength = result.Rows == null ? 0 : result.Rows.Count; 
            for (int i = 0; i < dataLength; i++)
            {
                cache[result.Rows[i]["id"]] = result.Rows[i]["value"];
            }      

            // Text rows load second, so a text value replaces a numeric one with the same id.
            result = connection.ExecuteQuery("SELECT id, value FROM textSettings");
            dataLength = result.Rows == null ? 0 : result.Rows.Count; 
            for (int i = 0; i < dataLength; i++)
            {
                cache[result.Rows[i]["id"]] = result.Rows[i]["value"];
            }       
        }
        catch (SqliteException exception)
        {
            Debug.LogError("primeCache: " + exception);             
        }
    }
    
    public virtual double retrieve(string id) {
        return cache.Contains(id) ? Convert.ToDouble(cache[id]) : 0;
    }
    
    public virtual void store(string id, double value) {
        // Skips the write when the cached value already equals the new double. Equals on boxed
        // values also compares their types, so a value read back as another numeric type still
        // counts as different and is written.
        if (!Equals(cache[id], value))
        {
            cache[id] = value;
            try {            
                // InvariantCulture keeps a decimal point in the SQL text whatever the device
                // locale, for example 1.5 rather than 1,5.
                connection.ExecuteQuery("REPLACE INTO settings (id, value) VALUES ('" + escape(id) + "'," + value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");            
            } catch (SqliteException exception) {
                Debug.LogError(exception);
            }
        }
    }

    public virtual string retrieveString(string id) {
        return (string)cache[id];
    }
    
    /// <summary>
    /// Resets avatar progress counters and fetch timestamps to 0 and menu positions to their
    /// Defaults values. Each store call writes only if the value changed.
    /// </summary>
    public virtual void flushAvatarSettings() {
        store("trainingProgress1Shown", 0);
        store("trainingProgress2Shown", 0);
        store("trainingProgress3Shown", 0);
        store("liveEventsFetchTimeStamp", 0);
        store("liveEventResultsFetchTimeStamp", 0);
        store("tourEventsFetchTimeStamp", 0);
        store("trophiesFetchTimeStamp", 0);
        store("mainMenuPosition", Convert.ToDouble(Defaults.settings["mainMenuPosition"]));
        store("PracticeMenuPosition", Convert.ToDouble(Defaults.settings["PracticeMenuPosition"]));
        store("clubMenuPosition", Convert.ToDouble(Defaults.settings["clubMenuPosition"]));
        store("liveMenuPosiiton", 0);
        store("tourRanksFetchTimeStamp", 0);
        store("tourPointsUpdated", 0);
        store("tourTrophiesCount", 0);
        store("livetrophiesCount", 0);
		store("pastEventsScenePageNumber", 0);
        store("liveMatchesWonCount", 0);

        store("matchesPlayed", 0);
        store("friendsListDownloaded", 0);

        store("matchLoseCount", 0);
        store("clubMenuVisitCount", 0);

        store("seasonNumber", 0);
        
        store("level3BossDefeated", 0);
        store("finalBossDefeatedorChallengeLevel3Completed", 0);
        store("challengeLevel5orTournamentRound1Completed", 0);
        store("secondTournamentStartedor10thChallengeCompleted", 0);
        store("challengePlayedCount", 0);
        store("tournamentPlayedCount", 0);
        store("showPromotionAd", 0);
    }

    /// <summary>
    /// Adds blanking of the two login id strings on top of the avatar reset.
    /// </summary>
    public virtual void flushUserSettings() {
        flushAvatarSettings();
        storeString("gpgLoginId", string.Empty);
        storeString("gcLoginId", string.Empty);
    }

    public virtual void storeString(string id, string value) {
        if (!Equals(cache[id], value))
        {
            cache[id] = value;
            try {            
                connection.ExecuteQuery("REPLACE INTO textSettings (id, value) VALUES ('" + escape(id) + "', '" + escape(value) + "')");            
            } catch (SqliteException exception) {
                Debug.LogError(exception);
            }
        }
    }
    
    /// <summary>
    /// Updates many text rows in a single UPDATE with a CASE on id. ids and values are paired by
    /// index, so value must be at least as long as ids. Only rows already in textSettings change in
    /// the table, while the cache takes every pair.
    /// </summary>
    public virtual void storeStrings(string[] ids, string[] value) {
        try {
            StringBuilder caseBuilder = new StringBuilder();
            StringBuilder idsBuilder = new StringBuilder();
            
            for (int i = 0; i < ids.Length; i++)
            {
                caseBuilder.Append(" WHEN ").Append("'" + escape(ids[i]) + "'").Append(" THEN ").Append("'" + escape(value[i]) + "' ");
                idsBuilder.Append("'").Append(escape(ids[i])).Append("'");
                if (i < ids.Length - 1) idsBuilder.Append(",");
                
                if (!Equals(cache[ids[i]], value[i]))
                {
                    cache[ids[i]] = value[i];
                }                
            }              
            
            connection.ExecuteQuery("UPDATE textSettings set value = CASE id " + caseBuilder.ToString() + " END WHERE id in (" + idsBuilder.ToString() + ")");                              
        } catch (SqliteException exception) {
            Debug.LogError(exception);
        }
    }
    
    /// <summary>
    /// Runs primeCache first, then inserts only the defaults whose key is absent, so stored user
    /// values are kept.
    /// </summary>
    private void updateDefaults() {
        try
        {
            primeCache();
            foreach (string key in Defaults.settings.Keys) {
                if (!cache.Contains(key)) {
                    connection.ExecuteQuery("INSERT INTO settings (id, value) VALUES ('" + key + "'," + Defaults.settings[key].ToString() + ")");                              
                    cache[key] = Defaults.settings[key];
                }
            }

            foreach (string key in Defaults.textSettings.Keys) {
                if (!cache.Contains(key)) {
                    connection.ExecuteQuery("INSERT INTO textSettings (id, value) VALUES ('" + key + "','" + Defaults.textSettings[key].ToString() + "')");
                    cache[key] = Defaults.textSettings[key];
                }
            }
            
            // Copies the cached deviceId string into AppConfig, which works only after the cache
            // has been primed.
            checkDeviceId();
        } catch (SqliteException exception) {
            Debug.LogError(exception);
        }
    }

    private void checkDeviceId() {
        AppConfig.deviceId = (string)cache["deviceId"];
    }
    
    void init()
    {
        try
        {
            string connectionString = STCommon.connectionString + StoreConfig.settingsDb;
            // The tables are created only when the database file does not exist yet.
            if (!System.IO.File.Exists(connectionString))
            {
                SqliteDatabase temp = new SqliteDatabase();
                temp.Open(connectionString);
                temp.ExecuteQuery(createScript);
                temp.ExecuteQuery(createScript2);
                temp.Close();
                temp = null;
            }
            
            connection = new SqliteDatabase();
            connection.Open(connectionString);
        }
        catch (SqliteException sqlEx) 
        {
            connection = null;
            Debug.LogError("dbexception: " + sqlEx);
        }
    }     

    private static string escape(string text) {
        // Doubles single quotes so a value can sit inside a quoted SQL literal, for example it's
        // becomes it''s. A null is returned unchanged.
        return text == null ? text : text.Replace("'", "''");
    }
}
