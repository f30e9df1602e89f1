/*
 * Persists purchase state in a single data table of id/value text pairs in data.db. Both columns
 * pass through EncryptionHelper before they are written. The constructor creates the table, fills
 * the base cache with defaults, and then primes it by decrypting every stored row. The overridden
 * hooks write each change back with REPLACE or DELETE. The purchase count, the segment and a tour
 * record are kept under fixed keys beside purchase ids and numeric settings. Database errors are
 * logged and swallowed everywhere except storeTourRecord.
 */
using UnityEngine;
using System;

public class PurchaseStoreEncryptedDb : PurchaseStoreBase {
    public static string createScript = "CREATE TABLE IF NOT EXISTS data ( id TEXT PRIMARY KEY, value TEXT )";
    
    private const string purchasesKey = "purchased";
    private const string segmentKey = "segment";
    private const string tourRecordKey = "tourRecord";

    private string databasePath;
    /// <summary>
    /// Null means the connection property opens a fresh connection on its next access.
    /// </summary>
    private SQLConnection _connection = null;

    public PurchaseStoreEncryptedDb(ConfigStore configStore) : base(configStore)
    {
        // The order matters: the table must exist before primeCache reads it, and prepareCache
        // must fill defaults before primeCache overwrites them with stored rows.
        init();
        prepareCache();
        primeCache();
    }
    
