/*
 * Bundles one mode's finish record with the participants, audio and match config needed for that
 * mode. There is one node type per mode, and the empty base lets callers hold any of them under
 * one type. Each constructor only stores its four arguments as given.
 */
using System;

[System.Serializable]
public class FinishBaseNode
{
}

[System.Serializable]
public class FinishLiveNode : FinishBaseNode
{
	public FinishLive finish;
	
	public Participants participants;
	
	public Audio audio;
	
	public MatchConfig config;
	
	/// <summary>
	/// Arguments are not checked, so any of the four fields may end up null and later readers must
	/// allow for it.
	/// </summary>
	public FinishLiveNode(FinishLive finish, Participants participants, Audio audio, MatchConfig config)
	{
		this.finish = finish;
		this.participants = participants;
		this.audio = audio;
		this.config = config;
	}
}
[System.Serializable]
public class FinishTourNode : FinishBaseNode
{
	public FinishTour finish;
	
	public Participants participants;
	
	public Audio audio;
	
	public MatchConfig config;
	
	public FinishTourNode(FinishTour finish, Participants participants, Audio audio, MatchConfig config)
	{
		this.finish = finish;
		this.participants = participants;
		this.audio = audio;
		this.config = config;
	}
}
[System.Serializable]
public class FinishTrainingNode : FinishBaseNode
{
	public FinishTraining finish;
	
	public Participants participants;
	
	public Audio audio;
	
	public MatchConfig config;
	
	public FinishTrainingNode(FinishTraining finish, Participants participants, Audio audio, MatchConfig config)
	{
		this.finish = finish;
		this.participants = participants;
		this.audio = audio;
		this.config = config;
	}
}
