/*
 * Fetches the player's training results from the server into ProgressStore and submits finished
 * training matches. A flag guards each fetch, and three private handler signals carry the server's
 * reply. Those signals are subscribed before the server call and unsubscribed in whichever
 * callback fires, and the outcome goes out on progressFetch as true or false. Each submission gets
 * its own SyncTrainingService, which reports through the shared resultSubmission signal. dispose
 * removes every subscriber, including those of the public signals.
 */
using System;
using UnityEngine;
using SimpleJSON;

[Serializable]
public class TrainingService 
{    
    internal Signal1 _progressFetch;


    /// <summary>
    /// Carries a bool and a string; passed to every SyncTrainingService, which dispatches on it.
    /// </summary>
    internal Signal2 _resultSubmission;

    ProgressStore progressStore;

    /// <summary>
    /// Set while a training-results fetch is pending; every callback clears it before doing
    /// anything else.
    /// </summary>
    private bool fetchProgressInProgress;
    
    private bool submitScoreInProgress;

    /// <summary>
    /// Passed to Server.fetchTrainingResults as the success, failure and server-failure callbacks;
    /// this class subscribes to them only for the length of one fetch.
    /// </summary>
    private Signal1 tsProgressSuccessHandler = new Signal1(typeof(UnityScript.Lang.Array));
    private Signal1 tsProgressFailureHandler = new Signal1(typeof(string));
    private Signal1 tsProgressStFailureHandler = new Signal1(typeof(string));

    public TrainingService(ProgressStore progressStore)
    {
        _progressFetch = new Signal1(typeof(bool));
        _resultSubmission = new Signal2(typeof(bool), typeof(string));
        this.progressStore = progressStore;
    }

    public virtual Signal1 progressFetch { get { return _progressFetch; } }

    public virtual Signal2 resultSubmission { get { return _resultSubmission; } }

    public virtual void returnFromBackground()
    {
        // Returning from the background refetches progress; a fetch already running makes this a
        // no-op.
        fetchProgress();
    }

    public virtual void fetchProgress()
    {
        if (fetchProgressInProgress)
            return;

        fetchProgressInProgress = true;

        // The guard above keeps these handlers from being added twice, and each callback removes
        // all three.
        tsProgressSuccessHandler.add(fetchProgessSuccess);
        tsProgressFailureHandler.add(fetchProgressFail);
        tsProgressStFailureHandler.add(fetchProgressError);

        Server.fetchTrainingResults(tsProgressSuccessHandler, tsProgressFailureHandler, tsProgressStFailureHandler);
    }

