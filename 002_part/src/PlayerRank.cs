/*
 * Holds a leaderboard entry, with name, player id, rank, points, online profile and an optional
 * avatar, read from JSON or from a DataRow.
 */
using System;
using System.Data;
using SimpleJSON;

[Serializable]
public class PlayerRank {
	public string			displayName;
	public int				playerid;
	public int				rank;
	public int				points;
	public string			onlineProfile;
	private STAvatar		_avatar;

	public PlayerRank() {
	}

	public PlayerRank(DataRow row) {
		rowToEntity( row );
	}

	public STAvatar avatar {
		set {
			_avatar					= value;
		}
		
		get {
			return _avatar;
		}
	}
	

	// JSON
	public static PlayerRank parseJSON(JSONClass json) {
		return parseJSON(json, null);
	}
	
	public static PlayerRank parseJSON(JSONClass json, PlayerRank playerRank) {
		if (playerRank == null)
			playerRank = new PlayerRank();
		
		playerRank.displayName			= (string)json["displayName"];
		// JSON sends these numbers as text and uses the key playerId where rows use playerid;
		// int.Parse throws on bad values, so all three fields are required.
		playerRank.playerid				= int.Parse((string)json["playerId"]);
		playerRank.rank					= int.Parse((string)json["rank"]);
		playerRank.points				= int.Parse((string)json["points"]);
        // A failure reading onlineProfile is swallowed, so the field keeps its prior value.
        try {
            playerRank.onlineProfile	= (string)json["onlineProfile"];
        } catch (Exception) {}

        // A missing or unparsable avatar leaves avatar null instead of failing the whole entry.
        try {
            if (json["avatar"] != null) {
                playerRank.avatar = STAvatar.parseJSON((JSONClass)json["avatar"]);
            } else {
                playerRank.avatar = null;
            }
        } catch (Exception) {
            playerRank.avatar = null;
        }

		return playerRank;	
	}

	public PlayerRank rowToEntity( DataRow row ) {
		displayName	        = (string)row["displayName"];
		playerid			= (int)row["playerid"];
		rank				= (int)row["rank"];
		points				= (int)row["points"];
		onlineProfile		= (string)row["onlineProfile"];
        // Avatar data is read from the same row, and any failure in the STAvatar row constructor
        // gives a null avatar.
        try {
            avatar = new STAvatar(row);
        } catch (Exception) {
            avatar = null;
        }
		return this;
	}
}
