/*
 * Sends the stored tournament token count to the server and turns the three possible replies into
 * one boolean on onTokenSynced. Each SyncToken call attaches handlers to three private reply
 * signals and passes them to Server.savePlayerTokens. Whichever handler runs first detaches all
 * three. Only a success reply with a true status clears the "TokenSyncRequired" setting; both
 * kinds of failure report false.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class TokenService
{
    private PurchaseStoreEncryptedDb purchaseStore;
    private SettingsStore settingsStore;
    private Signal1 tokenSyncSuccess;
    private Signal1 tokenSyncFailure;
    private Signal1 tokenSyncStFailure;

    internal readonly Signal1 _tokenCountSynced;

    public virtual Signal1 onTokenSynced
    {
        get
        {
            return this._tokenCountSynced;
        }
    }

    public TokenService(SettingsStore settingsStore, PurchaseStoreEncryptedDb purchaseStore)
    {
        this._tokenCountSynced = new Signal1(typeof(bool));
        this.purchaseStore = purchaseStore;
        this.settingsStore = settingsStore;
        this.tokenSyncSuccess = new Signal1(typeof(bool));
        this.tokenSyncFailure = new Signal1(typeof(string));
        this.tokenSyncStFailure = new Signal1(typeof(JsonData));
    }

    /// <summary>
    /// Listeners are attached before the server call, so any reply the call delivers finds its
    /// handlers in place.
    /// </summary>
    public virtual void SyncToken()
    {
        this.addListeners();
        Server.savePlayerTokens(this.purchaseStore.retrieveSetting("TokensForTournament"), this.tokenSyncSuccess, this.tokenSyncFailure, this.tokenSyncStFailure);
    }

    private void addListeners()
    {
        this.tokenSyncSuccess.add(this.updateTokenSuccess);
        this.tokenSyncFailure.add(this.updateTokenFailure);
        this.tokenSyncStFailure.add(this.updateTokenStFailure);
    }

    private void removeListeners()
    {
        this.tokenSyncSuccess.remove(this.updateTokenSuccess);
        this.tokenSyncFailure.remove(this.updateTokenFailure);
        this.tokenSyncStFailure.remove(this.updateTokenStFailure);
    }

    private void updateTokenSuccess(bool status)
    {
        this.removeListeners();
        if (status)
        {
            // Storing 0.0 makes isSyncRequired false. A false status leaves the flag unchanged.
            this.settingsStore.store("TokenSyncRequired", 0.0);
        }
        this.onTokenSynced.dispatch(status);
    }

    private void updateTokenFailure(string error)
    {
        this.removeListeners();
        this.onTokenSynced.dispatch(false);
    }

    private void updateTokenStFailure(JsonData jsonData)
    {
        this.removeListeners();
        this.onTokenSynced.dispatch(false);
    }

    public virtual bool isSyncRequired
    {
        get
        {
            // The setting is a double, and only exactly 1.0 counts as required; 0.0 or any other
            // value reads as not required.
            return this.settingsStore.retrieve("TokenSyncRequired") == 1.0;
        }
    }
}
