/*
 * Records the end of a practice level: it fills the finish state, keeps the best attempt in the
 * progress store, submits a first-time completion to the training service and logs analytics. A
 * forfeit only logs and returns. The override replaces the base storeScore entirely, so practice
 * updates no win or loss counters and no achievements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Hash = Boo.Lang.Hash;

[Serializable]
public class PostPracticeScoreHandler:PostMatchScoreHandlerBase
{
	private FinishTraining finish;
	public PostPracticeScoreHandler (StoreManager storeManager, FinishTraining finish):base(storeManager)
	{
		this.finish = finish;
	}
	
	override public void storeScore(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore, Score playerMatchScore, Score opponentMatchScore, TimeSpan playDuration){
		// A forfeit counts as a loss. The early return skips best-result storage and never writes
		// the attempt counts into finish.
		if(finish.forfeit){
			finish.won = false;
			//Flurry tracking
			FlurryManager.logEvent("Training_Level_"+GameModes.getFlurryLevelFor(match.id)+"_End",new Hash {
				{"Result","forfeited"},				
				{"Level duration", playDuration.TotalMinutes}
			});
			GAManager.logTrainingProgress(match.id,"forfeit");
			return ;
		}
		//Check for best score  update score if best
		BestResultPractice currentBest = storeManager.progressStore.retrievePractice(match.id);
		bool firstAttempt = ( currentBest == null);		
		
		PracticeComponent practiceScore = match.practiceComponent;
		BestResultPractice newBest = null;
		
		//Check if the new score is a win or loss
		bool  withinMaxAttempts =  practiceScore.currentScore>=practiceScore.requiredScore;
		// For example, 5 allowed and 2 remaining gives 3 attempts used.
		int attemptsUsed = practiceScore.maxAttempts - practiceScore.remainingAttempts;
		// Timed level-2 modes rank results by score rather than by attempts.
		bool notNormalTiming = GameModes.isTiming(match.id) && GameModes.isLevel2(match.id);
		// A new best is stored on a first attempt, on fewer attempts in other modes, when a stored
		// incomplete result is now completed, or in timed level-2 modes on a higher first score or
		// a stored null score list. firstAttempt is tested first, so currentBest is not
		// dereferenced here while it is null.
		if(firstAttempt 
		   || (!notNormalTiming && currentBest!=null && currentBest.attempts > attemptsUsed) 
		   || (!currentBest.complete && withinMaxAttempts)
		   || (notNormalTiming && (( currentBest != null && currentBest.playerScore !=null 
		            && currentBest.playerScore.Count>0 && currentBest.playerScore[0] < practiceScore.currentScore ) || (currentBest !=null && currentBest.playerScore ==null)))){
				//Store this score
				newBest = new BestResultPractice();
				newBest.matchId = match.id;
				newBest.attempts = attemptsUsed;
				newBest.complete = withinMaxAttempts;
				if(notNormalTiming){
					List<int> playerscores = new List<int>();
					playerscores.Add(practiceScore.currentScore);
					newBest.playerScore = playerscores;
				}
				//Store practice score in progress	
				storeManager.progressStore.storePractice(newBest);
		}
		
		//Recheck match state
		
		finish.attempts = practiceScore.remainingAttempts;
		finish.maxAttempts = practiceScore.maxAttempts;
		
		finish.won = withinMaxAttempts;
		
		//Flurry tracking

		string actiontoTaken = "failed";
		// newBest is non-null here, because a first attempt always passes the condition above.
		if(firstAttempt && finish.won){
			storeManager.trainingService.submitResult(match, newBest, playerScore, opponentScore);
			actiontoTaken = "completed first time";
		}else if(finish.won) {
			actiontoTaken = "completed";
		}
		
		if(finish.won){
			GAManager.logTrainingProgress(match.id,"end",attemptsUsed);
		}else{
			GAManager.logTrainingProgress(match.id,"fail");
		}
		
		FlurryManager.logEvent("Training_Level_"+GameModes.getFlurryLevelFor(match.id)+"_End",new Hash {
			{"Result",actiontoTaken},				
			{"Level duration", playDuration.TotalMinutes}
		});
	}
	
	virtual protected void checkAchievements(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore)
	{
	}
}