    private void fetchProgessSuccess(UnityScript.Lang.Array list)
    {
        fetchProgressInProgress = false;

        tsProgressSuccessHandler.remove(fetchProgessSuccess);
        tsProgressFailureHandler.remove(fetchProgressFail);
        tsProgressStFailureHandler.remove(fetchProgressError);

		// Without a logged-in account the results are discarded and progressFetch is not
		// dispatched.
		if(App.Instance().storeManager.accountStore.isLoggedIn() == null)
			return;

        try
        {
            bool isFemale = App.Instance().storeManager.accountStore.isLoggedIn().female;
			
            // One BestResultPractice object is filled and stored for each result, with
            // syncRequired false since the data came from the server.
            BestResultPractice bestResultPractice = new BestResultPractice();
            foreach (TrainingResult trainingResult in list)
            {
                bestResultPractice.matchId = trainingResult.matchId;
                bestResultPractice.complete = true;
                if (trainingResult.playerScore != null && trainingResult.opponentScore != null)
                {
                    // Stars are computed only when both scores are present.
                    bestResultPractice.stars = Score.getStars(trainingResult.playerScore, trainingResult.opponentScore);
                }
                bestResultPractice.playerScore = trainingResult.playerScore;
                bestResultPractice.opponentScore = trainingResult.opponentScore;
                bestResultPractice.syncRequired = false;
                
                progressStore.storePractice(bestResultPractice);

                // Completed boss matches of the player's own gender mark progress flags
                // cumulatively: novice sets flag 1, intermediate flags 1 and 2, advanced flags 1
                // to 3.
                if (GameModes.isBoss(bestResultPractice.matchId) && bestResultPractice.complete)
                {
                    if(GameModes.isNovice(bestResultPractice.matchId) && GameModes.isFemale(bestResultPractice.matchId) == isFemale)
                        App.Instance().storeManager.settingsStore.store("trainingProgress1Shown",1);
                    if(GameModes.isIntermediate(bestResultPractice.matchId) && GameModes.isFemale(bestResultPractice.matchId) == isFemale)
                    {    
                         App.Instance().storeManager.settingsStore.store("trainingProgress1Shown",1);
                         App.Instance().storeManager.settingsStore.store("trainingProgress2Shown",1);
                    }
                    if(GameModes.isAdvance(bestResultPractice.matchId) && GameModes.isFemale(bestResultPractice.matchId) == isFemale)
                    { 
                        App.Instance().storeManager.settingsStore.store("trainingProgress1Shown",1);
                        App.Instance().storeManager.settingsStore.store("trainingProgress2Shown",1);
                        App.Instance().storeManager.settingsStore.store("trainingProgress3Shown",1);
                    }
                    // The advanced and final boss flags are set whatever the gender.
                    if(GameModes.isAdvancedBoss(bestResultPractice.matchId))
                        App.Instance().storeManager.settingsStore.store("level3BossDefeated",1);
                    else if(GameModes.isFinalBoss(bestResultPractice.matchId))
                    {
                        
                        App.Instance().storeManager.settingsStore.store("finalBossDefeatedorChallengeLevel3Completed",1);
                        
                    }
                        


                    
                }
                
            }
            progressFetch.dispatch(true);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        
    }

    private void fetchProgressFail(string error)
    {
        fetchProgressInProgress = false;

        tsProgressSuccessHandler.remove(fetchProgessSuccess);
        tsProgressFailureHandler.remove(fetchProgressFail);
        tsProgressStFailureHandler.remove(fetchProgressError);

        // Both failure kinds clean up the same way and report false.
        progressFetch.dispatch(false);
    }

    private void fetchProgressError(string error)
    {
        fetchProgressInProgress = false;

        tsProgressSuccessHandler.remove(fetchProgessSuccess);
        tsProgressFailureHandler.remove(fetchProgressFail);
        tsProgressStFailureHandler.remove(fetchProgressError);

        progressFetch.dispatch(false);
    }

    public virtual void submitResult(MatchConfig match, BestResultPractice newBest, ScoreConfig playerScore, ScoreConfig opponentScore)
    {
        // Uses newBest when given, otherwise the stored best for this match; only a complete
        // result is submitted, using its stored scores rather than the playerScore and
        // opponentScore arguments.
        BestResultPractice currentBestResult = newBest != null ? newBest : progressStore.retrievePractice(match.id);
        if (currentBestResult.complete == true)
        {
            
            
            TrainingResult trainingResult = new TrainingResult();
            trainingResult.matchId = match.id;
            trainingResult.playerId = match.player.id;
            trainingResult.result = "complete";
            trainingResult.playerScore = currentBestResult.playerScore;
            trainingResult.opponentScore = currentBestResult.opponentScore;
            SyncTrainingService synTrainingService = new SyncTrainingService(trainingResult, resultSubmission, progressStore);
            synTrainingService.submitResult();
        }
    }

    public virtual void postUnSyncedTrainingResults(TrainingResult result)
    {
        // Sends a result that was kept unsynced through the same SyncTrainingService path.
        SyncTrainingService synService = new SyncTrainingService(result, resultSubmission, progressStore);
        synService.submitResult();
    }

    public virtual void dispose()
    {
        removeListeners();
    }

    private void removeListeners()
    {
        // Clears subscribers of the private handler signals and also of the public progressFetch
        // and resultSubmission signals.
        tsProgressSuccessHandler.removeAll();
        tsProgressFailureHandler.removeAll();
        tsProgressStFailureHandler.removeAll();
        progressFetch.removeAll();
        resultSubmission.removeAll();
    }
}
