/*
 * Keeps a local cache of live events and their results in step with the server, and submits a
 * player's result for a single match. fetchLiveEventData starts two throttled fetches (events and
 * results); each one answers on its own signal, from the server or from the stores, and
 * downloadPendingEvents waits for both flags before it fetches any event that a result refers to
 * but the list lacks. Single-event and result-submit requests are de-duplicated by id through
 * in-memory lists that dispose clears. Each outcome is reported through typed signals, which often
 * re-read liveStore and progressStore rather than pass on the raw server payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using Hash = Boo.Lang.Hash;

[Serializable]
public class LiveService
{
		private SettingsStore settingsStore;
		private LiveStore liveStore;
		private ProgressStore progressStore;
			
		internal Signal2 _eventDataFetchSignal;
		internal readonly Signal1 _eventListFetchSignal;
		internal readonly Signal1 _eventFetchSucessSignal;
		internal readonly Signal1 _specificEventsFetchSignal;
		internal readonly Signal2 _eventFetchFailureSignal;

		internal readonly Signal1 _resultListFetchSignal;
		internal Signal1 _resultSubmitSignal;
		internal Signal1 _resultSubmitTimeoutSignal;
		internal Signal1 _resultSubmitConflictSignal;

		/// <summary>
		/// Minimum gap between automatic event-list fetches; a fetchNow call ignores it.
		/// </summary>
		private readonly uint fetchEventsAfterSeconds = 300; /* five mins */
		private readonly uint updateResultsAfterSeconds = 300; /* five mins */

		/// <summary>
		/// Both flags are reset by fetchLiveEventData and set by its two handlers;
		/// downloadPendingEvents does nothing until both are true.
		/// </summary>
		internal bool eventsFetched = false;
		internal bool eventResultsFetched = false;
		
		internal List<LiveEvent> events;
		internal List<LiveEventResult> results;

		private JsonRequest eventsRequest;
		/// <summary>
		/// Ids of events requested for a specific fetch that have not yet succeeded or failed; the
		/// batch completes when this list is empty.
		/// </summary>
		private List<string> specificEventsToFetch;
		private List<LiveEvent> specificEventsFetched;

		/// <summary>
		/// Ids with a single-event request in flight, used to drop duplicate requests and to ignore
		/// responses that arrive after dispose clears it.
		/// </summary>
		private List<string> eventBeingFetched;

		private JsonRequest resultsRequest;

		/// <summary>
		/// Match ids with a submit in flight; a second submit for the same match is ignored until a
		/// handler removes the id.
		/// </summary>
		private List<string> submitResultIds;
		
		public LiveService(SettingsStore settingsStore, LiveStore liveStore, ProgressStore progressStore)
		{
				// Each signal is built with the payload types its dispatch calls pass, e.g. an
				// error string and an event id for the failure signal.
				_eventDataFetchSignal = new Signal2 (typeof(List<LiveEvent>), typeof(List<LiveEventResult>));
				_eventListFetchSignal = new Signal1 (typeof(List<LiveEvent>));
				_eventFetchSucessSignal = new Signal1 (typeof(LiveEvent));
				_specificEventsFetchSignal = new Signal1 (typeof(List<LiveEvent>));
				_eventFetchFailureSignal = new Signal2 (typeof(string), typeof(string));
				_resultListFetchSignal = new Signal1 (typeof(List<LiveEventResult>));
				_resultSubmitSignal = new Signal1 (typeof(LiveEventResult));
				_resultSubmitTimeoutSignal = new Signal1 (typeof(LiveEventResult));
				_resultSubmitConflictSignal = new Signal1 (typeof(LiveEventResult));
				
				this.settingsStore = settingsStore;
				this.liveStore = liveStore;
				this.progressStore = progressStore;

				events = new List<LiveEvent> ();
				results = new List<LiveEventResult> ();
				specificEventsToFetch = new List<string> ();
				specificEventsFetched = new List<LiveEvent> ();
				eventBeingFetched = new List<string> ();
				submitResultIds = new List<string> ();
		}
		
		public virtual Signal2 onEventDataFetch { 
				get { return _eventDataFetchSignal; }
				set { _eventDataFetchSignal = value; }
		}
		
		public virtual Signal1 onEventsFetch { 
				get { return _eventListFetchSignal; }
		}
		
		public virtual Signal1 onSpecificEventsFetch { 
				get { return _specificEventsFetchSignal; }
		}
		
		public virtual Signal1 onSingleEventFetch { 
				get { return _eventFetchSucessSignal; }
		}
		
		public virtual Signal2 onSingleEventFetchError { 
				get { return _eventFetchFailureSignal; }
		}
		
		public virtual Signal1 onResultsFetch { 
				get { return _resultListFetchSignal; }
		}
		
		public virtual Signal1 onResultSubmit { 
				get { return _resultSubmitSignal; }
				set { _resultSubmitSignal = value; }
		}
		
		public virtual Signal1 onResultSubmitTimeout { 
				get { return _resultSubmitTimeoutSignal; }
				set { _resultSubmitTimeoutSignal = value; }
		}
		
		public virtual Signal1 onResultSubmitConflict { 
				get { return _resultSubmitConflictSignal; }
				set { _resultSubmitConflictSignal = value; }
		}

		#region Live Data Fetching

		/*
		 * FetchLiveEventData method is called to fetch Live Event List and Event Results
		 * When this method is called eventsFetched and eventResultsFetched flags are set to false. onFetchLiveEventList(List<LiveEvent>) and 
		 * onFetchLiveResultList(List<LiveEventResult>) are added to the onEventsFetch and onResultsFetch signals once respectively.
		 */										
		public virtual void fetchLiveEventData(bool fetchNow)
		{
				// The handlers are registered before each fetch call because fetchEvents and
				// fetchResults can dispatch synchronously from the store, and a dispatch made
				// before registration would be missed.
				eventsFetched = false;
				eventResultsFetched = false;
				onEventsFetch.addOnce(onFetchLiveEventList);
				fetchEvents(fetchNow);
				onResultsFetch.addOnce (onFetchLiveResultList);
				fetchResults(fetchNow);
		}

		/*
		 * Once live Events are fetched from server this is called to keep the fetched events.
		 * Flag eventsFetched is set to true and call to downloadPendingEvents().
		 */
		private void onFetchLiveEventList(List<LiveEvent> events)
		{
				this.events= events;
				eventsFetched = true;
				downloadPendingEvents();
		}

		/*
		 * Once live Event ResultsList is fetched from server this is called to load the stored results from ProgressStore.
		 * Flag eventResultsFetched is set to true and call to downloadPendingEvents().
		 */
		private void onFetchLiveResultList(List<LiveEventResult> newResults)
		{
				// The newResults argument is not used; results are re-read from progressStore,
				// which fetchResultsSuccess has already updated on the server path.
				results = progressStore.retrieveLiveEventResults();
				eventResultsFetched = true;
				downloadPendingEvents();
		}

		/*
		 * This method is called when both Live Event list and and Event Results are fetched successfully from the server.
		 * These Event Results are checked agains the live list availability. If additional events are found in event results
		 * that are not in live events list then those events are downloaded.
		 * otherwise onEventDataFetch is dispatched
		 */
		private void downloadPendingEvents()
		{
				// Whichever of the two handlers runs second passes this check, so the merge runs
				// once per fetchLiveEventData call.
				if(eventsFetched && eventResultsFetched) //Verify if both live events and live event results list are fetched completely.
				{
						List<string> specificEvents=new List<string>(); //local list to track events that are not in the live Events list.
		
						for(int i=0; i < results.Count; i++)
						{
								LiveEventResult result=results[i];
								int ev;
								for(ev=0; ev < events.Count; ev++)
								{
										LiveEvent liveEvent=events[ev];
										if(result.matchId == liveEvent.matchId)
										{
												break;
										}
								}
								// The inner loop ends with ev equal to events.Count only when no
								// event matched. Example: events A and B with results A and C
								// gives specificEvents = [C].
								if(ev >= events.Count)
								{
										specificEvents.Add(result.matchId);
								}
						}
						if(specificEvents.Count != 0)// if local list is non zero then there are events that are not in live events list.
						{
								onSpecificEventsFetch.add(onFetchSpecificLiveEvents); //Listen to specific events fetch signal.
								fetchSpecificEvents(specificEvents); //Fetch additional live events from server.
						} 
						else
						{
								// The dispatch sends store contents, not the in-memory events and
								// results lists.
								onEventDataFetch.dispatch(liveStore.retrieveLiveEvents(), progressStore.retrieveLiveEventResults()); //Dispatch all the events retrieved from the event list and event results.
						}
				}
		}

		/*
		 * After additional live events are fetched add them to the events list and dispatch onEventDataFetch.
		 */
		private void onFetchSpecificLiveEvents(List<LiveEvent> specificEvents)
		{
				// The handler was registered with add, not addOnce, so it removes itself to avoid
				// running on later specific-event batches.
				onSpecificEventsFetch.remove(onFetchSpecificLiveEvents); //Stop listening to specific events fetch signal.
				events.AddRange(specificEvents); //Add specific events to events list.
				onEventDataFetch.dispatch(liveStore.retrieveLiveEvents(), progressStore.retrieveLiveEventResults()); //dispatch events retrieved from the event list and event results.
		}

		#endregion

		#region events list methods

		public virtual void fetchEvents()
		{
				fetchEvents(false);
		}
		public virtual void fetchEvents(bool fetchNow)
		{
				// The request object is created once and reused; its handlers stay attached until
				// dispose.
				if (eventsRequest == null) {
						eventsRequest = new JsonRequest ();
						eventsRequest.success.add (fetchEventsSuccess);
						eventsRequest.failure.add (fetchEventsFailure);
						eventsRequest.stFailure.add (fetchEventsError);
				}

				// A fetch already in flight is not restarted; the caller only gets the result
				// through the dispatch of the request already running.
				if(!eventsRequest.done)
						return;

				// Unless forced, the server is only asked when at least fetchEventsAfterSeconds
				// have passed since the stored timestamp; otherwise the cached store contents are
				// dispatched at once.
				if (!fetchNow && !timestamp.secondsPassedSince (fetchEventsAfterSeconds, (uint)settingsStore.retrieve ("liveEventsFetchTimeStamp"))) {
						onEventsFetch.dispatch (liveStore.retrieveLiveEvents ());	
						return;
				}else {
						Server.fetchPlayerLiveEvents (eventsRequest);
				}
		}
		
		private void fetchEventsSuccess(List<LiveEvent> events)
		{
				// The timestamp is written only on success, so after a failure the next call tries
				// the server again.
				settingsStore.store ("liveEventsFetchTimeStamp", timestamp.now ());
				liveStore.storeLiveEvents (events);
				onEventsFetch.dispatch (liveStore.retrieveLiveEvents ());
		}

		private void fetchEventsFailure(string error)
		{
				// Failure and error both fall back to the stored events, so onEventsFetch fires on
				// every outcome.
				onEventsFetch.dispatch (liveStore.retrieveLiveEvents ());
		}

		private void fetchEventsError()
		{
				onEventsFetch.dispatch (liveStore.retrieveLiveEvents ());
		}

		#endregion

		#region events methods

		public virtual void fetchSpecificEvents(List<string> eventIds)
		{
				for (int i = 0; i < eventIds.Count; i++) {
						// Ids already pending in this batch are skipped so they are counted only
						// once in specificEventsToFetch.
						if(!specificEventsToFetch.Contains(eventIds[i])) // skip events that are already being fetched.
						{
								LiveEvent eventFromStore = liveStore.retrieveLiveEvent (eventIds [i]);
								if (eventFromStore != null) { 
										// Events found in the store skip the network and go
										// straight into the batch result.
										specificEventsFetched.Add (eventFromStore);
								} else {
										specificEventsToFetch.Add (eventIds [i]);
										// These handlers are added for each missing id and removed
										// together in checkIfSpecificEventsComplete.
										onSingleEventFetch.add (updateSpecificEventsSuccess);
										onSingleEventFetchError.add (updateSpecificEventsFailure);
										fetchSingleEvent (eventIds [i]);
								}
						}
				}
				// If every id was a store hit or a duplicate, or eventIds is empty, the pending
				// list is empty and the batch is dispatched right away.
				checkIfSpecificEventsComplete (); // check if all required events are already present.
		}

		private void updateSpecificEventsSuccess(LiveEvent liveEvent)
		{
				liveStore.storeLiveEvents (new List<LiveEvent> () {liveEvent});
				specificEventsFetched.Add (liveEvent);
				// Removal is by the returned matchId, so the batch only completes if the server
				// echoes the requested id.
				specificEventsToFetch.Remove (liveEvent.matchId);
				checkIfSpecificEventsComplete ();
		}

		private void updateSpecificEventsFailure(string error, string eventId)
		{
				// A failed id counts as finished, so the batch still completes, just without that
				// event.
				specificEventsToFetch.Remove (eventId);
				checkIfSpecificEventsComplete ();
		}

		private void checkIfSpecificEventsComplete()
		{
				if (specificEventsToFetch.Count == 0) {
						// The same list object is cleared right after dispatch, so a listener that
						// keeps it must copy it during the dispatch, as onFetchSpecificLiveEvents
						// does with AddRange.
						onSpecificEventsFetch.dispatch (specificEventsFetched);
						specificEventsFetched.Clear ();
						onSingleEventFetch.remove (updateSpecificEventsSuccess);
						onSingleEventFetchError.remove (updateSpecificEventsFailure);
				}
		}

		#endregion

		#region single event methods
		public virtual void fetchSingleEvent(string eventId)
		{
				// A second call for an id already in flight returns without a request; its caller
				// relies on the pending request's signal.
				if(eventBeingFetched.Contains(eventId))
						return;
				eventBeingFetched.Add (eventId);

				JsonRequest singleEventRequest = new JsonRequest ();
				// Each request is new, and the lambdas capture it and eventId so the handler can
				// detach its listeners and report failures by id.
				singleEventRequest.success.add ((LiveEvent liveEvent) => { fetchSingleEventSuccess (liveEvent, singleEventRequest); });
				singleEventRequest.failure.add ((string error) => { fetchSingleEventFailure (error, eventId, singleEventRequest); });
				singleEventRequest.stFailure.add ((string error) => { fetchSingleEventError (error, eventId, singleEventRequest); });
				Server.fetchPlayerLiveEvent (eventId, singleEventRequest);
		}

		private void fetchSingleEventSuccess(LiveEvent liveEvent, JsonRequest singleEventRequest)
		{
				// Listeners are detached first, so this request reports only once.
				singleEventRequest.removeServiceListeners ();

				// If dispose has cleared eventBeingFetched, the late response is dropped without
				// storing or dispatching.
				if(!eventBeingFetched.Contains(liveEvent.matchId))
						return;
				eventBeingFetched.Remove (liveEvent.matchId);

				//storing single event in store when fetched successfully
				liveStore.storeLiveEvents (new List<LiveEvent> () {liveEvent});
				onSingleEventFetch.dispatch (liveEvent);
		}

		private void fetchSingleEventFailure(string error, string eventId, JsonRequest singleEventRequest)
		{
				singleEventRequest.removeServiceListeners ();

				// Same guard as the success path, but keyed on the captured eventId because there
				// is no event payload.
				if(!eventBeingFetched.Contains (eventId))
						return;
				eventBeingFetched.Remove (eventId);

				onSingleEventFetchError.dispatch (error, eventId);
		}

		private void fetchSingleEventError(string error, string eventId, JsonRequest singleEventRequest)
		{
				singleEventRequest.removeServiceListeners ();

				if(!eventBeingFetched.Contains (eventId))
						return;
				eventBeingFetched.Remove (eventId);

				onSingleEventFetchError.dispatch (error, eventId);
		}
		#endregion

		#region event results methods

		public virtual void fetchResults()
		{
				fetchResults(false);
		}

		public virtual void fetchResults(bool fetchNow)
		{
				// Set up the same way as eventsRequest: created once and reused, and a call made
				// while it is in flight is ignored.
				if (resultsRequest == null) {
						resultsRequest = new JsonRequest ();
						resultsRequest.success.add (fetchResultsSuccess);
						resultsRequest.failure.add (fetchResultsFailure);
						resultsRequest.stFailure.add (fetchResultsError);
				}
			
				if(!resultsRequest.done)
						return;
			
				// Throttled like fetchEvents, using its own timestamp key and
				// updateResultsAfterSeconds.
				if(!fetchNow && !timestamp.secondsPassedSince(updateResultsAfterSeconds, (uint)settingsStore.retrieve("liveEventResultsFetchTimeStamp")))
				{
						onResultsFetch.dispatch(progressStore.retrieveLiveEventResults());	
						return;
				}else {
						// The stored last-fetch timestamp is sent along with the request.
						Server.fetchLiveEventScores((uint)settingsStore.retrieve("liveEventResultsFetchTimeStamp"), resultsRequest);
			}
		}
	
		private void fetchResultsSuccess(List<LiveEventResult> results)
		{
				settingsStore.store("liveEventResultsFetchTimeStamp", timestamp.now());
			
				int count;
				for(count=0; count < results.Count; count++)
				{
						// Results from the server are marked as already in sync before they are
						// stored.
						results[count].syncRequired = false;
				}
				
				int eventResultsSize = results.Count;
				
				// The thresholds are checked separately, so a larger count sets every lower flag
				// too; for example 6 results set the 3 and 5 flags but not the 10 flag.
				if(eventResultsSize >= 3)
				{
						settingsStore.store("finalBossDefeatedorChallengeLevel3Completed", 1);
				}
				if(eventResultsSize >= 5)
				{
						settingsStore.store("challengeLevel5orTournamentRound1Completed", 1);
				}
				if(eventResultsSize >= 10)
				{
						settingsStore.store("secondTournamentStartedor10thChallengeCompleted", 1);
				}
				progressStore.storeLiveEventResults(results);
				// Runs after the results are stored, because the live store is given progressStore
				// to decide which events are closed.
				liveStore.removeClosedEvents(progressStore);
				// Unlike the fallback paths, this dispatches the raw server list rather than
				// re-reading the store.
				onResultsFetch.dispatch(results);
		}
	
		private void fetchResultsFailure(string error)
		{
				onResultsFetch.dispatch(progressStore.retrieveLiveEventResults());		
		}
	
		private void fetchResultsError()
		{
				onResultsFetch.dispatch(progressStore.retrieveLiveEventResults());
		}
	
		#endregion
	
		#region submit result methods

		public virtual void submitResult(LiveEventResult result, bool isDaily, bool isToken)
		{
				// A forfeit is only sent to the server for daily or token matches; other forfeits
				// are dropped before any state changes.
				if(result.isForfeited && !isDaily && !isToken)
						return;

				if(submitResultIds.Contains(result.matchId))
						return;

				JsonRequest submitResultRequest = new JsonRequest ();
				if(result.isForfeited)
						submitResultRequest.success.add (((object obj) => { resultSubmitSuccess(result, result, isDaily, isToken, submitResultRequest); }));
				else
						submitResultRequest.success.add (((LiveEventResult serverResult) => { resultSubmitSuccess(serverResult, result, isDaily, isToken, submitResultRequest); }));

				submitResultRequest.failure.add ((string error) => { resultSubmitError(error, result.matchId, submitResultRequest); });
				submitResultRequest.stFailure.add ((JSONClass error) => { resultSubmitFailure(error, result, isDaily, isToken, submitResultRequest); });
			
				submitResultIds.Add(result.matchId);

				// The result is saved with syncRequired set before the request is sent, so it
				// stays marked unsynced unless a response clears it.
				result.syncRequired = true;
				progressStore.storeLiveEventResults (new List<LiveEventResult> () {result});

				if(result.isForfeited)
				{
						Server.forfeitLiveEvent(result, submitResultRequest);
				}
				else
				{
						Server.submitLiveEventScore(result, submitResultRequest);
				}
		}

		private void forfeitSuccess(LiveEventResult clientResult, JsonRequest submitResultRequest)
		{
				submitResultRequest.removeServiceListeners ();
			
				submitResultIds.Remove(clientResult.matchId);
			
				clientResult.syncRequired = false;
				clientResult.seen = true;
				progressStore.storeLiveEventResults (new List<LiveEventResult> () { clientResult });
				onResultSubmit.dispatch(clientResult);			
		}

		private void resultSubmitSuccess(LiveEventResult serverResult, LiveEventResult clientResult, bool isDaily, bool isToken, JsonRequest submitResultRequest)
		{
				submitResultRequest.removeServiceListeners ();

				submitResultIds.Remove(clientResult.matchId);

				LiveEventResult result = clientResult; 
				// Only totalPlayers and state are taken from the server; the scores and other
				// fields of the client result are kept.
				result.totalPlayers = serverResult.totalPlayers;
				result.state = serverResult.state;
				result.syncRequired = false;
				result.seen = clientResult.seen;
				progressStore.storeLiveEventResults (new List<LiveEventResult> () { result });

				/*
				 * If the match is a normal Live event and player has won in live then retrieve event list to fetch next level event
				 */
				if(!isDaily && !isToken && result.hasWon)
				{
						// A normal live win forces an event-list fetch past the throttle; the
						// cached-dispatch path is skipped, so the next-level event comes from the
						// server.
						fetchEvents(true);
				}

				onResultSubmit.dispatch(result);
		}

		private void resultSubmitFailure (JSONClass error, LiveEventResult clientResult, bool isDaily, bool isToken, JsonRequest submitResultRequest)
		{
				submitResultRequest.removeServiceListeners ();

				submitResultIds.Remove(clientResult.matchId);

				// The comparisons use ToLower, so the error code is matched case-insensitively;
				// other codes only clear the in-flight id and dispatch nothing.
				string errorCode = error ["error"];
				if (errorCode.ToLower () == "conflict") {

						// Only the first entry of the conflict array is used; the server's version
						// replaces the local one but keeps the client's seen flag.
						LiveEventResult serverResult = LiveEventResult.parseJSON (error ["conflict"] [0].AsObject);
						serverResult.syncRequired = false;
						serverResult.seen = clientResult.seen;
						progressStore.storeLiveEventResults (new List<LiveEventResult> () { serverResult });
						
						/*
						 * If the match is a normal Live event and player has won in live then retrieve event list to fetch next level event
						 */
						if(!isDaily && !isToken && serverResult.hasWon)
						{
								fetchEvents(true);
						}

						onResultSubmitConflict.dispatch (serverResult);
				}
				else if(errorCode.ToLower() == "timeout"){
						// Listeners get the result before it is deleted from progressStore.
						onResultSubmitTimeout.dispatch (clientResult);
						progressStore.deleteLiveResult(clientResult);
				}
		}

		private void resultSubmitError(string error, string matchId, JsonRequest submitResultRequest)
		{
				submitResultRequest.removeServiceListeners ();
				
				submitResultIds.Remove(matchId);
				
				// Listeners of onResultSubmit must accept a null payload, which marks a failed
				// submit with no result.
				onResultSubmit.dispatch(null);
				Debug.Log(error);
		}

		private void logSumbitResult(LiveEventResult result)
		{
				string eventName = "Live - Result Submitted";
				Hash eventParams = new Hash();
				eventParams.Add("id", result.matchId);
				eventParams.Add("scorePlayer", result.playerScore.scoreToString());
				eventParams.Add("scoreOpponent", result.opponentScore.scoreToString());
				FlurryManager.logEvent(eventName, eventParams);
		}

		#endregion

		public virtual void dispose()
		{
				// Detaching first stops in-flight list requests from dispatching after disposal;
				// nulling them makes the next fetch build fresh requests.
				if(eventsRequest != null)
						eventsRequest.removeServiceListeners ();
				if(resultsRequest != null)
						resultsRequest.removeServiceListeners ();

				eventsRequest = null;
				resultsRequest = null;

				// Clearing the in-flight lists makes late single-event responses hit their guard
				// and return, and lets the same ids be requested again.
				eventBeingFetched.Clear ();
				submitResultIds.Clear ();
				specificEventsToFetch.Clear ();
				specificEventsFetched.Clear ();
				onSingleEventFetch.remove (updateSpecificEventsSuccess);
				onSingleEventFetchError.remove (updateSpecificEventsFailure);
				onSpecificEventsFetch.remove (onFetchSpecificLiveEvents);
		}
}