    private void primeCache()
    {
        try
        {
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "SELECT id, value FROM data";
            statement.execute();
            DataTable result = statement.getResult();
            int dataLength = result.Rows == null ? 0 : result.Rows.Count; 
            // Stays true when no stored count row is found. In that case the count is rebuilt from
            // the cached flags after the loop.
            bool purchaseSeeded = true;
            
            for (int i = 0; i < dataLength; i++)
            {
                string key = EncryptionHelper.DecryptString((string)result.Rows[i]["id"]);
                string value = EncryptionHelper.DecryptString((string)result.Rows[i]["value"]);
                
                // A row is used only if both its id and its value differ from their decrypted
                // forms. A row whose decrypted text equals its raw text is skipped.
                if (!Equals(key, result.Rows[i]["id"]) && !Equals(value, result.Rows[i]["value"]))
                {
                    // This if stands apart from the chain below, so the count row also falls
                    // through to that chain. Unless its key is a configured id, it is cached as a
                    // float under its own key.
                    if (key == purchasesKey) 
                    {
                        purchases = Int32.Parse(value);
                        purchaseSeeded = false;
                    }
                    if (key == segmentKey) segment = value;
                    else if (key == tourRecordKey) cache[key] = value;
                    else if (isPurchase(key)) cache[key] = (value == key);
                    else cache[key] = float.Parse(value);
                }
            }
            
            if (purchaseSeeded) initPurchases();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    
    public override void saveUserSegment(string segment)
    {
        try
        {
            // The in-memory segment is set before the write, so it is kept even if the database
            // call fails.
            this.segment = segment;
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "REPLACE INTO data (id, value) VALUES (:id, :value)";
            statement.parameters[":id"] = EncryptionHelper.EncryptString(segmentKey);
            statement.parameters[":value"] = EncryptionHelper.EncryptString(segment);
            statement.execute();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }     
    }
    
    protected override void savePurchases()
    {
        try {
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "REPLACE INTO data (id, value) VALUES (:id, :value)";
            statement.parameters[":id"] = EncryptionHelper.EncryptString(purchasesKey);
            statement.parameters[":value"] = EncryptionHelper.EncryptString(purchases.ToString());
            statement.execute();
        }
        catch (Exception exception) {
            Debug.LogError("dbError: " + exception);
        }
    }

    /// <summary>
    /// Stores the encrypted id as both key and value, which is the pattern primeCache uses to
    /// recognise a purchased id.
    /// </summary>
    protected override void storePurchaseOnDevice(string id)
    {
        try
        {
            SQLStatement statement = new SQLStatement();
            string encryptedPurchase = EncryptionHelper.EncryptString(id);
            statement.sqlConnection = connection;
            statement.text = "REPLACE INTO data (id, value) VALUES (:id, :value)";
            statement.parameters[":id"] = encryptedPurchase;
            statement.parameters[":value"] = encryptedPurchase;
            statement.execute();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    
    /// <summary>
    /// An unpurchased id is recorded by removing its row rather than by writing false.
    /// </summary>
    protected override void deletePurchaseFromDevice(string id)
    {
        try
        {
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "DELETE FROM data WHERE id=:id";
            statement.parameters[":id"] = EncryptionHelper.EncryptString(id);
            statement.execute();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    
    protected override void storeSettingOnDevice(string id, double value)
    {
        try
        {
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "REPLACE INTO data (id, value) VALUES (:id, :value)";
            statement.parameters[":id"] = EncryptionHelper.EncryptString(id);
            statement.parameters[":value"] = EncryptionHelper.EncryptString(value.ToString());
            statement.execute();
        }
        catch (Exception exception) {
            Debug.LogError(exception);
        }
    }

    public virtual void storeTourRecord(TourRecord tourRecord)
    {
        // Joins the fields with TourRecord.dataSplitter in a fixed order, caches the plain string
        // and stores it encrypted. This method has no try/catch, so database errors reach the
        // caller.
        string tourRecordString = tourRecord.seasonId + TourRecord.dataSplitter 
            + tourRecord.tournamentId + TourRecord.dataSplitter 
            + tourRecord.isFemale + TourRecord.dataSplitter 
            + tourRecord.consumed + TourRecord.dataSplitter 
            + tourRecord.quantity + TourRecord.dataSplitter
            + tourRecord.syncRequired;
        cache[tourRecordKey] = tourRecordString;
        tourRecordString = EncryptionHelper.EncryptString(tourRecordString);

        SQLStatement statement = new SQLStatement();
        statement.sqlConnection = connection;
        statement.text = "REPLACE INTO data (id, value) VALUES (:id, :value)";
        statement.parameters[":id"] = EncryptionHelper.EncryptString(tourRecordKey);
        statement.parameters[":value"] = tourRecordString;
        statement.execute();
    }

    public virtual TourRecord retrieveTourRecord()
    {
        // Rebuilds the record from the cached plain string, which holds the last stored or primed
        // value. Returns null when neither exists.
        return (cache[tourRecordKey] != null) ? new TourRecord((string)cache[tourRecordKey]) : null;
    }

    /// <summary>
    /// Sets databasePath, which the connection property depends on, and creates the table if it is
    /// absent.
    /// </summary>
    private void init()
    {
        try
        {
            databasePath = STCommon.connectionString + "data.db";
            SQLConnection connection = new SQLConnection(databasePath);
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = createScript;
            statement.execute(); 
        }
        catch (Exception exception)
        {
            _connection = null;
            Debug.LogError(exception);
        }
    }
    
    private void deletePurchases() 
    {
        try
        {
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "DELETE FROM data WHERE id=:id";
            statement.parameters[":id"] = EncryptionHelper.EncryptPlayerId(purchasesKey);
            statement.execute();
        }
        catch (Exception exception) 
        {
            Debug.LogError("dbError: " + exception);
        }
    }
    
    public virtual SQLConnection connection
    {
        get
        {
            // Opens a new connection when none is held or the wrapped connection is null, then
            // reuses it on later calls.
            if (_connection == null || _connection.connection == null)
            {
                _connection = new SQLConnection();
                _connection.open(databasePath);
            }
            return _connection;
        }
    }

    /// <summary>
    /// Deletes every row, including the count, segment and tour record, but leaves the in-memory
    /// cache as it is.
    /// </summary>
    public virtual void removeOldPurchases() {
        try {
            SQLStatement statement = new SQLStatement();
            statement.sqlConnection = connection;
            statement.text = "DELETE FROM data";
            statement.execute();
        }
        catch (Exception exception) {
            Debug.LogError(exception);
        }
    }

    /// <summary>
    /// Writes the cached count, the segment when non-empty, and one row for each purchased id. This
    /// can repopulate the table from memory, for example after removeOldPurchases.
    /// </summary>
    public virtual void storePurchases() {
        savePurchases();        
        if (!string.IsNullOrEmpty(segment)) saveUserSegment(segment);
        
        foreach (string key in cache.Keys)
        {
            if (isPurchase(key)) 
            {
                bool purchased = (bool)cache[key];
                if (purchased)
                {
                    storePurchaseOnDevice(key);
                }
            }
        }
    }

    /// <summary>
    /// Adds to the stored total through retrieveSetting and storeSetting. For example, 5 stored
    /// plus 3 tokens writes 8, and a missing entry starts from 0.
    /// </summary>
    public virtual void storeTokens(double tokens) {
        double memCache = retrieveSetting("TokensForTournament");
        memCache += tokens;
        storeSetting("TokensForTournament", memCache);
    }

    /// <summary>
    /// Same accumulation as storeTokens, kept under its own setting id.
    /// </summary>
    public virtual void storeWildCards(double wildCards) {
        double memCache = retrieveSetting("WildCardsForTournament");
        memCache += wildCards;
        storeSetting("WildCardsForTournament", memCache);
    }
}
