using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Brings the player's trophies down from the server (Server.fetchPlayerTrophies) into the
/// account store's trophies table, where the trophy cabinet reads them. Only the trophies won since
/// the last fetch are asked for; that time is kept in the "trophiesFetchTimeStamp" setting, which
/// the settings store resets with the avatar settings. Without force the server is asked at most
/// every five minutes, and only one fetch runs at a time.
/// </summary>
[Serializable]
public class TrophyService
{
	private SettingsStore settingsStore;
	private AccountStore accountStore;

	private readonly uint fetchTrophiesAfterSeconds = 300; /* five mins */

	private JsonRequest trophiesRequest;
	private uint fetchTime;

	public TrophyService(SettingsStore settingsStore, AccountStore accountStore)
	{
		this.settingsStore = settingsStore;
		this.accountStore = accountStore;
	}

	public virtual void fetchTrophies()
	{
		fetchTrophies(false);
	}

	/// <summary>
	/// Nothing is asked offline or before the player has an id on the server.
	/// </summary>
	public virtual void fetchTrophies(bool force)
	{
		if (!NetAvailabiltyService.isAvailable || string.IsNullOrEmpty(Server.playerId))
			return;
		if (trophiesRequest != null && !trophiesRequest.done)
			return;
		uint since = (uint)settingsStore.retrieve("trophiesFetchTimeStamp");
		if (!force && !timestamp.secondsPassedSince(fetchTrophiesAfterSeconds, since))
			return;
		// A request per fetch, as Server.fetchPlayerTrophies joins its reply parsers to the request
		// it is given.
		trophiesRequest = new JsonRequest();
		trophiesRequest.success.add(fetchTrophiesSuccess);
		trophiesRequest.failure.add(fetchTrophiesFailure);
		trophiesRequest.stFailure.add(fetchTrophiesFailure);
		// Taken before the request, so a trophy won while it runs comes again next time.
		fetchTime = timestamp.now();
		Server.fetchPlayerTrophies(since, trophiesRequest);
	}

	/// <summary>
	/// The table has no key, so trophies already stored (same title, time and game mode) are left
	/// out; the tour and live trophy counts in settings are then recounted from the table.
	/// </summary>
	private void fetchTrophiesSuccess(List<STTrophy> trophies)
	{
		trophiesRequest.removeServiceListeners();
		if (trophies != null && trophies.Count > 0)
		{
			List<STTrophy> stored = accountStore.retrieveTrophies();
			List<STTrophy> newTrophies = new List<STTrophy>();
			for (int i = 0; i < trophies.Count; i++)
			{
				if (!isStored(trophies[i], stored) && !isStored(trophies[i], newTrophies))
					newTrophies.Add(trophies[i]);
			}
			if (newTrophies.Count > 0)
				accountStore.storeTrophies(newTrophies);
			accountStore.updateAllTrophiesCount();
		}
		settingsStore.store("trophiesFetchTimeStamp", fetchTime);
	}

	private void fetchTrophiesFailure(object error)
	{
		trophiesRequest.removeServiceListeners();
		Debug.Log("fetchTrophies: " + error);
	}

	private static bool isStored(STTrophy trophy, List<STTrophy> stored)
	{
		if (stored == null)
			return false;
		for (int i = 0; i < stored.Count; i++)
		{
			if (stored[i].time == trophy.time && stored[i].title == trophy.title && stored[i].gameMode == trophy.gameMode)
				return true;
		}
		return false;
	}
}
