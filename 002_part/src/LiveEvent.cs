/*
 * Describes a live event: id, title, type, time window, splash image, opponent, tile colour,
 * scoring and token count, loaded from a DataRow or from JSON. The JSON path parses the venue into
 * VenueParams; the VenueConfig behind the background colour is built from it on first access and
 * then cached.
 */
using UnityEngine;
using System;
using System.Data;
using System.Text;
using SimpleJSON;

[Serializable]
public class LiveEvent {
	public string 		matchId;
	public string		title;
	public string		eventType;
	public string		description;
	public int			startTime;
	public int			endTime;
	public string 		splashImage;
	public string		scoreDescription;
	public bool			emailRequired;
	public PlayerConfig	opponent;
	public Color		tileColour;

	private VenueConfig	_venueConfig;
	private 	VenueParams	_venue;
	public GameType		gameType;
	public int			numberOfTokens;

	public LiveEvent(DataRow row) {
		matchId				= (string)row["matchId"];
		title				= (string)row["title"];
		eventType			= (string)row["eventType"];
		description			= (string)row["description"];

		startTime			= (int)row["startTime"];
		endTime				= (int)row["endTime"];

		splashImage			= (string)row["splashImage"];
		scoreDescription	= (string)row["scoreDescription"];
		emailRequired		= (bool)row["emailRequired"];
		// The tokens column holds Base64 text of UTF-8 digits, which is decoded and then parsed as
		// an int, so bad Base64 or non-numeric text throws.
		numberOfTokens		= int.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)row["tokens"])));
		tileColour			= STCommon.HexToRGB( (string)row["tileColour"] );

		gameType = new GameType(row);
	}

	public LiveEvent() {
	}

	public VenueParams venue
	{
		get { return _venue; }
		set { _venue = value; }
	}

	public VenueConfig venueConfig
	{
		get
		{
			// Built once from _venue and cached; this throws if venue was never set, and a venue
			// assigned after the first read is not reflected.
			if (_venueConfig == null) _venueConfig = _venue.toVenueConfig();
			return _venueConfig;
		}
	}

	public Color backgroundColour
	{
		get { return venueConfig.menuBgnColour; }
	 }

	// JSON
	public static LiveEvent parseJSON(JSONClass json) {
		return parseJSON(json, null);
	}
	
	public static LiveEvent parseJSON(JSONClass json, LiveEvent liveEvent) {
		if (liveEvent == null)
			liveEvent = new LiveEvent();

		liveEvent.matchId				= (string)json["matchId"];
		liveEvent.title				= (string)json["title"];
		liveEvent.description		= (string)json["description"];
		liveEvent.eventType			= (string)json["eventType"];
		liveEvent.numberOfTokens	= int.Parse((string)json["tokens"]);

		// Only daily and token events read a time window; other events keep startTime and endTime
		// at their prior values, which is 0 on a new object.
		if(liveEvent.isDaily || liveEvent.isToken) {
			liveEvent.startTime			= int.Parse((string)json["startTime"]);
			liveEvent.endTime			= int.Parse((string)json["endTime"]);
		}

		liveEvent.venue				= VenueParams.parseJSON((JSONClass)json["venue"]);
		liveEvent.gameType			= GameType.parseJSON( json );

		liveEvent.opponent			= PlayerConfig.parseJSON((JSONClass)json["opponent"]);

		liveEvent.tileColour		= STCommon.HexToRGB( (string)json["tileColour"] );
		// A missing opponent id is built from the short name, the match id and F or M from the
		// player's account, for example Ace_m1_F, so the id varies per match and per player
		// gender.
		if (string.IsNullOrEmpty(liveEvent.opponent.id))
			liveEvent.opponent.id = liveEvent.opponent.shortName+"_"+liveEvent.matchId+"_"+(App.Instance().storeManager.accountStore.playerAccount.female ? "F" : "M");

		liveEvent.splashImage		= (string)json["splashImage"];
		liveEvent.scoreDescription	= (string)json["scoreDescription"];
		string emailRequiredStr		= (string)json["emailRequired"];
		// Only the exact lowercase text true enables it; anything else gives false.
		liveEvent.emailRequired		= emailRequiredStr == "true" ? true : false;
		return liveEvent;
	}

	public string getFlurryEventId() {
		// The date part is startTime converted by timestamp.unixTimeStampToDateTime and formatted
		// as yyyy-MM-dd.
		return string.Format( "{0}-{1}-{2}", timestamp.unixTimeStampToDateTime((uint)startTime).ToString("yyyy-MM-dd"), title, matchId ) ;
	}

	public bool isDaily
	{
		get { return eventType == "daily"; }
	}

	public bool isToken
	{
		get { return eventType == "token"; }
	}
}
