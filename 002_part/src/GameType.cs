/*
 * Describes how a match is scored, by sets, points or games, and how long it is, and copies that
 * into a MatchConfig. It can come from a DataRow, which falls back to sets if the row is bad, or
 * from JSON, where an empty gameType leaves the defaults as they are.
 */
using System;
using System.Data;
using UnityEngine;
using SimpleJSON;

[Serializable]
public class GameType {

	// -- Static --
	public const string sets	= "sets";
	public const string points	= "points";
    public const string games   = "games";

	public string		scoreType;
	public int			gameLength;

    public GameType()
	{
		scoreType		= sets;
	}

	public GameType( object gameLength )
	{
		scoreType		= sets;			// Fixed
		this.gameLength = (int)gameLength;
	}

	public GameType( DataRow row ) 
 	{
        try
        {
            scoreType = (string)row["gameType"];
            gameLength = (int)row["gameLength"];
        }
        catch (Exception error)
        {
            // Any failure lands here, including a missing gameLength after gameType was read;
            // scoreType is reset to sets and gameLength stays 0.
            scoreType = sets;
            Debug.LogError(error);
        }
    }

	// JSON
	public static GameType parseJSON(JSONClass json) {
		return parseJSON(json, null);
	}
	
	public static GameType parseJSON(JSONClass json, GameType gameType) {
		if (gameType == null)
			gameType = new GameType();
		
		string gameTypeStr = (string)json["gameType"];
		if (!string.IsNullOrEmpty(gameTypeStr)) {
			gameType.scoreType   	= gameTypeStr;
			// gameLength is parsed only when gameType is present, and int.Parse throws if it is
			// not numeric.
			gameType.gameLength		= int.Parse((string)json["gameLength"]);
		}

		return gameType;
	}
	
	public void assign( MatchConfig matchConfig ) {
	    if ( matchConfig.gameType == null )
			matchConfig.gameType	= new GameType();
			
		matchConfig.gameType.scoreType 	= scoreType;			
		matchConfig.gameType.gameLength = gameLength;
		
		// Only set scoring maps the length onto numberOfSets; for example, sets with length 3
		// gives 3 sets, while points or games matches are played as one set.
		if (scoreType == sets) {
			matchConfig.numberOfSets = gameLength;
		} else {
			matchConfig.numberOfSets = 1;
		}
	}	
}
