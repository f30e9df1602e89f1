/*
 * Manages a player's tour data. It downloads the men's or women's tour list, asks the server to
 * record the player's tour choice, submits and fetches tournament results, and builds a cached
 * table of tour rankings. A request field or an id list guards each kind of server call, so only
 * one request of that kind runs at a time, and each callback removes its listeners and clears that
 * guard. Outcomes reach callers through the Signal0 and Signal1 fields. Results are written to
 * ProgressStore, and the season number is kept in SettingsStore under "seasonNumber" and moved
 * forward when results are submitted or fetched.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

[Serializable]
public class TourService
{
    /// <summary>
    /// Dispatched after a download completes, just before onListFetch carries the stored tours.
    /// </summary>
    public Signal0 toursComplete;

    public Signal0 toursNotChanged;

    public Signal0 toursFailed;

    public Signal0 onTournamentResultsFetched;

    /// <summary>
    /// Carries the List&lt;Tour&gt; read back from TourStore after a download completes or reports
    /// no change; exposed as onListFetch.
    /// </summary>
    internal readonly Signal1 _fetchTourSignal;

    /// <summary>
    /// The three submit signals carry a TournamentResult, or null when the submit did not succeed;
    /// their setters let callers replace them.
    /// </summary>
    internal Signal1 _submitResultSignal;

    internal Signal1 _resultTimeOutSignal;

    internal Signal1 _resultConflictSignal;

    /// <summary>
    /// Carries true or false for the outcome of selectTour; exposed as onTourSelected.
    /// </summary>
    internal readonly Signal1 _tourSelectedSignal;

    private readonly uint fetchEventsAfterSeconds;

    /// <summary>
    /// Cached season number; getCurrentSeasonId and updateCurrentSeasonId reload it from the
    /// "seasonNumber" setting each time they run.
    /// </summary>
    public int currentSeasonId;

    /// <summary>
    /// Rank table built by fetchTourRanks: keys are ranks and each value is a
    /// List&lt;TournamentResult&gt;. It stays cached until flushAllPlayerStats sets it back to
    /// null.
    /// </summary>
    public Dictionary<int, object> playerStats;
    [NonSerialized] const string mensTourUrl = @"http://static.tennis-tour.example/db/tour/mensTour.json";

    [NonSerialized] const string womensTourUrl = @"http://static.tennis-tour.example/db/tour/womensTour.json";
   
    private AccountStore accountStore;

    private TourStore tourStore;

    private ProgressStore progressStore;

    private SettingsStore settingsStore;

    private AchievementService achievementService;

    /// <summary>
    /// Non-null while a tour download is running; fetchTours uses it as the in-progress guard and
    /// removeListeners clears it.
    /// </summary>
    private Downloader tourRequest;

    /// <summary>
    /// Local file name the download is written to, built from STCommon.connectionString plus the
    /// tour file name.
    /// </summary>
    private string realToursFileName;

    private JsonRequest tourListRequest;

    private JsonRequest selectTourRequest;

    /// <summary>
    /// Keys of submissions still waiting for a server reply, in the form seasonId_tournamentId,
    /// used to drop duplicate submits.
    /// </summary>
    private List<string> submitResultIds = new List<string>();

    private JsonRequest fetchTourResultsRequest;

    public TourService(
        AccountStore accountStore, 
        SettingsStore settingsStore, 
        TourStore tourStore, 
        ProgressStore progressStore, 
        AchievementService achievementService)
    {
        toursComplete = new Signal0();
        toursNotChanged = new Signal0();
        toursFailed = new Signal0();

        onTournamentResultsFetched = new Signal0();


        _fetchTourSignal = new Signal1(typeof(List<Tour>));
        _submitResultSignal = new Signal1(typeof(TourResult));
        _resultTimeOutSignal = new Signal1(typeof(TourResult));
        _resultConflictSignal = new Signal1(typeof(TourResult));
        _tourSelectedSignal = new Signal1(typeof(bool));

        fetchEventsAfterSeconds = 300;
        this.accountStore = accountStore;
        this.tourStore = tourStore;
        this.progressStore = progressStore;
        this.settingsStore = settingsStore;
        this.achievementService = achievementService;

        // Because onResultSubmit and onResultSubmitConflict have setters, replacing either signal
        // later drops this subscription.
        onResultSubmit.add(checkForAchievements);

        onResultSubmitConflict.add(checkForAchievements);
    }

    public virtual Signal1 onListFetch
    {
        get { return _fetchTourSignal; }
    }

    public virtual Signal1 onResultSubmit
    {
        get { return _submitResultSignal; }
        set { _submitResultSignal = value; }
    }

    public virtual Signal1 onResultSubmitTimeout
    {
        get { return _resultTimeOutSignal; }
        set { _resultTimeOutSignal = value; }
    }

    public virtual Signal1 onResultSubmitConflict
    {
        get { return _resultConflictSignal; }
        set { _resultConflictSignal = value; }
    }
    public virtual Signal1 onTourSelected
    {
        get { return _tourSelectedSignal; }
    }

    public virtual void fetchTours(bool isfemale, System.DateTime updatedSince)
    {
        fetchTours(isfemale, false, updatedSince);
    }

    public virtual void fetchTours(bool isfemale, bool fetchNow, System.DateTime updatedSince)
    {
        if (tourRequest != null)
        {
            // Already fetching so ignore the request
            return;
        }

        // Each of the three callbacks below calls removeListeners, which unsubscribes and nulls
        // tourRequest so a later call can start a new download.
        tourRequest = new Downloader();

        tourRequest.complete.add(tourRequestCompleted);

        tourRequest.notChanged.add(tourNotChanged);

        tourRequest.failed.add(tourRequestFailed);
		
        realToursFileName = string.Format("{0}{1}", STCommon.connectionString, isfemale ? "womensTour.json" : "mensTour.json");
        // The women's or men's URL is chosen by isfemale; updatedSince is passed through to the
        // Downloader, which answers through complete, notChanged or failed.
        tourRequest.download(isfemale ? womensTourUrl : mensTourUrl, realToursFileName, updatedSince, true);
    }

    private void tourRequestCompleted(byte[] bytes)
    {
        removeListeners();

        toursComplete.dispatch();
        // The tour list is read back from TourStore, so the downloaded bytes argument is not used
        // here.
        onListFetch.dispatch(tourStore.retrieveTours());
    }

    private void tourNotChanged()
    {
        removeListeners();

        toursNotChanged.dispatch();
        // An unchanged download still dispatches onListFetch with the tours already in TourStore,
        // so listeners get a list either way.
        onListFetch.dispatch(tourStore.retrieveTours());
    }

    private void tourRequestFailed()
    {
        removeListeners();

        // A failure dispatches only toursFailed; onListFetch is not fired.
        toursFailed.dispatch();
    }

    private void removeListeners()
    {
        if (tourRequest != null)
        {
            tourRequest.complete.remove(tourRequestCompleted);

            tourRequest.failed.remove(tourRequestFailed);
            
            tourRequest.notChanged.remove(tourNotChanged);

            // Nulling the request is what lets fetchTours start again.
            tourRequest = null;
        }
    }

    //Select the player tour
    private void removeSelectTourListeners()
    {
        if (selectTourRequest != null)
            selectTourRequest.removeServiceListeners();

        selectTourRequest = null;
    }

    public virtual void selectTour(bool isFemale)
    {
        // A request is created on the first call and again after each reply, since both callbacks
        // null it through removeSelectTourListeners.
        if(selectTourRequest == null)
        {
            selectTourRequest = new JsonRequest();
            selectTourRequest.success.add(tourSelectionSuccess);
            selectTourRequest.failure.add(tourSelectionError);
            // Both failure kinds go to tourSelectionError, which reports false.
            selectTourRequest.stFailure.add(tourSelectionError);
        }

        // A request still in flight makes this call a no-op.
        if (!selectTourRequest.done)
            return;

        Server.selectPlayerTour(isFemale,selectTourRequest);
    }

    private void tourSelectionSuccess(bool success)
    {
        removeSelectTourListeners();
        accountStore.markPlayerTourSelection(!success);
        onTourSelected.dispatch(success);
    }

    private void tourSelectionError(string error)
    {
        removeSelectTourListeners();
        onTourSelected.dispatch(false);
    }

    public virtual void submitResult(TournamentResult tourResult)
    {
        // Gathers every player's tour points for the same season and tournament from ProgressStore
        // and submits them with the given result.
        submitResult(tourResult, progressStore.getAllPlayersTourPoints(tourResult.seasonId, tourResult.tournamentId));
    }

    public virtual void submitResult(TournamentResults tourResults)
    {
        // With a null single result, the overload below picks the player's own entry out of
        // tourResults.
        submitResult(null, tourResults);
    }

    string getId(int seasonId, int tournamentId)
    {
        return string.Format("{0}_{1}", seasonId, tournamentId);
    }

    public virtual void submitResult(TournamentResult tourResult, TournamentResults tourResults)
    {
        if (tourResult == null)
        {
            // Scans for the entry whose playerId is "user"; if none matches, tourResult is left as
            // the last entry scanned.
            for (int i = 0; i < tourResults.results.length; i++)
            {
                tourResult = (TournamentResult) tourResults.results[i];
                if (tourResult.playerId == "user")
                {
                    break;
                }
            }
        }
        // For season 3, tournament 12 the key is "3_12"; a second submit with that key while the
        // first is pending is ignored.
        string pickleId = getId(tourResult.seasonId, tourResult.tournamentId);

        if (submitResultIds.Contains(pickleId))
            return;

        JsonRequest submitResultRequest = new JsonRequest();
        // The lambdas capture this request and the chosen result, so each reply removes its own
        // request's listeners and clears its own key.
        submitResultRequest.success.add((object success) => submitResultSuccess(tourResult, submitResultRequest));
        submitResultRequest.failure.add((string error) => submitResultError(error, tourResult.seasonId, tourResult.tournamentId, submitResultRequest));
        submitResultRequest.stFailure.add((JSONClass error) => submitResultFailure(error, tourResult.seasonId, tourResult.tournamentId, submitResultRequest));
        
        // The key is added before sending and removed in every callback, whatever the reply.
        submitResultIds.Add(pickleId);

        // The result is stored locally with syncRequired true before the server is contacted;
        // submitResultSuccess stores it again with false.
        tourResult.syncRequired = true;
        progressStore.storeTourResult(tourResult);

        Boo.Lang.Hash parameters = new Boo.Lang.Hash();
        parameters.Add("rank", tourResult.rank);
        FlurryManager.logEvent("Achieved_rank", parameters);
        GAManager.logTournamentRankEvent(tourResult.rank);
        
        // Dropping the cached rank table makes the next fetchTourRanks rebuild it from the stored
        // results.
        flushAllPlayerStats();

        // Not forced, so the stored season can only move forward here.
        updateCurrentSeasonId(tourResult.seasonId, tourResult.tournamentId, false);
       
        // The whole TournamentResults set is sent, not only the player's entry.
        Server.submitTournamentResult(tourResults, submitResultRequest);
    }

    private void submitResultSuccess(TournamentResult tourResult, JsonRequest submitResultRequest)
    {
        submitResultRequest.removeServiceListeners();

        submitResultIds.Remove(getId(tourResult.seasonId, tourResult.tournamentId));

        tourResult.syncRequired = false;
        progressStore.storeTourResult(tourResult);

        // Sets the "tourPointsUpdated" flag to 1 before notifying listeners.
        settingsStore.store("tourPointsUpdated", 1);
        onResultSubmit.dispatch(tourResult);
    }

    private void submitResultError(string error, int seasonId,int tournamentId, JsonRequest submitResultRequest)
    {
        submitResultRequest.removeServiceListeners();
        submitResultIds.Remove(getId(seasonId, tournamentId));

        UnityEngine.Debug.Log(error);

        // A transport failure is reported as a null result on onResultSubmit; the result stays
        // stored with syncRequired true.
        onResultSubmit.dispatch(null);
    }

    private void submitResultFailure(JSONClass error, int seasonId, int tournamentId, JsonRequest submitResultRequest)
    {
        submitResultRequest.removeServiceListeners();
        submitResultIds.Remove(getId(seasonId, tournamentId));

        // The server's error body is read for an "error" string; only "Conflict" is handled with
        // replacement results under "conflict".
        string result = (string) error["error"];

        if (result == "Conflict")
        {

            // The server's version of the results is parsed and stored with syncRequired false,
            // and the player's entry from it is dispatched on onResultSubmitConflict.
            TournamentResults res = TournamentResults.parseJSON((JSONClass) error["conflict"]);
            TournamentResult tourResult = null;
            for (int i = 0; i < res.results.length; i++)
            {
                tourResult = (TournamentResult) res.results[i];
                if (tourResult.playerId == "user")
                {
                    break;
                }
            }

            res.syncRequired = false;
            List<TournamentResults> list = new List<TournamentResults>();
            list.Add(res);
            progressStore.storeTournamentResults(list);

            flushAllPlayerStats();
            onResultSubmitConflict.dispatch(tourResult);
        }
        else
        {
            // Any other server error dispatches null on the conflict signal.
            onResultSubmitConflict.dispatch(null);

        }
    }

    void checkForAchievements(TournamentResult tourResult)
    {
        if(tourResult != null && tourResult.result > 0)
        {
        }
    }

    public virtual void removeFetchTourResultsListeners()
    {
        if (fetchTourResultsRequest != null)
            fetchTourResultsRequest.removeServiceListeners();

        fetchTourResultsRequest = null;
    }

    public virtual void fetchTournamentResults()
    {
        // Only one results fetch runs at a time; every callback nulls this field through
        // removeFetchTourResultsListeners.
        if (fetchTourResultsRequest != null)
            return;

        fetchTourResultsRequest = new JsonRequest();
        fetchTourResultsRequest.success.add(tournamentResultSuccess);
        fetchTourResultsRequest.failure.add(tournamentResultFailure);
        fetchTourResultsRequest.stFailure.add(tournamentResultStFailure);
        Server.fetchPlayerTourTournamentResults(fetchTourResultsRequest);
    }
  
    private void tournamentResultSuccess(List<TournamentResults> resultList)
    {
        removeFetchTourResultsListeners();
        flushAllPlayerStats();
        // The value returned from storing the results is passed to the forced season update; a
        // null return falls back to the current UTC year there.
        TournamentResult maxSeasonAndTournamentId = progressStore.storeTournamentResults(resultList);
        updateCurrentSeasonId(maxSeasonAndTournamentId);                
        onTournamentResultsFetched.dispatch();
        // One or more fetched result sets marks the first flag; two or more marks both flags.
        int noOfResults = resultList.Count;
        if (noOfResults >= 1)
            settingsStore.store("challengeLevel5orTournamentRound1Completed", 1);
        if (noOfResults >= 2)
            settingsStore.store("secondTournamentStartedor10thChallengeCompleted", 1);
    }

    private void tournamentResultFailure(string error)
    {
        UnityEngine.Debug.Log("error in fetching tournament results");
        removeFetchTourResultsListeners();
    }

    private void tournamentResultStFailure(JSONClass error)
    {
        UnityEngine.Debug.Log("error in fetching tournament results - StFailure");
        removeFetchTourResultsListeners();
    }

    public virtual Dictionary<string, int> getUpdatedPlayerSeeds()
    {
        return progressStore.getAllTourPlayersSeeds();
    }

    public virtual Dictionary<int, object> fetchTourRanks()
    {
        // Returns the cached table if present; the caller gets the cached dictionary itself, so a
        // later flushAllPlayerStats empties it for anyone still holding it.
        if(playerStats != null)
            return playerStats;

        playerStats = progressStore.getAllTourPlayersCurrentTourStats();
        
        int rank=0;
        if (playerStats != null && playerStats.Count > 0)
        {
            // Stays true only if every rank holds a single result.
            bool isRankingEqualToAnyRival = true;
  
            List<TournamentResult> playerStat=null;
            foreach (int key in playerStats.Keys)
            {
                rank = key;
                  
                playerStat = (List<TournamentResult>) playerStats[key];
                if(playerStat.Count>1)
                    isRankingEqualToAnyRival = false;

                if(playerStat[0].playerId == "user")
                {
                    PlayerAccount accountDetails = accountStore.retrievePlayer();
                    playerStat[0].playerName = accountDetails.displayName;
                } 
                // The display name is looked up in TourStore by player id; if that lookup throws,
                // the name already set is kept.
                try {
					playerStat[0].playerName = tourStore.getPlayerFromUniqueName(playerStat[0].playerId).fullName;
				}
				catch(Exception)
				{

				}
                
            }
            // Each rival gets its initial-rank entry from TourStore appended as a second element;
            // the user gets a new entry with rank 64 and zero points.
            if (isRankingEqualToAnyRival)
            {
                Dictionary<string, TournamentResult> playersInitialRanksList = tourStore.getOpponentsInitialRanks();
                foreach (int key in playerStats.Keys)
                {
                    rank = key;

                    playerStat = (List<TournamentResult>) playerStats[key];
                    if (playerStat[0].playerId != "user")
                    {
                        playerStat.Add(playersInitialRanksList[playerStat[0].playerId]);
                        continue;
                    }
                    playerStat.Add(new TournamentResult());
                    playerStat[1].playerName = accountStore.retrievePlayer().displayName;
                    playerStat[1].rank = 64;
                    playerStat[1].cumlativePoints = 0;
                    playerStat[1].playerId = "user";
                }
            }
        }
        else
        {
            // With no stored stats, the table is seeded from the tour's player seeds, one entry
            // per seed, keyed 1, 2, 3 and so on in load order.
            playerStats = new Dictionary<int, object>();
            UnityScript.Lang.Array players = tourStore.loadTourPlayerSeedsFromDB();
            
            // If no seeds load, null is returned.
            if (players == null)
                return null;
            List<TournamentResult> tour = null;
            for (int i = 0; i < players.length; i++)
            {
                PlayerConfig config = (PlayerConfig) players[i];
                tour = new List<TournamentResult>();
                tour.Add(new TournamentResult());
                
                if (tour[0].playerId == "user")
                    tour[0].playerName = accountStore.retrievePlayer().displayName;
                else
                    tour[0].playerName = config.fullName;
                tour[0].rank = i + 1;
                tour[0].cumlativePoints = config.cumulativePoints;

                playerStats.Add(i + 1, tour);
            }
            // The user is added last under key 64 with zero points.
            tour = new List<TournamentResult>();
            tour.Add(new TournamentResult());
            tour[0].playerName = accountStore.retrievePlayer().displayName;
            tour[0].rank = players.length;
            tour[0].cumlativePoints = 0;
            tour[0].playerId = "user";
            playerStats.Add(64, tour);
        }
        return playerStats;
    }

    public virtual int getCurrentSeasonId()
    {
        
        // Starts from the stored season number; if the player has current tour stats, the
        // non-forced update below can move it forward.
        currentSeasonId = (int)settingsStore.retrieve("seasonNumber");
        List<TournamentResult> playerStats = progressStore.getPlayerCurrentTourStats();
        if (playerStats != null && playerStats.Count > 0)
            updateCurrentSeasonId(playerStats[0]);
        else
            currentSeasonId = currentSeasonId;
        // A stored value of 0 falls back to the current UTC year, which is then saved.
        if (currentSeasonId == 0)
        {
            currentSeasonId = timestamp.currentUtcYear();
            settingsStore.store("seasonNumber", currentSeasonId);
        }
        return currentSeasonId;
    }

    public virtual void updateCurrentSeasonId(TournamentResult maxSeasonAndTournamentId)
    {
        // A null result stores the current UTC year without changing the currentSeasonId field.
        if (maxSeasonAndTournamentId == null)
            settingsStore.store("seasonNumber", timestamp.currentUtcYear());            
        else
            updateCurrentSeasonId(maxSeasonAndTournamentId.seasonId, maxSeasonAndTournamentId.tournamentId,true);
    }

    /// <summary>
    /// With a stored season of 5 and forceUpdate false, maxSeason 5 with maxTournamentId 28 moves
    /// the season to 6, while maxSeason 5 with maxTournamentId 10 leaves it at 5. With forceUpdate
    /// true the stored value is overwritten even if it goes down. Every change also flushes older
    /// seasons' stats.
    /// </summary>
    public virtual void updateCurrentSeasonId(int maxSeason,int maxTournamentId, bool forceUpdate)
    {
        currentSeasonId = (int)settingsStore.retrieve("seasonNumber");
        // Tournament 28 moves the season to the one after maxSeason; any other tournament uses
        // maxSeason itself.
        if (maxTournamentId==28)
        {
            if (forceUpdate == true)
            {
                currentSeasonId = maxSeason + 1;
                settingsStore.store("seasonNumber", currentSeasonId);
                flushOldSeasons(currentSeasonId);
            }
            else if (currentSeasonId < maxSeason + 1)
            {
                currentSeasonId = maxSeason + 1;
                settingsStore.store("seasonNumber", currentSeasonId);
                flushOldSeasons(currentSeasonId);
            }
        }
        else
        {
            if (forceUpdate == true)
            {
                currentSeasonId = maxSeason;
                settingsStore.store("seasonNumber", maxSeason);
                flushOldSeasons(currentSeasonId);
            }
            else if (currentSeasonId < maxSeason)
            {
                currentSeasonId = maxSeason;
                settingsStore.store("seasonNumber", maxSeason);
                flushOldSeasons(currentSeasonId);
            }
        }  
    }

    public virtual void flushOldSeasons(int currentSeasonId)
    {
        progressStore.flushOldSeasonsStats(currentSeasonId);
    }

    public virtual void flushAvatarData()
    {
        //points and tournament data should be flushed
        flushAllPlayerStats();
        progressStore.clearTourCachedStats();
        tourStore.clearCache();
        // getCurrentSeasonId rereads the stored setting, so this 0 is replaced on its next call.
        currentSeasonId = 0;
    }

    /// <summary>
    /// Empties every cached rank list and the table itself, then nulls playerStats so
    /// fetchTourRanks rebuilds it.
    /// </summary>
    public virtual void flushAllPlayerStats()
    {
        if (playerStats != null)
        {
            List<TournamentResult> playerStat=null;
            int rank ;
            foreach (int key in playerStats.Keys)
            {
                rank = key;

                playerStat = (List<TournamentResult>) playerStats[key];
                playerStat.Clear();
                playerStat = null;
            }
            playerStats.Clear();
            playerStats = null;
        }
    }

    public virtual void dispose()
    {
        // Unsubscribes from any running download and drops the request objects; pending submit and
        // results-fetch requests are left as they are.
        removeListeners();
        if(tourListRequest!=null)
            tourListRequest.removeServiceListeners();

        if( selectTourRequest != null) 
            selectTourRequest.removeServiceListeners();
        
        removeSelectTourListeners();

        tourListRequest = null;
        selectTourRequest = null;  
    }
}
