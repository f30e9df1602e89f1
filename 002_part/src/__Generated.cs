/*
 * Maps server JSON (SimpleJSON's JSONClass and, for some types, LitJson's JsonData) and database
 * rows (DataRow) onto serializable game objects: rankings, tour events and points, trophies,
 * seeds, match scores, players, friends and avatars. Most types pair a static parseJSON(json) with
 * parseJSON(json, target), which fills the given instance or a new one and returns it, and a
 * DataRow constructor that forwards to rowToEntity. Many fields are read inside their own try
 * block, so one missing or malformed value leaves a default instead of aborting the whole object.
 * Nested objects come from the nested type's parseJSON, as when a friend's player and that
 * player's avatar are read. Assigning an avatar's clothes, shoes or racquet name looks the item up
 * in the app's config store and copies its colours, so that store is consulted whenever avatars
 * are parsed, copied or read from rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LitJson;
using SimpleJSON;
using UnityEngine;
using Array = UnityScript.Lang.Array;

// ReSharper disable InconsistentNaming
// ReSharper disable NonLocalizedString
// ReSharper disable IdentifierTypo
// ReSharper disable PossibleNullReferenceException
// ReSharper disable PartialMethodWithSinglePart

[Serializable]
public partial class RankData
{
	public int week;
	public string regionName;
	/// <summary>
	/// Holds PlayerRank entries in server order and is rebuilt on every parse.
	/// </summary>
	public Array players;

	public static RankData parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	public static RankData parseJSON(JSONClass json, RankData rankData)
	{
		if (rankData == null)
		{
			rankData = new RankData();
		}

		// A missing or non-numeric week falls back to 0 instead of aborting the parse.
		try { rankData.week = Convert.ToInt32(int.Parse(json["week"])); }
		catch { rankData.week = 0; }
		try { rankData.regionName = json["regionName"]; }
		catch { rankData.regionName = string.Empty; }

		// A fresh list replaces any players from an earlier parse into the same instance, so
		// parsing again doesn't duplicate entries.
		rankData.players = new Array();
		// Each child of players is cast to JSONClass outside any try, so a child of another node
		// type throws out of this method.
		foreach (JSONClass val in json["players"])
		{
		    PlayerRank playerRank = PlayerRank.parseJSON(val);
		    rankData.players.Add(playerRank);
		}

		return rankData;
	}
}

[Serializable]
public partial class RatingConfig
{
	public string version;
	public bool show;

	public RatingConfig()
	{
	}

	public RatingConfig(DataRow row)
	{
		rowToEntity(row);
	}

	public RatingConfig(JSONClass json)
	{
		parseJSON(json, this);
	}

	/// <summary>
	/// Returns this so a caller can chain after refreshing from a row.
	/// </summary>
	public virtual RatingConfig rowToEntity(DataRow row)
	{
		this.version = Convert.ToString(row["version"]);

		this.show = Convert.ToBoolean(row["show"]);

		return this;
	}

	public static RatingConfig parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	public static RatingConfig parseJSON(JSONClass json, RatingConfig rating)
	{
		if (rating == null)
		{
			rating = new RatingConfig();
		}

		return rating;
	}
}

[Serializable]
public partial class STAvatar : CommonPlayerConfig
{
	/// <summary>
	/// True for avatars made with the default constructor; the copy constructor and copyTo carry it
	/// over, and rows set it when their column exists.
	/// </summary>
	public bool syncRequired;

	public STAvatar()
	{
		syncRequired = true;
	}

	/// <summary>
	/// Copies field by field. Shoes, racquet and clothes go through their setters, so each one
	/// repeats its config-store lookup and resets the colours derived from it.
	/// </summary>
	public STAvatar(STAvatar avatar)
	{
		female = avatar.female;
		leftHanded = avatar.leftHanded;
		twoHandedBackhand = avatar.twoHandedBackhand;
		hairStyle = avatar.hairStyle;
		headGear = avatar.headGear;
		skinColour = avatar.skinColour;
		hairColour = avatar.hairColour;
		hatColour = avatar.hatColour;
		racquet = avatar.racquet;
		clothes = avatar.clothes;
		shoes = avatar.shoes;
		syncRequired = avatar.syncRequired;
	}

	public STAvatar(DataRow row)
	{
		rowToEntity(row);
	}

	/// <summary>
	/// Holds the name exactly as assigned; the substitution in the setter only affects the lookup.
	/// </summary>
	private string _shoes;

	public virtual string shoes
	{
		get { return _shoes; }
		set
		{
			_shoes = value;
			if (value == null) return;
			// The stick-figure name maps to the basic shoe for the lookup only: assigning
			// stickStandard stores stickStandard but reads its colours from stickBasic.
			if (value == "stickStandard") value = "stickBasic";
		    // color2 becomes the low colour and color1 the high one. The lookup runs on every
		    // assignment, even when the name is unchanged.
		    Shoe shoe = App.Instance().storeManager.configStore.retrieveShoe(value);
            shoeLowColour = shoe.color2;
			shoeHighColour = shoe.color1;
		}
	}

	private string _racquet;

	public virtual string racquet
	{
		get { return _racquet; }
		set
		{
			_racquet = value;
			// Null clears the name and returns before the lookup, so the previous racquet colours
			// stay in place.
			if (value == null) return;
			if (value == "stickStandard") value = "standard";
		    Racquet racquet = App.Instance().storeManager.configStore.retrieveRacquet(value);
		    racquetLowColour = racquet.lowlightColour;
			racquetHighColour = racquet.highlightColour;
		}
	}

	private string _clothes;

	public virtual string clothes
	{
		get { return _clothes; }
		set
		{
			_clothes = value;
			// Unlike shoes and racquet, a failed clothes lookup is logged with the name and the
			// exception instead of thrown, and the kit colours keep their old values.
			if (value == null) return;
			try
			{
				if (value == "stickStandard") value = "M_F_standard";
			    Clothes clothes = App.Instance().storeManager.configStore.retrieveClothes(value);
			    kitColour = clothes.kitColour;
				kitSecondaryColour = clothes.kitSecondaryColour;
			}
			catch (Exception exception)
			{
				Debug.LogError(value);
				Debug.LogError(exception);
			}
		}
	}

	/// <summary>
	/// Starts from the default constructor. The copy ends up with the source's syncRequired only
	/// because copyTo sets it last.
	/// </summary>
	public override CommonPlayerConfig clone()
	{
		STAvatar avatar = new STAvatar();
		copyTo(avatar);
		return avatar;
	}

	public virtual void copyTo(STAvatar avatar)
	{
		// Base fields are copied first. The three item names follow through their setters, which
		// recompute the item colours from the config store.
		base.copyTo((CommonPlayerConfig)avatar);
		avatar.shoes = shoes;
		avatar.racquet = racquet;
		avatar.clothes = clothes;
		avatar.syncRequired = syncRequired;
	}

	public static STAvatar parseJSON(JsonData json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// A failure is logged and ends the read at that field. Fields assigned before it keep their
	/// new values, and later fields keep what the target already had, so the order here matters.
	/// </summary>
	public static STAvatar parseJSON(JsonData json, STAvatar avatar)
	{
		if (avatar == null)
		{
			avatar = new STAvatar();
		}

		try
		{
			// Flags come from exact string matches: sex female, handed left and backhandHands 2.
			// Any other value gives false.
			avatar.female = json["sex"].ToString() == "female";
			avatar.leftHanded = json["handed"].ToString() == "left";
			avatar.twoHandedBackhand = json["backhandHands"].ToString() == "2";
			avatar.hairStyle = json["hairStyle"].ToString();
			avatar.headGear = json["headGear"].ToString();
			avatar.skinColour = STCommon.HexToRGB(json["skinColour"].ToString());
			avatar.hairColour = STCommon.HexToRGB(json["hairColour"].ToString());
			avatar.hatColour = STCommon.HexToRGB(json["hatColour"].ToString());
			avatar.clothes = json["clothing"].ToString();
			avatar.shoes = json["shoes"].ToString();
			avatar.racquet = json["racquet"].ToString();
		}
		catch (Exception exception)
		{
			Debug.LogError(exception);
		}

		return avatar;
	}

	public static STAvatar parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// Same mapping as the LitJson overload, but errors are swallowed without logging. After
	/// reading, empty or stick-figure item names are replaced with the standard items.
	/// </summary>
	public static STAvatar parseJSON(JSONClass json, STAvatar avatar)
	{
		if (avatar == null)
		{
			avatar = new STAvatar();
		}

		try
		{
			string gender = json["sex"];
			avatar.female = gender == "female";
			avatar.leftHanded = json["handed"].Value == "left";
			avatar.twoHandedBackhand = json["backhandHands"].Value == "2";
			avatar.hairStyle = json["hairStyle"];
			avatar.headGear = json["headGear"];
			avatar.skinColour = STCommon.HexToRGB(json["skinColour"]);
			avatar.hairColour = STCommon.HexToRGB(json["hairColour"]);
			avatar.hatColour = STCommon.HexToRGB(json["hatColour"]);
			avatar.clothes = json["clothing"];
			avatar.shoes = json["shoes"];
			avatar.racquet = json["racquet"];

			// These replacements change the stored name, whereas the setters only change the
			// lookup. For example, an empty clothing value ends up stored as M_F_standard.
			if (avatar.clothes == "stickStandard" || string.IsNullOrEmpty(avatar.clothes)) avatar.clothes = "M_F_standard";
			if (avatar.shoes == "stickStandard" || string.IsNullOrEmpty(avatar.shoes)) avatar.shoes = "stickBasic";
			if (avatar.racquet == "stickStandard" || string.IsNullOrEmpty(avatar.racquet)) avatar.racquet = "standard";
		}
		catch (Exception)
		{ }
		return avatar;
	}

	/// <summary>
	/// The appearance columns have no try, so a missing one throws to the caller. The sync and item
	/// columns are optional: each has its own try, so a missing column keeps the current value. The
	/// row column is clothes, where JSON uses clothing.
	/// </summary>
	public virtual STAvatar rowToEntity(DataRow row)
	{
		female = row["sex"].ToString() == "female";
		leftHanded = row["handed"].ToString() == "left";
		twoHandedBackhand = row["backhandHands"].ToString() == "2";
		hairStyle = row["hairStyle"].ToString();
		headGear = row["headGear"].ToString();
		skinColour = STCommon.HexToRGB(row["skinColour"].ToString());
		hairColour = STCommon.HexToRGB(row["hairColour"].ToString());
		hatColour = STCommon.HexToRGB(row["hatColour"].ToString());

		try
		{
			syncRequired = Convert.ToBoolean(row["syncRequired"]);
		}
		catch (Exception) { }
		try
		{
			shoes = row["shoes"].ToString();
		}
		catch (Exception) { }
		try
		{
			racquet = row["racquet"].ToString();
		}
		catch (Exception) { }
		try
		{
			clothes = row["clothes"].ToString();
		}
		catch (Exception) { }

		return this;
	}
}

[Serializable]
public partial class STFriend
{
	public STPlayer player;
	public string friendshipStatus;
	public bool following = false;

	public STFriend()
	{
		// Status is none until a parse or row sets one.
		friendshipStatus = "none";
	}

	public STFriend(DataRow row)
	{
		friendshipStatus = "none";
		rowToEntity(row);
	}

	public static STFriend parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// The player is read from the same JSON object as the friendship fields. Any existing player
	/// instance is reused, so it is updated in place.
	/// </summary>
	public static STFriend parseJSON(JSONClass json, STFriend friend)
	{
		if (friend == null)
		{
			friend = new STFriend();
		}
		friend.player = STPlayer.parseJSON(json, friend.player);

		try
		{
			friend.friendshipStatus = json["friendshipStatus"];
		}
		catch (Exception) { }

		// Only a value equal to true, ignoring case, sets following: True gives true, while 1
		// gives false.
		string following = json["following"];
		friend.following = following.ToLower() == "true";

		return friend;
	}

	public virtual STFriend rowToEntity(DataRow row)
	{
		following = Convert.ToBoolean(row["following"]);
		// The player is built from the same row, so the row carries both the friendship and the
		// player columns.
		player = new STPlayer(row);
		return null;
	}
}

[Serializable]
public partial class STPlayer
{
	public string playerId;
	public string displayName;
	public string trophy;
	public string onlineProfile;
	public int tokens;
	public int wildCards;
	private STAvatar _avatar;
	public bool isAnonymous;
	public bool isGarteNoAccount;
	public bool displayNameSyncRequired;
	public bool syncRequired;
	public string str;

	public STPlayer()
	{
		// The avatar starts null. It is only set when the JSON has an avatar object or a row
		// yields one.
		avatar = null;
		isAnonymous = false;
		syncRequired = false;
		displayNameSyncRequired = false;
		isGarteNoAccount = false;
	}

	public STPlayer(DataRow row)
	{
		rowToEntity(row);
	}

	public virtual STAvatar avatar
	{
		get { return _avatar; }
		set { _avatar = value; }
	}

	public static STPlayer parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// Each field sits in its own try, so one bad value doesn't stop the rest. A field that fails
	/// keeps the target's earlier value, except tokens and wild cards, which drop to 0.
	/// </summary>
	public static STPlayer parseJSON(JSONClass json, STPlayer player)
	{
		if (player == null)
		{
			player = new STPlayer();
		}
		try
		{
			player.onlineProfile = json["onlineProfile"];
		}
		catch (Exception) { }
		try
		{
			player.playerId = json["playerId"];
			player.displayName = json["displayName"];
		}
		catch (Exception) { }
		try
		{
			player.tokens = int.Parse(json["tokens"]);
		}
		catch (Exception) { player.tokens = 0; }
		try
		{
			// The JSON key is the lowercase wildcards.
			player.wildCards = int.Parse(json["wildcards"]);
		}
		catch (Exception) { player.wildCards = 0; }
		try
		{
			player.trophy = json["trophy"];
		}
		catch (Exception) { }
		try
		{
			// The avatar is replaced with a new instance rather than updated in place.
			if (json["avatar"] != null)
				player.avatar = STAvatar.parseJSON((JSONClass)json["avatar"]);
		}
		catch (Exception) { }

		return player;
	}

	/// <summary>
	/// playerId, displayName, trophy and onlineProfile are required columns and throw when absent.
	/// The four flags are optional and fall back to false when their column is absent or can't be
	/// converted.
	/// </summary>
	public virtual STPlayer rowToEntity(DataRow row)
	{
		playerId = Convert.ToString(row["playerId"]);

		displayName = Convert.ToString(row["displayName"]);

		trophy = Convert.ToString(row["trophy"]);

		onlineProfile = Convert.ToString(row["onlineProfile"]);

		try
		{
			isGarteNoAccount = Convert.ToBoolean(row["isGarteNoAccount"]);
		}
		catch (Exception)
		{
			isGarteNoAccount = false;
		}

		try
		{
			isAnonymous = Convert.ToBoolean(row["isAnonymous"]);
		}
		catch (Exception)
		{
			isAnonymous = false;
		}

		trophy = Convert.ToString(row["trophy"]);

		try
		{
			syncRequired = Convert.ToBoolean(row["syncRequired"]);
		}
		catch (Exception)
		{
			syncRequired = false;
		}
		try
		{
			displayNameSyncRequired = Convert.ToBoolean(row["displayNameSyncRequired"]);
		}
		catch (Exception)
		{
			displayNameSyncRequired = false;
		}

		try
		{
			// The avatar comes from the same row. If any of its required appearance columns is
			// absent, the avatar becomes null.
			avatar = new STAvatar(row);
		}
		catch (Exception)
		{
			avatar = null;
		}

		return null;
	}

	public override string ToString ()
	{
		return str;
	}
}

[Serializable]
public partial class STPlayerLocalizedRank
{
	public RankData world;
	public RankData region;
	public RankData friends;

	public STPlayerLocalizedRank()
	{
	}

	public static STPlayerLocalizedRank parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// The world, region and friends boards are parsed without any try. A failure in any board
	/// propagates to the caller, and boards parsed before it stay assigned.
	/// </summary>
	public static STPlayerLocalizedRank parseJSON(JSONClass json, STPlayerLocalizedRank localizedRank)
	{
		if (localizedRank == null)
		{
			localizedRank = new STPlayerLocalizedRank();
		}
		localizedRank.world = RankData.parseJSON((JSONClass)json["world"]);
		localizedRank.region = RankData.parseJSON((JSONClass)json["region"]);
		localizedRank.friends = RankData.parseJSON((JSONClass)json["friends"]);
		return localizedRank;
	}
}

[Serializable]
public partial class STPlayerTourRank
{
	public TourRank current;
	public TourRank previous;

	public STPlayerTourRank()
	{
	}

	public static STPlayerTourRank parseJSON(JsonData json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// Each failure is ignored silently, and the existing current or previous value stays.
	/// </summary>
	public static STPlayerTourRank parseJSON(JsonData json, STPlayerTourRank playerRank)
	{
		if (playerRank == null)
		{
			playerRank = new STPlayerTourRank();
		}

		try { playerRank.current = TourRank.parseJSON((json["current"] as JsonData)); }
		catch { }
		try { playerRank.previous = TourRank.parseJSON((json["previous"] as JsonData)); }
		catch { }

		return playerRank;
	}

	public static STPlayerTourRank parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// Works like the LitJson overload, but each failure is logged. The as casts give null when the
	/// node isn't an object.
	/// </summary>
	public static STPlayerTourRank parseJSON(JSONClass json, STPlayerTourRank playerRank)
	{
		if (playerRank == null)
		{
			playerRank = new STPlayerTourRank();
		}

		try { playerRank.current = TourRank.parseJSON((json["current"] as JSONClass)); }
		catch (Exception exception) { Debug.LogError(exception); }
		try { playerRank.previous = TourRank.parseJSON((json["previous"] as JSONClass)); }
		catch (Exception exception) { Debug.LogError(exception); }

		return playerRank;
	}
}

[Serializable]
public partial class STTrophy
{
	public string title;
	public string description;
	public int time;
	public string gameMode;
	public TrophyURL image;

	public STTrophy()
	{
	}

	public STTrophy(DataRow row)
	{
		title = Convert.ToString(row["title"]);
		description = Convert.ToString(row["description"]);
		time = Convert.ToInt32(row["time"]);
		gameMode = Convert.ToString(row["gameMode"]);
		image = new TrophyURL(Convert.ToString(row["image"]));
	}

	public static STTrophy parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// Only description is guarded. A non-numeric time or a failing image throws to the caller, and
	/// title is already assigned by then.
	/// </summary>
	public static STTrophy parseJSON(JSONClass json, STTrophy trophy)
	{
		if (trophy == null)
		{
			trophy = new STTrophy();
		}

		trophy.title = json["title"];
		try { trophy.description = json["description"]; }
		catch (Exception) { }
		trophy.time = int.Parse(json["time"]);
		trophy.gameMode = json["gameMode"];
		trophy.image = new TrophyURL(json["image"]);

		return trophy;
	}
}

[Serializable]
public partial class SeedConfig
{
	public string slamId;
	public string playerId;
	public int seed;
	public string gender;
	public bool lost;
	public bool isYou;
	public bool isOpponent;
	public PlayerConfig player;

	public SeedConfig()
	{
	}

	/// <summary>
	/// Seed and id are copied once from the player, so later changes to the player don't reach
	/// these fields. Gender is female only when the player's female flag is set.
	/// </summary>
	public SeedConfig(PlayerConfig player)
	{
		this.player = player;
		seed = this.player.seed;
		playerId = this.player.id;
		gender = !player.female ? "male" : "female";
	}

	public SeedConfig(DataRow row)
	{
		rowToEntity(row);
	}

	/// <summary>
	/// Deep-copies the player through its own clone, so player has to be set before cloning.
	/// </summary>
	public virtual SeedConfig clone()
	{
		SeedConfig instance = new SeedConfig();
		instance.slamId = slamId;
		instance.playerId = playerId;
		instance.seed = seed;
		instance.gender = gender;
		instance.lost = lost;
		instance.isYou = isYou;
		instance.isOpponent = isOpponent;
		
		instance.player = (PlayerConfig)player.clone();

		return instance;
	}

	/// <summary>
	/// Fills only the seeding columns. lost, isYou, isOpponent and player keep their current
	/// values.
	/// </summary>
	public virtual SeedConfig rowToEntity(DataRow row)
	{
		slamId = Convert.ToString(row["slamId"]);

		playerId = Convert.ToString(row["playerId"]);

		seed = Convert.ToInt32(row["seed"]);

		gender = Convert.ToString(row["gender"]);


		return this;
	}
}

[Serializable]
public partial class SlamMatchResult
{
	public SeedConfig player1;
	public SeedConfig player2;
	public TennisScore score1;
	public TennisScore score2;

	/// <summary>
	/// Both scores start as empty lists, so setScore can fill them straight away.
	/// </summary>
	public SlamMatchResult()
	{
		score1 = new TennisScore();
		score2 = new TennisScore();
	}
}

[Serializable]
public partial class TennisScore
{
	/// <summary>
	/// Games won in each set, in set order.
	/// </summary>
	public List<int> score;

	public TennisScore()
	{
		score = new List<int>();
	}

	public TennisScore(int[] score)
	{
		// Copies the array into a new list, so later edits to the array don't show up here.
		this.score = new List<int>(score);
	}

	/// <summary>
	/// Adds set scores by match length. One or two sets give set1, three or four give set1 to set3,
	/// five or more give all five, and zero or less leaves the list empty.
	/// </summary>
	public virtual void setScore(ScoreConfig score, int numberOfSets)
	{
		this.score.Clear();

		if (numberOfSets >= 1)
		{
			this.score.Add(score.set1);
		}
		if (numberOfSets >= 3)
		{
			this.score.Add(score.set2);
			this.score.Add(score.set3);
		}
		if (numberOfSets >= 5)
		{
			this.score.Add(score.set4);
			this.score.Add(score.set5);
		}
	}

	/// <summary>
	/// The old list is emptied before it is replaced, so anything else holding that list sees it
	/// cleared.
	/// </summary>
	public virtual void setScore(int[] score)
	{
		if (this.score != null)
		{
            this.score.Clear();
        }
		this.score = new List<int>(score);
	}

	public virtual void reset()
	{
		score.Clear();
	}

	/// <summary>
	/// Compares total games over all sets, not sets won. For example, 6,4 sums to 10 and 3,6 sums
	/// to 9, so the first returns 1; equal totals give 0 and a smaller total gives -1.
	/// </summary>
	public virtual int compare(TennisScore rhs)
	{
		int ma = 0;
		int mb = 0;
		score.ForEach((item) => 
		{
			ma = ma + item;
		});
		rhs.score.ForEach((item) => 
		{
			mb = mb + item;
		});

		return ((ma <= mb) ? ((ma >= mb) ? (0) : (-1)) : (1));
	}

	/// <summary>
	/// Joins the set scores with commas, for example 6,4,7. An empty list gives an empty string.
	/// </summary>
	public override string ToString()
	{
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < score.Count; i++)
        {
            sb.Append(score[i].ToString());
            if (i < score.Count - 1)
                sb.Append(",");
        }
        return sb.ToString();
    }
}

[Serializable]
public partial class Tour
{
	public string matchId;
	public string title;
	public string description;
	public TourTrophies trophies;
	public TourPoints points;
	public int numberOfSets;
	public int tokens;
	public Array players;
	public Color titleColor1;
	public Color titleColor2;
	/// <summary>
	/// Built from venue the first time venueConfig is read, then kept.
	/// </summary>
	private VenueConfig _venueConfig;
	public int seasonId;

	public Tour()
	{
		// seasonId defaults to 1 in both constructors, and neither parse path sets it.
		seasonId = 1;
	}

	public Tour(DataRow row)
	{
		seasonId = 1;
		rowToEntity(row);
	}

	private VenueParams _venue;

	public virtual VenueParams venue
	{
		get { return _venue; }
		set { _venue = value; }
	}

	/// <summary>
	/// venue has to be set before the first read. The cached config isn't rebuilt if venue changes
	/// later.
	/// </summary>
	public virtual VenueConfig venueConfig
	{
		get
		{
			if (_venueConfig == null)
			{
				_venueConfig = _venue.toVenueConfig();
			}
			return _venueConfig;
		}
	}

	public static Tour parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// Text fields fall back to empty, colours to white and tokens to 0. Trophies, venue,
	/// numberOfSets and points keep their earlier values when their parse fails.
	/// </summary>
	public static Tour parseJSON(JSONClass json, Tour tour)
	{
		if (tour == null)
		{
			tour = new Tour();
		}

		try { tour.matchId = json["matchId"]; }
		catch (Exception) { tour.matchId = string.Empty; }
		try { tour.title = json["title"]; }
		catch (Exception) { tour.title = string.Empty; }
		try { tour.description = json["description"]; }
		catch (Exception) { tour.description = string.Empty; }
		try { tour.titleColor1 = STCommon.HexToRGB(json["titleWord1Colour"]); }
		catch (Exception) { tour.titleColor1 = Color.white; }
		try { tour.titleColor2 = STCommon.HexToRGB(json["titleWord2Colour"]); }
		catch (Exception) { tour.titleColor2 = Color.white; }
		try { tour.tokens = int.Parse(json["tokens"]); }
		catch (Exception) { tour.tokens = 0; }
		try { tour.trophies = TourTrophies.parseJSON((JSONClass)json["trophies"]); }
		catch (Exception) { }
		try { tour.venue = VenueParams.parseJSON((JSONClass)json["venue"]); }
		catch (Exception) { }
		try { tour.numberOfSets = int.Parse(json["numberOfSets"]); }
		catch (Exception) { }
		try { tour.points = TourPoints.parseJSON((JSONClass)json["points"]); }
		catch (Exception) { }

		return tour;
	}

	public virtual Tour rowToEntity(DataRow row)
	{
		matchId = row["matchId"].ToString();

		title = Convert.ToString(row["title"]);

		description = Convert.ToString(row["description"]);

		titleColor1 = STCommon.HexToRGB(Convert.ToString(row["titleWord1Colour"]));

		titleColor2 = STCommon.HexToRGB(Convert.ToString(row["titleWord2Colour"]));

		try
		{
			// The tokens column holds Base64 of the number's UTF-8 text, which is decoded and then
			// parsed. Any bad value gives 0.
			tokens = int.Parse(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(Convert.ToString(row["tokens"]))));
		}
		catch (Exception) { tokens = 0; }
		// Trophies are built from two flat columns. Points are not read from the row.
		trophies = new TourTrophies();

		trophies.winner = new TrophyURL(Convert.ToString(row["trophiesWinner"]), false);

		trophies.runnerUp = new TrophyURL(Convert.ToString(row["trophiesRunnerUp"]), false);

		// The venue is built from the same row.
		venue = new VenueParams(row);
		numberOfSets = Convert.ToInt32(row["numberOfSets"]);
		
		return null;
	}

	/// <summary>
	/// Reading this goes through venueConfig, so venue must be set first.
	/// </summary>
	public virtual Color backgroundColour
	{
		get { return venueConfig.menuBgnColour; }
	}

	/// <summary>
	/// For example, matchId m1 gives Match Id: m1.
	/// </summary>
	public virtual string getFlurryEventId()
	{
		return string.Format("Match Id: {0}", matchId);
	}
}

[Serializable]
public partial class TourPoints
{
	public int winner;
	public int runnerUp;
	public int semiFinal;
	public int quarterFinal;
	public int round3;
	public int round2;
	public int round;

	public TourPoints()
	{
	}

	public TourPoints(DataRow row)
	{
		rowToEntity(row);
	}

	public static TourPoints parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// Each stage is parsed separately, and a missing or non-numeric value becomes 0.
	/// </summary>
	public static TourPoints parseJSON(JSONClass json, TourPoints tourPoints)
	{
		if (tourPoints == null)
		{
			tourPoints = new TourPoints();
		}

		try { tourPoints.winner = int.Parse(json["winner"]); }
		catch (Exception) { tourPoints.winner = 0; }

		try { tourPoints.runnerUp = int.Parse(json["runnerUp"]); }
		catch (Exception) { tourPoints.runnerUp = 0; }

		try { tourPoints.semiFinal = int.Parse(json["semiFinal"]); }
		catch (Exception) { tourPoints.semiFinal = 0; }

		try { tourPoints.quarterFinal = int.Parse(json["quarterFinal"]); }
		catch (Exception) { tourPoints.quarterFinal = 0; }

		try { tourPoints.round3 = int.Parse(json["round3"]); }
		catch (Exception) { tourPoints.round3 = 0; }

		try { tourPoints.round2 = int.Parse(json["round2"]); }
		catch (Exception) { tourPoints.round2 = 0; }

		try { tourPoints.round = int.Parse(json["round"]); }
		catch (Exception) { tourPoints.round = 0; }

		return tourPoints;
	}

	/// <summary>
	/// Unlike the JSON path, nothing here is guarded. A missing column or non-numeric value throws,
	/// and the fields read before it stay assigned.
	/// </summary>
	public virtual TourPoints rowToEntity(DataRow row)
	{
		winner = int.Parse(row["winner"].ToString());

		runnerUp = int.Parse(row["runnerUp"].ToString());

		semiFinal = int.Parse(row["semiFinal"].ToString());

		quarterFinal = int.Parse(row["quarterFinal"].ToString());

		round3 = int.Parse(row["round3"].ToString());

		round2 = int.Parse(row["round2"].ToString());

		round = int.Parse(row["round"].ToString());
		
		return this;
	}
}
