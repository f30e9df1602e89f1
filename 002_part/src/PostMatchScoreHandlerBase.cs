/*
 * Does the post-match bookkeeping shared by score handlers: win and loss counters in the settings
 * store, achievements for lopsided set scores, set-by-set score text and lists, token credit and a
 * promotion-ad flag. The base storeScore only counts the result and checks achievements.
 * Subclasses override it and call these protected helpers in their own order. Most state lives in
 * the injected StoreManager, but the token and ad helpers reach it through App.Instance().
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[Serializable]
public class PostMatchScoreHandlerBase : PostMatchScoreHandler
{
	private Signal1 successHanlder;
	private Signal1 failure;
	private Signal1 stFailure;
	protected StoreManager storeManager; 
	
	public PostMatchScoreHandlerBase (StoreManager storeManager) : base ()
	{
		this.successHanlder = new Signal1(typeof(bool));
		this.failure = new Signal1(typeof(string));
		this.stFailure = new Signal1(typeof(JsonData));
		this.storeManager = storeManager;

	}
	
	virtual public void storeScore(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore, Score playerMatchScore, Score opponentMatchScore, TimeSpan playDurationInMinutes){
		countWinsAndLoses(playerMatchScore, opponentMatchScore);
		checkGlobalAchievements (match, playerScore, opponentScore);
	}
	
	/// <summary>
	/// Forfeits change neither counter. Otherwise finish.won picks matchWinCount or matchLoseCount,
	/// and that value is read and stored back plus one. These keys are separate from the matchesWon
	/// and matchesLost pair kept by countWinsAndLoses.
	/// </summary>
	virtual protected void updateWinAndLoseCount(FinishBase finish){
		if(!finish.forfeit){
			string propertyName = !finish.won ? "matchLoseCount" :"matchWinCount";
			double currentWinCount = storeManager.settingsStore.retrieve(propertyName);
			storeManager.settingsStore.store(propertyName, currentWinCount+1);
		}
	}
	/// <summary>
	/// Each set with a non-zero game count on either side is appended as player-opponent, separated
	/// by spaces. A 0-0 set is skipped wherever it falls: sets 6-3, 4-6, 0-0 give "6-3 4-6".
	/// </summary>
	virtual protected string formatScore (ScoreConfig player, ScoreConfig opponent)
	{
		string score = string.Empty;
		if(player.set1 > 0 || opponent.set1>0){
			score += (player.set1 + "-" + opponent.set1);
		}
		if(player.set2>0 || opponent.set2>0){
			score += (" " + player.set2 + "-"+ opponent.set2);
		}
		if(player.set3>0 || opponent.set3 >0){
			score +=(" " + player.set3  + "-" + opponent.set3);
		}
		if(player.set4>0 || opponent.set4>0){
			score += (" " + player.set4 + "-" + opponent.set4);
		}
		if(player.set5 >0 || opponent.set5 >0){
			score +=(" " + player.set5 + "-" + opponent.set5);	
		}
		return score;
	}
	/// <summary>
	/// Uses the same skip rule as formatScore and adds to both caller-supplied lists together, so
	/// they stay the same length with matching indexes.
	/// </summary>
	virtual protected void scoreToArray(ScoreConfig player, ScoreConfig opponent, List<int> playerScore, List<int> opponentScore){
		
		if(player.set1 > 0 || opponent.set1>0){	
			playerScore.Add(player.set1);
			opponentScore.Add(opponent.set1);
		}
		if(player.set2>0 || opponent.set2>0){	
			playerScore.Add(player.set2);
			opponentScore.Add(opponent.set2);
		}
		if(player.set3>0 || opponent.set3 >0){
			playerScore.Add(player.set3);
			opponentScore.Add(opponent.set3);
		}
		if(player.set4>0 || opponent.set4>0){
			playerScore.Add(player.set4);
			opponentScore.Add(opponent.set4);
		}
		if(player.set5 >0 || opponent.set5 >0){
			playerScore.Add(player.set5);
			opponentScore.Add(opponent.set5);
		}
	}
	
	/// <summary>
	/// Only sets won decide the result, so a tied set count falls into the else branch and counts
	/// as a loss.
	/// </summary>
	virtual protected void countWinsAndLoses(Score playerMatchScore, Score opponentMatchScore){
		if (playerMatchScore.sets > opponentMatchScore.sets) {
			int count = (int)(storeManager.settingsStore.retrieve ("matchesWon") + 1);
			storeManager.settingsStore.store("matchesWon",count);
		} else {
			int count = (int)(storeManager.settingsStore.retrieve ("matchesLost") + 1);
			storeManager.settingsStore.store("matchesLost",count);
		}
	}
	
	/// <summary>
	/// Set-scored matches earn a shutout achievement for a 6-0 or 6-1 single set, 6-0 in both of
	/// the first two sets of three, or 6-0 in the first three sets of five.
	/// </summary>
	virtual protected void checkGlobalAchievements(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore){
		if (match.gameType.scoreType == "sets") 
		{
			if (match.numberOfSets == 1) 
			{
				
				if (playerScore.set1 == 6)
				{		
					if(opponentScore.set1 == 0) 
					{
						storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.bagel");
					}
					else if(opponentScore.set1 == 1) 
					{
						storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.breadstick");
					}
				}
			}
			else if (match.numberOfSets == 3) 
			{
				if (playerScore.set1 == 6 && playerScore.set2 == 6 && opponentScore.set1 == 0 && opponentScore.set2 == 0) 
				{
					storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.dblBagel");
				}			
			} 
			else if (match.numberOfSets == 5) 
			{
				if ( playerScore.set1 == 6 && playerScore.set2 == 6 && playerScore.set3 == 6 && opponentScore.set1 == 0 && opponentScore.set2 == 0 && opponentScore.set3 == 0) 
				{
					storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.trpBagel");
				}
			}
		}
		// This check runs for every scoring type. A match with no first serves (0 of 0) also meets
		// the equality.
		if (playerScore.serve1In == playerScore.serve1Total) {
			storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.firstServe");
		}
	}

	/// <summary>
	/// The cast throws unless the purchase store is a PurchaseStoreEncryptedDb. Tokens are stored
	/// before TokenSyncRequired is set and the sync is started.
	/// </summary>
	virtual protected void updateToken(double tokensAwarded){
		PurchaseStoreEncryptedDb store = (PurchaseStoreEncryptedDb)App.Instance().storeManager.purchaseStore.getPurchaseStore();
		store.storeTokens(tokensAwarded);
		App.Instance().storeManager.settingsStore.store("TokenSyncRequired",1);
		App.Instance().storeManager.tokenService.SyncToken();
	}

	virtual protected void checkForPromotionAd(){
		double level3BossDefeated = storeManager.settingsStore.retrieve("level3BossDefeated");
		double finalBossDefeatedorChallengeLevel3Completed = storeManager.settingsStore.retrieve("finalBossDefeatedorChallengeLevel3Completed");
		double challengeLevel5orTournamentRound1Completed = storeManager.settingsStore.retrieve("challengeLevel5orTournamentRound1Completed");
		double secondTournamentStartedor10thChallengeCompleted = storeManager.settingsStore.retrieve("secondTournamentStartedor10thChallengeCompleted");
		
		// All four milestone settings must equal 1 before the win and loss counts are considered.
		if(level3BossDefeated==1 && finalBossDefeatedorChallengeLevel3Completed==1 && challengeLevel5orTournamentRound1Completed==1 && secondTournamentStartedor10thChallengeCompleted==1){
			//Check for win or lose
			double winCount = App.Instance().storeManager.settingsStore.retrieve ("matchWinCount");
			double loseCount = App.Instance().storeManager.settingsStore.retrieve ("matchLoseCount");
			// Both counts must be non-zero and one of them a multiple of four: 8 wins and 3 losses
			// set the flag, while 6 and 3 do not. Nothing here resets the flag to 0.
			if(winCount!=0 && loseCount!=0){
				//Check if divisible by four
				if(winCount%4==0 || loseCount%4==0){
					App.Instance().storeManager.settingsStore.store("showPromotionAd",1);
				}	
			}
		}			
	}
}
