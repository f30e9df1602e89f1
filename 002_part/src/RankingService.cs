/*
 * Fetches the player's friends-localized rank and tour rank from Server, saves them in the store
 * manager's rank stores, and re-sends the results through its own signals. Each fetch builds three
 * new signals (success, failure and error), attaches its handlers and passes them to Server. Any
 * outcome removes those handlers and clears the matching in-progress flag, so a call made while a
 * request is pending is ignored. Tour rank is loaded from the local database unless the call is
 * forced, secondsPassedSince reports that the window has elapsed since the stored fetch time, or
 * tourPointsUpdated is nonzero. fetchUpdatedRanks adds a weekly check on top of this, keeps the
 * tour week in settings, and reports through onWeeklyRanksUpdated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RankingService
{
	private App app;
	
	/// <summary>
	/// Per-request signals are created in fetchFriendList and set back to null by
	/// removeFriendListeners, so they are non-null only while a request is pending.
	/// </summary>
	public Signal1 fetchFriendsSuccessHandler;
	public Signal1 fetchFriendsFailure;
	public Signal1 fetchFriendsStfailure;
	
	public Signal1 fetchPlayerRankSuccessHandler;
	public Signal1 fetchPlayerRankFailure;
	public Signal1 fetchPlayerRankStfailure;
	
	public Signal1 externalSuccessHandler;
	public Signal1 externalFailure;
	
	public Signal1 onFriendsListFetched;
	public Signal1 onTourRankFetched;
	
	public Signal1 onWeeklyRanksUpdated;
	
	/// <summary>
	/// Used both as the cache lifetime for tour rank and as the interval that forces a weekly
	/// re-fetch.
	/// </summary>
	private readonly uint fetchEventsAfterSeconds = 691200; // 8 days
	private SettingsStore settingsStore;
	private TourService tourService;
	
	private bool fetchFriendsInProgress = false;
	private bool fetchPlayerRankInProgress = false;
	
	/// <summary>
	/// Only the weekly-rank guard is checked in the shown code; weeklyFetchFriendsInProgress is
	/// only reset in dispose.
	/// </summary>
	private bool weeklyFetchFriendsInProgress = false;
	private bool weeklyFetchPlayerRankInProgress = false;
	
	public RankingService(SettingsStore settingsStore, TourService tourService)
	{
		onFriendsListFetched = new Signal1(typeof(STPlayerLocalizedRank));
		onTourRankFetched = new Signal1(typeof(STPlayerTourRank));
		
		onWeeklyRanksUpdated = new Signal1(typeof(STPlayerTourRank));
		
		externalSuccessHandler = null;
		externalFailure = null;
		
		this.settingsStore = settingsStore;
		this.tourService = tourService;
		
		// Only this constructor subscribes to tour list refreshes; the other leaves tourService
		// null.
		this.tourService.onListFetch.add(OnTourListRefreshed);
	}
	
	public RankingService(Signal1 successHandler, Signal1 failure, SettingsStore settingsStore)
	{
		onFriendsListFetched = new Signal1(typeof(STPlayerLocalizedRank));
		onTourRankFetched = new Signal1(typeof(STPlayerTourRank));
		
		onWeeklyRanksUpdated = new Signal1(typeof(STPlayerTourRank));
		
		externalSuccessHandler = successHandler;
		externalFailure = failure;
		
		this.settingsStore = settingsStore;
	}
	
	public virtual void fetchFriendList()
	{
		if(fetchFriendsInProgress)
		{
			return;
		}
		
		fetchFriendsInProgress = true;
		
		fetchFriendsSuccessHandler = new Signal1(typeof(STPlayerLocalizedRank));
		fetchFriendsFailure = new Signal1(typeof(string));
		fetchFriendsStfailure = new Signal1(typeof(string));
		
		fetchFriendsSuccessHandler.add(fetchFriendListSuccess);
		fetchFriendsFailure.add(fetchFriendListFailed);
		fetchFriendsStfailure.add(fetchFriendListError);
		
		// The friend-list lookup has no cache check and always goes to the server unless a request
		// is already pending.
		Server.fetchPlayerLocalizedRank(fetchFriendsSuccessHandler, fetchFriendsFailure, fetchFriendsStfailure);
	}
	
	public virtual void fetchPlayerRank(bool forceUpdate)
	{
		// Both settings values are parsed from their string form, so a stored value that is
		// missing or not numeric throws here. The cache is used only when all three conditions
		// hold, for example forceUpdate false, the fetch five days old and tourPointsUpdated 0.
		if(!forceUpdate && !timestamp.secondsPassedSince(fetchEventsAfterSeconds,uint.Parse(settingsStore.retrieve("tourRanksFetchTimeStamp").ToString())) && uint.Parse(settingsStore.retrieve("tourPointsUpdated").ToString()) == 0)
		{
			// The cached answer is sent at once and does not check fetchPlayerRankInProgress.
			onTourRankFetched.dispatch(App.Instance().storeManager.playerTourRankStore.loadPlayerRankFromDB(App.Instance().storeManager.accountStore.retrievePlayer()));
			return;
		}
		
		if(fetchPlayerRankInProgress)
		{
			return;
		}
		
		fetchPlayerRankInProgress = true;
		
		fetchPlayerRankSuccessHandler = new Signal1(typeof(STPlayerTourRank));
		fetchPlayerRankFailure = new Signal1(typeof(string));
		fetchPlayerRankStfailure = new Signal1(typeof(string));
		
		fetchPlayerRankSuccessHandler.add(fetchPlayerRankSuccess);
		fetchPlayerRankFailure.add(fetchPlayerRankFailed);
		fetchPlayerRankStfailure.add(fetchPlayerRankError);
		
		Server.fetchPlayerTourRank(fetchPlayerRankSuccessHandler, fetchPlayerRankFailure, fetchPlayerRankStfailure);
	}
	
	public virtual void fetchFriendListSuccess(object obj)
	{
		app = App.Instance();//temp 
		
		if(obj.GetType() == typeof(STPlayerLocalizedRank))
		{
			STPlayerLocalizedRank playerLocalizedRank = (STPlayerLocalizedRank) obj;
			
			app.storeManager.playerLocalizedRankStore.updatePlayerRanking(playerLocalizedRank);
			
			if(onFriendsListFetched != null)
				onFriendsListFetched.dispatch(playerLocalizedRank);
		}
		
		// Listeners are removed after dispatching, so subscribers run while the in-progress flag
		// is still set.
		removeFriendListeners();
	}
	
	public virtual void fetchFriendListError(string error)
	{
		removeFriendListeners();
		
		// Failure and error send the same null result, so subscribers cannot tell them apart.
		if(onFriendsListFetched != null)
				onFriendsListFetched.dispatch(null);
	}
	
	public virtual void fetchFriendListFailed(string error)
	{
		removeFriendListeners();
		
		if(onFriendsListFetched != null)
				onFriendsListFetched.dispatch(null);
	}
	
	public virtual void fetchPlayerRankSuccess(object obj)
	{
		// Unlike the friend handler, this one clears the listeners and the in-progress flag before
		// doing any other work.
		removeTourRankListeners();
		
		app = App.Instance();//temp 
		
		// On this early return no result is sent, so onTourRankFetched subscribers are not called.
		if(app.storeManager.accountStore.isLoggedIn() == null)
			return;
		
		if(obj.GetType() == typeof(STPlayerTourRank))
		{
			STPlayerTourRank playerTourRank = (STPlayerTourRank) obj;
			
			app.storeManager.playerTourRankStore.updatePlayerRanking(playerTourRank);
			// Storing the time restarts the cache window checked in fetchPlayerRank.
			settingsStore.store("tourRanksFetchTimeStamp", (int)timestamp.now());
			
			// A world rank of 1 gives the number-one achievement, and a rank from 2 to 10 gives
			// the top-ten one. A rank of 0 or below gives neither.
			if(playerTourRank.current != null && playerTourRank.current.worldRank == 1)
				App.Instance().storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.worldno1");
			else if(playerTourRank.current != null && playerTourRank.current.worldRank > 0 && playerTourRank.current.worldRank <= 10)
				App.Instance().storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.top10");
		
			onTourRankFetched.dispatch(playerTourRank);
		}
	}
	
	public virtual void fetchPlayerRankError(string error)
	{
		removeTourRankListeners();
		
		// A null result lets fetchUpdatedRanks release its weekly guard.
		onTourRankFetched.dispatch(null);
	}
	
	public virtual void fetchPlayerRankFailed(string error)
	{
		removeTourRankListeners();
		
		onTourRankFetched.dispatch(null);
	}
	
	private void removeFriendListeners()
	{
		if(fetchFriendsSuccessHandler != null)
		{
			fetchFriendsSuccessHandler.remove(fetchFriendListSuccess);
			fetchFriendsSuccessHandler = null;
		}
		
		if(fetchFriendsFailure != null)
		{
			fetchFriendsFailure.remove(fetchFriendListFailed);
			fetchFriendsFailure = null;
		}
		
		if(fetchFriendsStfailure != null)
		{
			fetchFriendsStfailure.remove(fetchFriendListError);
			fetchFriendsStfailure = null;
		}
		
		fetchFriendsInProgress = false;
	}
	
	private void removeTourRankListeners()
	{
		if(fetchPlayerRankSuccessHandler != null)
		{
			fetchPlayerRankSuccessHandler.remove(fetchPlayerRankSuccess);
			fetchPlayerRankSuccessHandler = null;
		}
		
		if(fetchPlayerRankFailure != null)
		{
			fetchPlayerRankFailure.remove(fetchPlayerRankFailed);
			fetchPlayerRankFailure = null;
		}
		
		if(fetchPlayerRankStfailure != null)
		{
			fetchPlayerRankStfailure.remove(fetchPlayerRankError);
			fetchPlayerRankStfailure = null;
		}
		
		fetchPlayerRankInProgress = false;
	}
	
	public virtual void dispose()
	{
		removeFriendListeners();
		removeTourRankListeners();
		
		// Removes outside subscribers as well, so callers must subscribe again after dispose.
		onFriendsListFetched.removeAll();
		onTourRankFetched.removeAll();
		
		onWeeklyRanksUpdated.removeAll();
		
		fetchFriendsInProgress = false;
		fetchPlayerRankInProgress = false;
		
		weeklyFetchFriendsInProgress = false;
		weeklyFetchPlayerRankInProgress = false;
		
		// dispose also wipes the persisted weekly-rank bookkeeping, not only the in-memory state.
		resetRanking();
	}
	
	public virtual void resetRanking()
	{
		settingsStore.store("currentTourWeek", 0);
		settingsStore.store("lastFetchedTourRankWeek", 0);
		settingsStore.store("lastFetchedLocalizedRankWeek", 0);
		settingsStore.store("lastViewedRankWeekOverlay", 0);
		settingsStore.store("lastUpdatedWeeklyRank", 0);
	}
	
	private void OnTourListRefreshed(List<Tour> tourList)
	{
		if(tourList == null || tourList.Count == 0)
			return;
		
		uint now = timestamp.now();
		int currentTourWeek = -1;
		
		//Force fetch near tour first
		if(currentTourWeek == -1 && timestamp.secondsPassedSince(fetchEventsAfterSeconds, uint.Parse(settingsStore.retrieve("lastUpdatedWeeklyRank").ToString())))
			fetchUpdatedRanks(true);
		else if(currentTourWeek > 0)//We've detected a new tour
		{
			settingsStore.store("currentTourWeek",currentTourWeek);
			fetchUpdatedRanks(false);
		}
	}
	
	public virtual void fetchUpdatedRanks(bool forceFetch)
	{
		// The stored week is 0 after resetRanking, so a saved lastFetchedTourRankWeek of 0 counts
		// as already fetched for that week.
		int currentTourWeek = int.Parse(settingsStore.retrieve("currentTourWeek").ToString());
		
		//Only fetch tour rank for that is the current for this week that we haven't fetch yet and that don't have any pending fetch
		if(!weeklyFetchPlayerRankInProgress && (forceFetch || int.Parse(settingsStore.retrieve("lastFetchedTourRankWeek").ToString()) != currentTourWeek))
		{
			weeklyFetchPlayerRankInProgress = true;
		
			if(forceFetch)
			{
				// Zeroing both keys makes the overlay condition below true again once the new
				// result is stored.
				settingsStore.store("lastFetchedTourRankWeek", 0);
				settingsStore.store("lastViewedRankWeekOverlay", 0);
			}
				
			// The handler is registered before the request starts. If a tour-rank request is
			// already pending, fetchPlayerRank returns early and this handler receives that
			// request's result instead.
			onTourRankFetched.addOnce(delegate(STPlayerTourRank playerRank)
				{
					if(playerRank == null)
					{
						weeklyFetchPlayerRankInProgress = false;
						return;
					}
					
					// Recording the week means a later unforced call with the same week skips the
					// network request.
					settingsStore.store("lastFetchedTourRankWeek", currentTourWeek);
					settingsStore.store("lastUpdatedWeeklyRank", (int)timestamp.now());
					
					weeklyFetchPlayerRankInProgress = false;

					onWeeklyRanksUpdated.dispatch(playerRank);
				}
			);
			
			// Forcing the fetch skips the database shortcut, so the result always comes from a
			// server response or a null failure.
			fetchPlayerRank(true);
			
			return;
		}
		
		// This re-shows the cached rank when the week's data is already fetched but the overlay
		// has not been viewed for it. For example, with current week 5, last fetched 5 and last
		// viewed 4, the rank is dispatched.
		if(!weeklyFetchPlayerRankInProgress && currentTourWeek == int.Parse(settingsStore.retrieve("lastFetchedTourRankWeek").ToString()) && int.Parse(settingsStore.retrieve("lastViewedRankWeekOverlay").ToString()) != currentTourWeek)
			onWeeklyRanksUpdated.dispatch(App.Instance().storeManager.playerTourRankStore.loadPlayerRankFromDB(App.Instance().storeManager.accountStore.retrievePlayer()));
	}
}
