/*
 * Per-player tennis score: points, games and sets, with running totals and a static star rating
 * for a match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class Score : MonoBehaviour {
	/// <summary>
	/// Indexed by points outside tie-breaks, so a points value above 4 is out of range there.
	/// </summary>
	public static UnityScript.Lang.Array pointNames = new String[] {"0", "15", "30", "40", "Ad"};
	public int points;
	public int games;
	public int sets;
	public bool tieBreak;
	public bool gameTypePoints;
	public double fastestServe;
	public bool won;
	public int totalPoints;
	public int totalGames;

	/// <summary>
	/// totalPoints, totalGames and won are not cleared, so they carry across resets.
	/// </summary>
	public virtual void reset() {
		points = 0;
		games = 0;
		sets = 0;
		tieBreak = false;
		gameTypePoints = false;
		fastestServe = 0;
	}

	public virtual void incrementPoints() {
		points++;
		totalPoints++;
	}

	public virtual void incrementGames() {
		games++;
		totalGames++;
	}

	public virtual string pointsName {
		get {
			// In a tie-break or with gameTypePoints the raw number is shown; otherwise 3 points
			// shows "40" and 4 shows "Ad".
			var value = (tieBreak || gameTypePoints)? points.ToString() : pointNames[points];
			var name = (string) value;
			return name;
		}
	}

	public virtual String toString() {
		return pointsName + " : " + games + " : " + sets; 
	}

	/// <summary>
	/// Compares the two lists entry by entry. A player's entry counts as a loss only when the
	/// opponent has an entry at that index and it is larger. Ties, and indexes past the opponent's
	/// list, count as wins. The rating is 0 when losses outnumber wins, 3 when the opponent's total
	/// is 0, 2 when there are no losses, and 1 otherwise. For example, player [6,4,6] against
	/// [3,6,2] gives 2 wins, 1 loss and an opponent total of 11, so 1. Null or empty lists leave
	/// every count at 0 and give 3.
	/// </summary>
	public static int getStars(List<int> playerMatchScore, List<int> opponentMatchScore) {
		int matchLossCount = 0;
		int matchWinCount = 0;
		int opponentGamesWonCount = 0;
		int playerGamesWonCount = 0;
		if ((playerMatchScore != null) && (opponentMatchScore != null))
		{
		    for (var i = 0; i < playerMatchScore.Count; i += 1)
		    {
		        if ((i < opponentMatchScore.Count) && (playerMatchScore[(int) i] < opponentMatchScore[(int) i]))  matchLossCount++;
		        else  matchWinCount++;
		        playerGamesWonCount += playerMatchScore[(int) i];
		        if (i < opponentMatchScore.Count) opponentGamesWonCount += opponentMatchScore[(int) i];
		    }
		}
		int result;
		if (matchWinCount < matchLossCount) result = 0;
		else if (opponentGamesWonCount == 0) result = 3;
		else if (matchLossCount == 0) result = 2;
		else result = 1;
		return result;
	}
}
