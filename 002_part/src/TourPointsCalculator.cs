/*
 * Turns how far a player got in a tournament into ranking points, read from that tournament's
 * stored per-round point table.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TourPointsCalculator {
	private const float maxBonus = 40f;
	/// <summary>
	/// The round's numeric value picks a points entry from 0 to 6. A forfeit lowers it by one, so a
	/// forfeit at value 3 earns round3 points, and a forfeit at value 0 gives -1 and zero points.
	/// Winning R6 jumps to 6, earning winner points, and reports Finish as the result.
	/// </summary>
	public static TournamentResult calculate(int seasonId, int tournamentId, TourProgress.Round gameLevel, bool forfeit, bool won, StoreManager storeManager){
		
		TournamentResult result = new TournamentResult();
		result.seasonId = seasonId;
		result.tournamentId = tournamentId;
		result.result = gameLevel;
		
		TourPoints tourPoints = storeManager.tourStore.retrieveTourPoints(seasonId, tournamentId.ToString() );
		
		int levelReached = (int)gameLevel;
		if(forfeit) {
			levelReached = (int)gameLevel - 1;
		} else if(won && gameLevel == TourProgress.Round.R6) {
			levelReached = 6;
			result.result = TourProgress.Round.Finish;
		}
		
		int pointsAchived = 0;
		switch(levelReached)
		{
			case 0: 
				pointsAchived = tourPoints.round;
				break;
			case 1: 
				pointsAchived = tourPoints.round2;
				break;
			case 2: 
				pointsAchived = tourPoints.round3;
				break;
			case 3: 
				pointsAchived = tourPoints.quarterFinal;
				break;
			case 4: 
				pointsAchived = tourPoints.semiFinal;
				break;
			case 5: 
				pointsAchived = tourPoints.runnerUp;
				break;
			case 6: 
				pointsAchived = tourPoints.winner;
				break;
			default: 
				pointsAchived = 0;
				break;
		}
		result.points = pointsAchived;
		
		return result;
	}
	
	/// <summary>
	/// Builds a table of points for reaching each round with no forfeit or win, plus Finish as the
	/// points for winning R6. Each entry reloads the point table through calculate.
	/// </summary>
	public static Dictionary<TourProgress.Round, int> getPointsForAllRounds(int seasonId, int matchId, StoreManager storeManager){
		Dictionary<TourProgress.Round, int> pointsForAll = new Dictionary<TourProgress.Round, int>();
		pointsForAll.Add(TourProgress.Round.R1, calculate(seasonId, matchId, TourProgress.Round.R1, false, false, storeManager).points);
		pointsForAll.Add(TourProgress.Round.R2, calculate(seasonId, matchId, TourProgress.Round.R2, false, false, storeManager).points);
		pointsForAll.Add(TourProgress.Round.R3, calculate(seasonId, matchId, TourProgress.Round.R3, false, false, storeManager).points);
		pointsForAll.Add(TourProgress.Round.R4, calculate(seasonId, matchId, TourProgress.Round.R4, false, false, storeManager).points);
		pointsForAll.Add(TourProgress.Round.R5, calculate(seasonId, matchId, TourProgress.Round.R5, false, false, storeManager).points);
		pointsForAll.Add(TourProgress.Round.R6, calculate(seasonId, matchId, TourProgress.Round.R6, false, false, storeManager).points);
		pointsForAll.Add(TourProgress.Round.Finish, calculate(seasonId, matchId, TourProgress.Round.R6, false, true, storeManager).points);
		return pointsForAll;
	}
}
