/*
 * Serializable record of scorecard, participants, display and match config, left null by the
 * constructor.
 */
using System;

[Serializable]
public class ScorecardNode {
	
	public Scorecard scorecard;
	public Participants participants;
	public STDisplay display;
	public MatchConfig matchConfig;
	
	public ScorecardNode()
	{
		
	}
}
