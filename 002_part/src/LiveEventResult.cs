/*
 * Holds a player's outcome in a live event, with standing, state, trophy image URL, message and
 * both sides' scores, loaded from a DataRow or from JSON. State strings are compared
 * case-insensitively to give the in-progress, final, forfeited and resubmitted flags, and the win
 * checks hand off to LiveEventScore.
 */
using System;
using System.Data;
using SimpleJSON;
using UnityEngine;

[Serializable]
public class LiveEventResult {
	public string		matchId;
	public int			position;
	public int			totalPlayers;
	public int			total;
	public string		state;
	public TrophyURL	trophy;
	public string		message;

	public LiveEventScore	playerScore;
	public LiveEventScore	opponentScore;

    public bool         seen;

    private bool		_syncRequired;

	public bool hasWon
	{
		// False when the player has no score, as after a forfeit; a null opponent score with a
		// non-null player score throws inside greaterThan.
		get { return playerScore != null && playerScore.greaterThan(opponentScore); }
	}

	public bool hasWonStraightSets
	{
		get { return playerScore.wonStrightSets(opponentScore); }
	}

	public bool isInProgress
	{
		// state must be non-null before any of these flags is read, or ToLower throws.
		get { return state.ToLower() == "inprogress"; }
	}
    
    public bool isFinal
    {
  		get { return state.ToLower() == "final"; }
  	}
    	
  	public bool isForfeited
	{
		get { return state.ToLower() == "forfeited"; }
        // Assigning false does nothing; it does not restore the previous state.
        set { if (value) state = "forfeited"; }
  	}

	public bool isResubmitted
	{
		get { return state.ToLower() == "resubmitted"; }
	}

    public bool syncRequired
    {
        get { return _syncRequired; }
        set { _syncRequired = value; }
    }

	public LiveEventResult()
	{
		// Both constructors create the TrophyURL first so parsing can assign trophy.handURL
		// directly.
		trophy = new TrophyURL(string.Empty);
	}

	public LiveEventResult(DataRow row)
	{
		trophy = new TrophyURL(string.Empty);
		
		matchId				= (string)row["matchId"];
		position			= (int)row["position"];
		totalPlayers		= (int)row["totalPlayers"];
		total			    = (int)row["total"];
        state				= (string)row["state"];
        trophy.handURL		= (string)row["trophy"];
        message				= (string)row["message"];

        // Forfeited rows skip the score columns and leave both scores null, so hasWon then returns
        // false.
        if (!isForfeited)
		{
			playerScore			= new LiveEventScore( row["playerScore"] as string, (int)row["playerSets"], (int)row["playerGames"], (int)row["playerPoints"] );
			opponentScore		= new LiveEventScore( row["opponentScore"] as string, (int)row["opponentSets"], (int)row["opponentGames"], (int)row["opponentPoints"] );
        }

        syncRequired		= (bool)row["syncRequired"];
        seen                = (bool)row["seen"];
    }

	// JSON
	public static LiveEventResult parseJSON(JSONClass json) {
		return parseJSON(json, null);
	}
	
	public static LiveEventResult parseJSON(JSONClass json, LiveEventResult liveEventResult) {
		if (liveEventResult == null)
			liveEventResult = new LiveEventResult();

		liveEventResult.matchId			= (string)json["matchId"];
		liveEventResult.state			= (string)json["state"];
		// Two separate try blocks stop a failure in one group from discarding the other; fields
		// set before the throw keep their new values, and later ones in that group keep their
		// prior values.
		try
		{
			liveEventResult.totalPlayers	= int.Parse((string)json["totalPlayers"]);
			liveEventResult.playerScore		= LiveEventScore.parseJSON( (JSONClass)json["player"] );
			liveEventResult.opponentScore	= LiveEventScore.parseJSON( (JSONClass)json["opponent"] );
		}
		catch (Exception error)
		{
			Debug.Log(error);
		}
		try
		{
			liveEventResult.position		= int.Parse((string)json["position"]);
			// trophy and message can be null
			liveEventResult.trophy.handURL			= (string)json["trophy"];
			liveEventResult.message			= (string)json["message"];
		}
		catch (Exception error)
		{
			Debug.Log(error);
		}
		return liveEventResult;
	}

}
