/*
 * Applies a finished tournament match to the season. It computes points and decides whether the
 * player's run ends or continues. It then clears or saves the draw, awards tokens and trophies,
 * submits cumulative points and records analytics, counters and achievements. The run ends on a
 * loss, a forfeit, or a win at game level 5 or above; otherwise the draw is saved for the next
 * round. The match id also serves as the tournament id and must parse as an integer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Hash = Boo.Lang.Hash;

[Serializable]
public class PostTourScoreHandler : PostMatchScoreHandlerBase
{
	private FinishTour finish;
	private TourDrawStatus status;
	
	public PostTourScoreHandler (StoreManager storeManager, TourDrawStatus status, FinishTour finish):base(storeManager){
		this.status = status;
		this.finish = finish;
	}
	
	override public void storeScore(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore, Score playerMatchScore, Score opponentMatchScore, TimeSpan playDuration){
	
		string matchName = match.id; 
	
		//sets scores array
		List<int> playerScores = null, opponentScores = null;
		
		// The lists stay null when the id is empty. Otherwise scoreToArray gives them one entry
		// per played set.
		if(!string.IsNullOrEmpty( matchName )){
			playerScores = new List<int>();
			opponentScores = new List<int>();
			scoreToArray(playerScore, opponentScore, playerScores, opponentScores);
		} 
		
		// A forfeit never counts as a win, whatever the set score.
		finish.won = !finish.forfeit && playerMatchScore.sets>opponentMatchScore.sets;
		TournamentResult tourResult = TourPointsCalculator.calculate (match.seasonId, int.Parse (matchName),(TourProgress.Round) match.gameLevel,finish.forfeit, finish.won, storeManager);
		finish.tourResult = tourResult;
		Tour tour = storeManager.tourStore.retrieveTour (match.seasonId, matchName);
		
		// In the ending branch, the player's result is recorded before the saved draw status is
		// deleted.
		if (!finish.won || finish.forfeit || (finish.won && match.gameLevel >= 5)) {
			status.updatePlayerMatchResult (match, playerScores, opponentScores, storeManager);
			
			//Delete match status
			storeManager.tourStore.deleteDrawStatus (matchName);
			//Award Tokens
			tourResult.tokensAcheived = TourConfig.getTokensAchieved (tourResult.result, finish.forfeit);
			// Zero tokens skip both updateToken and addEarnedToken.
			if (tourResult.tokensAcheived != 0) {
				updateToken (tourResult.tokensAcheived);
				App.Instance().addEarnedToken(tourResult.tokensAcheived, false);
			}
			// At level 5 or above, the trophy is the runner-up one on a loss and the winner one on
			// a win. Losses at lower levels get no trophy.
			if (match.gameLevel >= 5) {
				//Displays trophy
				finish.trophy = !finish.won ? tour.trophies.runnerUp : tour.trophies.winner;
				storeManager.accountStore.updateTrophyCount ();
				storeManager.achievementService.achievementComplete ("com.garteno.sticktennistour.firstofMany");
				// This achievement needs a win in tournament 22, plus
				// hasWonPrevious4GrandSlamMatches returning true for the season.
				if (finish.won  &&  int.Parse(matchName) == 22 && storeManager.progressStore.hasWonPrevious4GrandSlamMatches (match.seasonId)) {
					storeManager.achievementService.achievementComplete ("com.garteno.sticktennistour.grandSlam");
				}
				
				GAManager.logTourProgress(match.id,  match.gameLevel,"end", (float)storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament"));
				
			} else {
				status.playAllNextMatches (match, storeManager);
			}
			if(finish.won) {
				FlurryManager.logEvent("Tournament_completed",new Hash {
					{"Tournament", tour.matchId},				
					{"Duration", playDuration.TotalHours},
					{"Tokens", storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament")}
				});
			}	
			
			// The points for every round, from getPointsForAllRounds, go with this result into the
			// cumulative total that is then submitted.
			TournamentResults results = storeManager.progressStore.updateCumalativeTournamentPoints(match.seasonId, int.Parse(matchName), TourPointsCalculator.getPointsForAllRounds(match.seasonId, int.Parse(matchName),storeManager), tour.players, tourResult);
			
			storeManager.tourService.submitResult(results);
			
			if(tour.matchId == "28") {
				FlurryManager.logEvent("Season_end",new Hash {
					{"Season", tour.seasonId},
					{"Tokens", storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament")}
				});
				GAManager.logSeasonProgress(match.seasonId, "end",(float)storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament"));
			}
		} else {
			// In the continuing branch, later matches are played before this result is recorded,
			// which is the reverse of the ending branch. The draw is then saved under the match
			// id.
			status.playAllNextMatches (match, storeManager);
			status.updatePlayerMatchResult (match, playerScores, opponentScores, storeManager);
			storeManager.tourStore.storeDrawStatus (matchName, status);
			// Trophy hand images are fetched ahead of time while the run continues after a win.
			if(finish.won){
				tour.trophies.winner.downloadHandsIfNotExists();
				tour.trophies.runnerUp.downloadHandsIfNotExists();
			}
		}
		
		if (!finish.won && !finish.forfeit && match.gameLevel == 5) {
			storeManager.achievementService.achievementComplete ("com.garteno.sticktennistour.cannotbeSerious");
		}	
		
		if (finish.forfeit) {
			FlurryManager.logEvent("Tournament_forfeited",new Hash {
				{"Tournament", tour.matchId},				
				{"Tokens", storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament")}
			});
			GAManager.logTourProgress(match.id,  match.gameLevel,"forfeit", (float)storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament"));
		} else if (!finish.won) {
			FlurryManager.logEvent("Tournament_failed",new Hash {
				{"Tournament", tour.matchId},				
				{"Tokens", storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament")}
			});
			GAManager.logTourProgress(match.id, match.gameLevel,"fail", (float)storeManager.purchaseStore.getPurchaseStore().retrieveSetting("TokensForTournament"));
		} else if (match.gameLevel < 5) {
			GAManager.logTourProgress(match.id,match.gameLevel,"end");
		}
		// Adds one tournament played for each non-forfeited match at level 5, win or lose.
		if (!finish.forfeit && match.gameLevel == 5)
		{
			storeManager.settingsStore.store("tournamentPlayedCount",storeManager.settingsStore.retrieve("tournamentPlayedCount")+1);
		}
		// These calls run after both branches, so the promotion-ad check sees a win or loss count
		// that includes this match.
		updateWinAndLoseCount(finish);
		checkAchievements(match, playerScore, opponentScore, playerMatchScore, opponentMatchScore);
		
		checkForPromotionAd();
		
	}

	virtual protected void checkAchievements(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore, Score playerMatchScore, Score opponentMatchScore)
	{
		checkGlobalAchievements (match, playerScore, opponentScore);
	}

}
