/*
 * Groups a scoreboard, participants and a MatchConfig into one serializable record; the
 * MatchConfig is held in the field named match.
 */
using System;

[Serializable]
public class ScoreboardNode {
	
	public Scoreboard scoreboard;
	public Participants participants;
	public MatchConfig match;
	
	public ScoreboardNode( Scoreboard scoreboard, Participants participants, MatchConfig match )
	{
		this.scoreboard = scoreboard;
		this.participants = participants;
		this.match = match;
	}
}
