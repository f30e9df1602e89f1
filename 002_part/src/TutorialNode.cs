using System;

/// <summary>
/// Groups the tutorial state with the match state it drives.
/// </summary>
[Serializable]
public class TutorialNode {
	
	public TutorialState tutorial;
	public Match match;
	public PointState point;
	public Participants participants;
	public MatchEvents events;
	public Audio audio;
	public MatchConfig config;
	
	public TutorialNode( TutorialState tutorial, Match match, PointState point, Participants participants, MatchEvents events, Audio audio, MatchConfig config )
	{
		this.tutorial = tutorial;
		this.match = match;
		this.point = point;
		this.participants = participants;
		this.events = events;
		this.audio = audio;
		this.config = config;
	}
}
