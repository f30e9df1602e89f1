/*
 * Uploads the wild-card setting held in the encrypted purchase store to the server and reports the
 * outcome on onWildCardSynced. SyncWildCard attaches handlers to three private outcome signals
 * before making the call. Each handler removes all three, so the next sync starts clean. Only a
 * true success clears WildCardSyncRequired, which isSyncRequired reads; every other outcome leaves
 * it unchanged.
 */
using UnityEngine;
using System;
using Boo.Lang;
using LitJson;

[Serializable]
public class WildCardService
{
	PurchaseStoreEncryptedDb purchaseStore;
	SettingsStore settingsStore;
	Signal1 wildCardSyncSuccess = new Signal1(typeof(bool));
	Signal1 wildCardSyncFailure = new Signal1(typeof(string));
	Signal1 wildCardSyncStFailure = new Signal1(typeof(JsonData));
	internal readonly Signal1 _wildCardSynced = new Signal1(typeof(bool));

	public WildCardService (SettingsStore settingsStore, PurchaseStoreEncryptedDb purchaseStore)
	{
		this.purchaseStore = purchaseStore;
		this.settingsStore = settingsStore;
	}

	public virtual Signal1 onWildCardSynced {
		get { return _wildCardSynced; }
	}

	public virtual void SyncWildCard ()
	{
		addListeners();
		// The same three signals are passed to the server call, so the handlers must already be
		// attached.
		Server.savePlayerWildCards(purchaseStore.retrieveSetting("WildCardsForTournament"), wildCardSyncSuccess, wildCardSyncFailure, wildCardSyncStFailure);
	}

	void addListeners ()
	{
		wildCardSyncSuccess.add(updateWildCardSuccess);
		wildCardSyncFailure.add(updateWildCardFailure);
		wildCardSyncStFailure.add(updateWildCardStFailure);
	}

	void removeListeners ()
	{
		wildCardSyncSuccess.remove(updateWildCardSuccess);
		wildCardSyncFailure.remove(updateWildCardFailure);
		wildCardSyncStFailure.remove(updateWildCardStFailure);
	}

	void updateWildCardSuccess (bool status)
	{
		removeListeners();
		if (status) {
			// A false status still dispatches but keeps the flag, so isSyncRequired stays true if
			// it was.
			settingsStore.store("WildCardSyncRequired",0);
		}
		onWildCardSynced.dispatch(status);
	}

	void updateWildCardFailure (string error)
	{
		Debug.Log("UpdateTokenError: " + error);
		removeListeners();
		onWildCardSynced.dispatch(false);
	}

	void updateWildCardStFailure (JsonData jsonData)
	{
		Debug.Log("UpdateTokenStFailure: " + jsonData.ToString());
		removeListeners();
		onWildCardSynced.dispatch(false);
	}

	public virtual bool isSyncRequired {
		get { return settingsStore.retrieve("WildCardSyncRequired") == 1; }
	}
}
