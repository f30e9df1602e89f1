/*
 * Serializable records for a match description and a friend-challenge player that can be filled
 * from a DataRow. Each rowToEntity copies named columns into fields by direct cast and returns the
 * same object, and the DataRow constructors only call it.
 */
using System;
using System.Data;
using UnityEngine;

[System.Serializable]
public class MatchStoreItem {
	
	public string id;
	public string gameMode;
	public int level;
	public string venueId;
	public string playerId;
	public string opponentId;
	public int numberOfSets;
	
	public MatchStoreItem ()
	{
	}
	
	public MatchStoreItem (DataRow row)
	{
		rowToEntity (row);
	}
	
	/// <summary>
	/// A missing column throws, and so does a NULL or mismatched value, since DBNull cannot be cast
	/// to string or int; fields assigned before the failing one keep their new values.
	/// </summary>
	public virtual MatchStoreItem rowToEntity (DataRow row)
	{
		id = (string)row ["id"];
		gameMode = (string)row ["gameMode"];
		level = (int)row ["level"];
		venueId = (string)row ["venueId"];
		playerId = (string)row ["playerId"];
		opponentId = (string)row ["opponentId"];
		numberOfSets = (int)row ["numberOfSets"];
		return this;
	}
}

[System.Serializable]
public class FriendChallengePlayer {
	
	public string playerId;
	public string pack;
	public int difficulty;
	
	public FriendChallengePlayer ()
	{
	}
	
	public FriendChallengePlayer (DataRow row)
	{
		rowToEntity (row);
	}
	
	/// <summary>
	/// Same rules as MatchStoreItem.rowToEntity: all three columns must be present and non-NULL.
	/// </summary>
	public virtual FriendChallengePlayer rowToEntity (DataRow row)
	{
		playerId = (string)row ["playerId"];
		pack = (string)row ["pack"];
		difficulty = (int)row ["difficulty"];
		return this;
	}
}
