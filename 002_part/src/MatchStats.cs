/*
 * Groups a match's id, configuration, both score configurations and time.
 */
using System;

[Serializable]
public class MatchStats {
	public int				id;
	public MatchConfig	    match;
	public ScoreConfig	    playerScore;
	public ScoreConfig	    opponentScore;
	public DateTime		    time;

}
