/*
 * Holds the state of the current match, filled one field at a time by name through Set.
 */
using Boo.Lang;
using System;

[Serializable]
public class CurrentMatchData
{
	public string matchId;
	public string matchGameMode;
	public int matchGameLevel;
	public string matchEngineState;
	public string matchPlayerId;
	public string matchOpponentId;
	public int matchStartTime;
	public int seasonId;
	
	/// <summary>
	/// Numeric fields go through int.Parse, so non-numeric text throws a FormatException. An id
	/// that matches no case is ignored and leaves every field unchanged.
	/// </summary>
	public virtual void Set(string id, string value)
	{
		switch(id)
		{
			case "matchGameLevel":
				matchGameLevel = int.Parse(value);
				break;
			case "matchId":
				matchId = value;
				break;
			case "matchGameMode":
				matchGameMode = value;
				break;
			case "matchEngineState":
				matchEngineState = value;
				break;
			case "matchPlayerId":
				matchPlayerId = value;
				break;
			case "matchOpponentId":
				matchOpponentId = value;
				break;
			case "matchStartTime":
				matchStartTime = int.Parse(value);
				break;
			case "seasonId":
				seasonId = int.Parse(value);
				break;
		}
		return;
	}
}
