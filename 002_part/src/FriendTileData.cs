/*
 * Tile data for one friend row, copied from an STFriend and a numeric rank: display name, online
 * profile, avatar, follow flag and the player id as text, plus an optional CharacterModel. Neither
 * constructor sets pointInt, so it stays null.
 */
using System;
using UnityEngine;
[Serializable]
public class FriendTileData : TileData 
{
	public string name;
	public string pointInt;
	public string rankInt;
	public string playerId;
	public bool following;
	public string onlineProfile;
	public bool hideLine;
	public STFriend stFriend;
	public STAvatar avatar;
	public CharacterModel characterModel;
	[NonSerialized]
	public static CharacterModel female;
	[NonSerialized]
	public static CharacterModel male;
	public FriendTileData(STFriend playerRank, int rankInt, CharacterModel model)
	{
		name = playerRank.player.displayName;
		onlineProfile = playerRank.player.onlineProfile;
		playerId = playerRank.player.playerId.ToString();
		id = playerId;
		following = playerRank.following;
		// The rank is kept as text, so a rank of 3 is stored as "3".
		this.rankInt = rankInt.ToString();
		hideLine = false;
		stFriend = playerRank;
		avatar = playerRank.player.avatar;
		characterModel = model;
	}
	public FriendTileData(STFriend playerRank, int rankInt)
	{
		name = playerRank.player.displayName;
		onlineProfile = playerRank.player.onlineProfile;
		playerId = playerRank.player.playerId.ToString();
		id = playerId;
		following = playerRank.following;
		this.rankInt = rankInt.ToString();
		hideLine = false;
		stFriend = playerRank;
		avatar = playerRank.player.avatar;
		characterModel = null;
	}
	/// <summary>
	/// The id always equals playerId; the setter discards its value, so assigning id does nothing.
	/// </summary>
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
	public virtual void TourTileData(string id)
	{
		this.id = id;
	}
}
