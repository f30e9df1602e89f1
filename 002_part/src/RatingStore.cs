/*
 * Tracks whether to show a rating prompt. It keeps one row per version in a rating table inside
 * settings.db and caches the result in the public rating field. The constructor creates the table,
 * starts a download through RatingService, and then loads the row for version "1.0.0". When the
 * download completes, the row is reloaded and a timestamp is stored in SettingsStore. A flag keeps
 * a second download from starting while one is running, and the connection opens lazily.
 */
using UnityEngine;
using System;

public class RatingStore {
    public static string createScript = "CREATE TABLE IF NOT EXISTS rating ( " +
            "version TEXT PRIMARY KEY, " +
            "show BOOLEAN )";

    private SQLConnection _connection = null;
    private RatingService ratingService;
    private SettingsStore settingsStore;

    private string databasePath;
    private bool ratingsDownloading;

    public RatingConfig rating;

    public RatingStore(SettingsStore settingsStore) {
        this.settingsStore = settingsStore;
        init();
        downloadRatingsIfDue();
        retrieveAppVersionRatingConfigFromDb();
    }

    /// <summary>
    /// This is a plain INSERT on the primary key, so storing a version that already has a row fails
    /// and is only logged.
    /// </summary>
    public virtual void store(RatingConfig rating) {
        try {             
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "INSERT INTO rating (version,show) "
                        + "VALUES (:version, :show);";    
            statement.parameters[":version"] = rating.version;
            statement.parameters[":show"] = rating.show;
            statement.execute();
        } catch (Exception exception) {
            Debug.LogError(exception);
        }
    }

    public virtual bool shouldShowRatingForCurrentAppVersion() {
        retrieveAppVersionRatingConfig();
        // Reads show from the field that the previous call refreshes; that field is the same
        // object the call returns.
        return rating.show;
    }

    public virtual RatingConfig retrieveAppVersionRatingConfig() {        
        // Uses the cached object only when it already holds version "1.0.0"; otherwise it reloads
        // from the table.
        return (rating != null && rating.version == "1.0.0") 
            ? rating 
            : retrieveAppVersionRatingConfigFromDb();
    }

    public virtual RatingConfig retrieveAppVersionRatingConfigFromDb() {        
        try {
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "SELECT * FROM rating WHERE version=:version";
            statement.parameters[":version"] = "1.0.0";
            statement.execute();
            DataTable result = statement.getResult();
            int dataLength = result.Rows == null ? 0 : result.Rows.Count; 
                        
            if (rating == null) rating = new RatingConfig();
            
            // No row means no prompt: the cached config is set to version "1.0.0" with show false,
            // and nothing is written to the table.
            if (dataLength == 0) 
            {
                rating.version = "1.0.0";
                rating.show = false;
            }
            else 
            {
                rating.rowToEntity(result.Rows[0]);
            }
            
        } catch (Exception exception) {
            Debug.LogError(exception);             
        }
        
        return rating;
    }        

    public virtual void clear() {
        try {
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "DELETE FROM rating";
            statement.execute();
        } catch (Exception exception) {            
            Debug.LogError(exception);
        }
    }

    public virtual void downloadRatingsIfDue() {        
        // The last download time is read before the guard. It is stored as a Unix timestamp and
        // converted to a DateTime for the service.
        uint ratingsDownloaded = (uint)settingsStore.retrieve("ratingsDownloaded");
        // Returns early while a download is in flight, so the handlers are not attached twice.
        if (ratingsDownloading) return; 
        ratingsDownloading = true;
        
        DateTime dateTime = timestamp.unixTimeStampToDateTime(ratingsDownloaded);

        if (ratingService == null) {
            ratingService = new RatingService(this);
        }
        // Handlers are attached for each download and detached by whichever callback fires, so
        // only one pair is attached at a time.
        ratingService.ratingDownloadComplete.add(ratingsUpdated);
        ratingService.ratingDownloadFailed.add(ratingsUpdateFailed);
        ratingService.getRatingDetails(dateTime);
    } 

    void ratingsUpdated() {      
        ratingService.ratingDownloadComplete.remove(ratingsUpdated);
        ratingService.ratingDownloadFailed.remove(ratingsUpdateFailed);
        // Records the current timestamp minus 60 as the download time. It then reloads the row,
        // which the completed download may have changed.
        settingsStore.store("ratingsDownloaded", timestamp.forDate(DateTime.UtcNow) - 60);          
        ratingsDownloading = false;
        
        retrieveAppVersionRatingConfigFromDb();
    }
    
    /// <summary>
    /// On failure only the flag and handlers are reset. The stored timestamp stays unchanged, so
    /// the next call asks from the same time again.
    /// </summary>
    void ratingsUpdateFailed() {      
        ratingService.ratingDownloadComplete.remove(ratingsUpdated);
        ratingService.ratingDownloadFailed.remove(ratingsUpdateFailed);
        ratingsDownloading = false;
    }

    /// <summary>
    /// Opens a separate connection only to create the table. Later queries use the connection
    /// property with the same path.
    /// </summary>
    private void init()
    {
        try
        {
            databasePath = STCommon.connectionString + "settings.db";
            SQLConnection connection = new SQLConnection();
            connection.open(databasePath);
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = createScript;
            statement.execute();
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }
    }
    
    /// <summary>
    /// Closes and drops the lazily opened connection; the next access to connection reopens it.
    /// </summary>
    public virtual void dispose()
    {
        if (_connection != null)
        {
            _connection.close();
            _connection = null;
        }
    }
    
    public virtual SQLConnection connection
    {
        get
        {
            if (_connection == null || _connection.connection == null)
            {
                _connection = new SQLConnection();
                _connection.open(databasePath);
            }
            return _connection;
        }
    }
}
