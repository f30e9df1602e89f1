/*
 * Leaderboard row data built either from a PlayerRank, taking its name, points, rank and avatar,
 * or from an STFriend with an explicit rank and zero points. Constructors without a model leave
 * characterModel null. The id is always the player id text, because the id setter ignores values.
 */
using System;
using UnityEngine;
[Serializable]
public class PlayerRankTileData : TileData 
{
	public string name;
	public int pointInt;
	public int rankInt;
	public string playerId;
	public string onlineProfile;
	public bool hideLine;
	public STAvatar avatar;
	public CharacterModel characterModel;
	[NonSerialized]
	public static CharacterModel male;
	[NonSerialized]
	public static CharacterModel female;
	public PlayerRankTileData(PlayerRank playerRank)
	{
		name = playerRank.displayName;
		pointInt = playerRank.points;
		rankInt = playerRank.rank;
		// The numeric playerid is converted to text so it can serve as the row id.
		playerId = playerRank.playerid.ToString();
		onlineProfile = playerRank.onlineProfile;
		hideLine = false;
		id = playerId;
		avatar = playerRank.avatar;
		characterModel = null;
	}
	public PlayerRankTileData(PlayerRank playerRank, CharacterModel model)
	{
		name = playerRank.displayName;
		pointInt = playerRank.points;
		rankInt = playerRank.rank;
		playerId = playerRank.playerid.ToString();
		onlineProfile = playerRank.onlineProfile;
		hideLine = false;
		id = playerId;
		avatar = playerRank.avatar;
		characterModel = model;
	}
	public PlayerRankTileData(STFriend friend, int rank, CharacterModel model)
	{
		name = friend.player.displayName;
		// A friend entry carries no point total here, so rows built from STFriend always show 0
		// points.
		pointInt = 0;
		rankInt = rank;
		playerId = friend.player.playerId.ToString();
		onlineProfile = friend.player.onlineProfile;
		hideLine = false;
		id = playerId;
		avatar = friend.player.avatar;
		characterModel = model;
	}
	public PlayerRankTileData(STFriend friend, int rank)
	{
		name = friend.player.displayName;
		pointInt = 0;
		rankInt = rank;
		playerId = friend.player.playerId.ToString();
		onlineProfile = friend.player.onlineProfile;
		hideLine = false;
		id = playerId;
		avatar = friend.player.avatar;
		characterModel = null;
	}
	public override object id
	{
		get
		{
			return playerId;
		}
		set
		{
		}
	}
	/// <summary>
	/// Assigning id here has no effect; id keeps returning playerId.
	/// </summary>
	public virtual void TourTileData(string id)
	{
		this.id = id;
	}
}
