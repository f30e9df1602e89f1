/*
 * Wraps a MatchConfig with the daily match's schedule, leaderboard position, region, trophy and
 * per-side score totals, and reports whether the wrapped match has enough data to be played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DailyMatchConfig {
	public MatchConfig  match;
	
	public string		theme;
	public DateTime		startTime;
	public DateTime		endTime;
    public bool         played;
	public int 			statsId;
	public int			position;
	public int			total;
	public string		region;

    public int          trophy;

    public List<int>	playerScore;
    public int          playerSets;
    public int          playerGames;
    public int          playerPoints;

    public List<int>	opponentScore;
    public int          opponentSets;
    public int          opponentGames;
    public int          opponentPoints;

    public bool         provisional;
    public bool         forfeited;

	public DailyMatchConfig() {
	}

	/// <summary>
	/// False when the venue, either player, the title or the description is missing, or the set
	/// count is zero; a null match throws NullReferenceException instead of returning false.
	/// </summary>
	public bool isPlayable
	{
		get	
		{
			if(
				match.venue			== null ||
				match.player		== null ||
				match.opponent		== null ||
				string.IsNullOrEmpty(match.title) ||
				string.IsNullOrEmpty(match.description) ||
				match.numberOfSets	== 0
			) return false;
			return true;
		}
	}
}
