/*
 * Keeps an in-memory Hashtable of purchase flags and numeric settings keyed by id, plus a running
 * purchase count and a user segment string. purchase and remove flip a flag only when it changes,
 * call the matching device hook, and adjust the count, and each count change ends in
 * savePurchases. The save and device hooks here are empty, so subclasses supply the persistence.
 * prepareCache must run before any lookup, because cache starts null.
 */
using System;
using System.Collections;

public class PurchaseStoreBase : PurchaseStore
{
    /// <summary>
    /// Maps each id from AppConfig.IAPIds.Values to a bool, and any other id to whatever
    /// storeSetting or a subclass puts there.
    /// </summary>
    protected Hashtable cache;
    protected int purchases;
    protected string segment;
    private ConfigStore configStore;
    
    public PurchaseStoreBase(ConfigStore configStore)
    {
        this.configStore = configStore;
    }
    
    /// <summary>
    /// Resets the table so every configured purchase id reads false. isPurchased unboxes its entry
    /// to bool, so an id missing from the table throws there.
    /// </summary>
    protected virtual void prepareCache()
    {
        cache = new Hashtable();
        purchases = 0;
        
        foreach (string id in AppConfig.IAPIds.Values)
        {
            cache[id] = false;
        }
    }
    
    /// <summary>
    /// Recounts purchases from the cached flags and then persists the count. For example, three ids
    /// with two set to true give 2.
    /// </summary>
    protected virtual void initPurchases()
    {
        purchases = 0;
        foreach (string id in AppConfig.IAPIds.Values)
        {
            if ((bool)cache[id]) purchases++;
        }
        savePurchases();
    }
    
    public virtual void purchase(string id)
    {
        // Comparing with Equals lets a missing (null) entry count as not purchased. A first
        // purchase of any id therefore still stores it and raises the count once.
        if (!Equals(cache[id], true))
        {
            cache[id] = true;
            storePurchaseOnDevice(id);
            addPurchase();
        }
    }
        
    public virtual void remove(string id)
    {
        // Mirrors purchase: a missing entry is not equal to false, so remove still clears it and
        // calls the delete hook.
        if (!Equals(cache[id], false))
        {
            cache[id] = false;
            deletePurchaseFromDevice(id);
            removePurchase();
        }
    }
    
    protected virtual bool isPurchase(string id)
    {
        return AppConfig.IAPIds.ContainsValue(id);
    }
    
    public virtual bool isPurchased(string id)
    {
        return (bool)cache[id];
    }
    
    public virtual object purchaseMade
    {
        get { return purchases > 0; } 
    }
    
    protected virtual void addPurchase()
    {
        purchases++;
        savePurchases();
    }    
    
    protected virtual void removePurchase()
    {
        purchases--;
        // Clamps at zero, so a remove without a matching add leaves the count at 0 rather than -1.
        if (purchases < 0) purchases = 0;
        savePurchases();
    } 
   
    protected virtual void savePurchases()
    {
    }
    
    public virtual void saveUserSegment(string segment)
    {
    }
        
    public virtual double retrieveSetting(string id)
    {
        // A missing entry converts to false and yields 0. A stored double passes through
        // Convert.ToBoolean, so 0 yields 0 and any other value is returned as stored.
        return Convert.ToBoolean(cache[id]) ? Convert.ToDouble(cache[id]) : 0;
    } 
    
    public virtual void storeSetting(string id, double value)
    {
        if (!Equals(cache[id], value))
        {
            cache[id] = value;
            storeSettingOnDevice(id, value);
        }
    }
    
    protected virtual void storeSettingOnDevice(string id, double value)
    {
    }
    
    protected virtual void storePurchaseOnDevice(string id)
    {
    }
    
    protected virtual void deletePurchaseFromDevice(string id)
    {
    }
    
    /// <summary>
    /// Clears the count and segment and persists both. It then marks every configured id
    /// unpurchased and deletes its device record.
    /// </summary>
    public virtual void resetAllPurchases()
    {
        purchases = 0;
        savePurchases();
        segment = string.Empty;
        saveUserSegment(string.Empty);
        
        foreach (string id in AppConfig.IAPIds.Values)
        {
            cache[id] = false;
            deletePurchaseFromDevice(id);
        }
    }
    
    public virtual object isFirstPurchaseMade
    {
        get { return purchases == 0; } 
    }
    
    public virtual object userSegment
    {
        get { return segment; } 
    }
}
