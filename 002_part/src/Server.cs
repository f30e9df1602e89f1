/*
 * Static client for a player web API. Request methods either build a JsonRequest or take one from
 * the caller. They attach three typed handlers: one for completion, one for a failure given as a
 * string, and one for a failure given as a JSON body. Then they send a GET or POST to a relative
 * path. The handlers turn the JSON reply into model objects such as STPlayer, STFriend, LiveEvent
 * or a status bool, and dispatch the result on the Signal1 they receive if it is not null. Most
 * paths embed the player id, so they stay empty until AddPlayerIdToUrls runs with a non-empty
 * playerId, which the login reply handlers do on a first sign-in; clearUrls undoes this. Login
 * senders set the shared isAnonymous and isGarteNoAccount flags before posting, and the reply
 * handlers read them, so the flags describe whichever login was sent last when a reply is handled.
 */
using System;
using Boo.Lang.Runtime;


/// <summary>
/// Every member of Server itself is static, so the class is used without instances, and the stored
/// id, the paths and the login flags are shared by all callers.
/// </summary>
public abstract class Server
{
	/// <summary>
	/// Set true by sendDeviceLogin and sendOfflineDeviceLogin and false by the other login senders.
	/// The login reply handlers copy it onto the parsed player, and parseLoginResponse skips its
	/// achievement call while it is true.
	/// </summary>
	[System.NonSerialized]
	public static bool isAnonymous;
	
	/// <summary>
	/// Set true by sendStickTennisLogin and createStickTennisAccount, and false by the other login
	/// senders. parseLoginResponse and parseLoginStFailure copy it onto the player, and
	/// parseLoginError clears it.
	/// </summary>
	[System.NonSerialized]
	public static bool isGarteNoAccount;
	
	/// <summary>
	/// These three readonly paths never contain the player id, so they can be used before sign-in.
	/// op_Addition joins the two parts, giving "/api/tennistour/player/passwordreset" here.
	/// </summary>
	[System.NonSerialized]
	private static readonly string resetPasswordUrl = RuntimeServices.op_Addition("/api/tennistour/player", "/passwordreset");
	
	[System.NonSerialized]
	private static readonly string splashUpdatesUrl = RuntimeServices.op_Addition("/api/tennistour/player", "/splashUpdates");
	
	[System.NonSerialized]
	private static readonly string searchFriendsUrl = RuntimeServices.op_Addition("/api/tennistour/player", "/search");
	
	/// <summary>
	/// Starts as "/api/tennistour/player/auth". AddPlayerIdToUrls rewrites it to include the id
	/// (player "p1" gives "/api/tennistour/player/p1/auth"), and ResetPlayerIdToAuthUrl restores
	/// the id-free form. Every login sender except createStickTennisAccount posts here.
	/// </summary>
	[System.NonSerialized]
	private static string authUrl = RuntimeServices.op_Addition("/api/tennistour/player", "/auth");
	
	/// <summary>
	/// Follows the same id-free / with-id cycle as authUrl. It is the target only of
	/// createStickTennisAccount.
	/// </summary>
	[System.NonSerialized]
	private static string registerUrl = RuntimeServices.op_Addition("/api/tennistour/player", "/registration");
	
	/// <summary>
	/// Fixed path with no player id. AddPlayerIdToUrls and clearUrls never touch it or
	/// registerPushNotificationUrl.
	/// </summary>
	[System.NonSerialized]
	private static string validatePurchaseUrl = "/api/tennistour/validation/purchase";

	[System.NonSerialized]
	private static string registerPushNotificationUrl = "/api/tennistour/notification/user";
	
	/// <summary>
	/// From here to saveWildCardsUrl, each path is empty until AddPlayerIdToUrls runs with a
	/// non-empty playerId, and clearUrls empties it again. A request made in between hands the
	/// empty string to JsonRequest as its path. saveAvatarUrl serves both the avatar POST and the
	/// avatar GET.
	/// </summary>
	[System.NonSerialized]
	private static string saveAvatarUrl = string.Empty;
	
	[System.NonSerialized]
	private static string fetchPlayerFriendsUrl = string.Empty;
	
	[System.NonSerialized]
	private static string updateFriendStatusUrl = string.Empty;
	
	[System.NonSerialized]
	private static string getFriendRequestsUrl = string.Empty;
	
	[System.NonSerialized]
	private static string fetchPlayerTrophiesUrl = string.Empty;
	
	[System.NonSerialized]
	private static string fetchPlayerLiveEventsUrl = string.Empty;
	
	/// <summary>
	/// After AddPlayerIdToUrls it still ends in a literal {0} placeholder, which
	/// fetchPlayerLiveEvent fills with an event id for each request.
	/// </summary>
	[System.NonSerialized]
	private static string fetchPlayerLiveEventUrl = string.Empty;
	
	[System.NonSerialized]
	private static string forfeitLiveEventUrl = string.Empty;
	
	[System.NonSerialized]
	private static string submitLiveEventScoreUrl = string.Empty;
	
	[System.NonSerialized]
	private static string fetchLiveEventScoresUrl = string.Empty;
	
	[System.NonSerialized]
	private static string submitLiveEventVoucherUrl = string.Empty;
	
	[System.NonSerialized]
	private static string fetchPlayerTourTournamentResultsUrl = string.Empty;
	
	[System.NonSerialized]
	private static string submitTournamentResultUrl = string.Empty;
	
	[System.NonSerialized]
	private static string fetchPlayerTourRankUrl = string.Empty;
	
	[System.NonSerialized]
	private static string fetchPlayerLocalizedRankUrl = string.Empty;
	
	[System.NonSerialized]
	private static string fetchTrainingResultsUrl = string.Empty;
	
	[System.NonSerialized]
	private static string submitTrainingResultUrl = string.Empty;
	
	[System.NonSerialized]
	private static string savePlayerInGameProgressUrl = string.Empty;
	
	[System.NonSerialized]
	private static string fetchFollowedPlayersUrl = string.Empty;
	
	[System.NonSerialized]
	private static string followAplayerUrl = string.Empty;
	
	[System.NonSerialized]
	private static string selectTourUrl = string.Empty;
	
	[System.NonSerialized]
	private static string updateDisplayNameUrl = string.Empty;
	
	[System.NonSerialized]
	private static string saveTokensUrl = string.Empty;
	
	[System.NonSerialized]
	private static string saveWildCardsUrl = string.Empty;
	
	/// <summary>
	/// Empty until a login reply supplies it or updatePlayerId sets it. While it is empty, the
	/// login reply handlers treat a reply as a first sign-in and take the id from it. Once it is
	/// set, the login senders and several request bodies include it.
	/// </summary>
	[System.NonSerialized]
	public static string playerId = string.Empty;
	
	/// <summary>
	/// This field and the two below are each written only by their matching login sender (Facebook,
	/// Google, Game Center). clearUrls does not reset them.
	/// </summary>
	[System.NonSerialized]
	public static string facebookId = string.Empty;
	
	[System.NonSerialized]
	public static string googlePlayId = string.Empty;
	
	[System.NonSerialized]
	public static string gameCenterId = string.Empty;

	/// <summary>
	/// Adapts a typed two-argument handler to Boo's ICallable so it can be added to a request
	/// signal. Call casts the first two arguments to T1 and T2, so the signal must raise exactly
	/// those types in that order, or the cast throws InvalidCastException.
	/// </summary>
	private sealed class Callback2<T1, T2> : Boo.Lang.ICallable
	{
		private readonly Action<T1, T2> handler;

		public Callback2(Action<T1, T2> handler)
		{
			this.handler = handler;
		}

		public object Call(object[] args)
		{
			handler((T1)args[0], (T2)args[1]);
			// Handlers return nothing, so Call always returns null.
			return null;
		}
	}

	/// <summary>
	/// Stores the id and rebuilds the per-player paths. For a null or empty id the field still
	/// changes, but AddPlayerIdToUrls skips its work, so every path keeps its earlier value.
	/// </summary>
	public static void updatePlayerId(string playerId)
	{
		Server.playerId = playerId;
		AddPlayerIdToUrls();
	}

	/// <summary>
	/// Rebuilds all per-player paths as prefix/id/segment or prefix/id/segment/segment from the
	/// current playerId. For id "p1", fetchTrainingResultsUrl becomes
	/// "/api/tennistour/player/p1/training/results". With an empty id nothing is changed, so
	/// callers must set playerId first.
	/// </summary>
	public static void AddPlayerIdToUrls()
	{
		if (!string.IsNullOrEmpty(playerId))
		{
			authUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "auth");
			registerUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "registration");
			saveAvatarUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "avatar");
			fetchPlayerFriendsUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "friends");
			// Formats with more than three arguments go through the object[] overload of
			// string.Format. The four-part paths put a fixed sub-area such as friends, challenge,
			// tour or training after the id.
			updateFriendStatusUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "friends", "request" });
			getFriendRequestsUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "friends", "requests" });
			fetchPlayerTrophiesUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "trophies");
			fetchPlayerLiveEventsUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "challenge", "events" });
			// The fifth argument is the text {0}, so the result keeps a placeholder, for example
			// "/api/tennistour/player/p1/challenge/event/{0}". fetchPlayerLiveEvent later fills it
			// with the event id.
			fetchPlayerLiveEventUrl = string.Format("{0}/{1}/{2}/{3}/{4}", new object[5] { "/api/tennistour/player", playerId, "challenge", "event", "{0}" });
			submitLiveEventScoreUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "challenge", "result" });
			forfeitLiveEventUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "challenge", "forfeit" });
			fetchLiveEventScoresUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "challenge", "results" });
			submitLiveEventVoucherUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "challenge", "voucher" });
			fetchPlayerTourTournamentResultsUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "tour", "tournaments" });
			submitTournamentResultUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "tour", "result" });
			fetchPlayerTourRankUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "tour", "rank" });
			fetchPlayerLocalizedRankUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "tour", "tables" });
			fetchTrainingResultsUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "training", "results" });
			submitTrainingResultUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "training", "result" });
			savePlayerInGameProgressUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "progress");
			fetchFollowedPlayersUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "following");
			followAplayerUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "follow");
			selectTourUrl = string.Format("{0}/{1}/{2}/{3}", new object[4] { "/api/tennistour/player", playerId, "tour", "selection" });
			updateDisplayNameUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "name");
			saveTokensUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "tokens");
			saveWildCardsUrl = string.Format("{0}/{1}/{2}", "/api/tennistour/player", playerId, "wildcards");
		}
	}

	/// <summary>
	/// Restores only the two login paths to the same id-free strings the fields start with. The
	/// other per-player paths are emptied separately by clearUrls.
	/// </summary>
	public static void ResetPlayerIdToAuthUrl()
	{
		authUrl = string.Format("{0}/{1}", "/api/tennistour/player", "auth");
		registerUrl = string.Format("{0}/{1}", "/api/tennistour/player", "registration");
	}
	/// <summary>
	/// addImage, addUrl, clearImages, isSupported, launch and setMessage each return true without
	/// using their argument or changing any state.
	/// </summary>
	public static bool addImage(byte[] image)
	{
		return true;
	}
	
	public static bool addUrl(string url)
	{
		return true;
	}
	
	public static bool clearImages()
	{
		return true;
	}
	
	/// <summary>
	/// Returns the path state to its signed-out form: playerId is cleared, the id-free login paths
	/// are restored and every per-player path is emptied, so the next login reply is handled as a
	/// first sign-in. The provider ids and the two login flags are left as they are. Always returns
	/// true.
	/// </summary>
	public static bool clearUrls()
	{
		playerId = string.Empty;
		ResetPlayerIdToAuthUrl();
		saveAvatarUrl = string.Empty;
		fetchPlayerFriendsUrl = string.Empty;
		updateFriendStatusUrl = string.Empty;
		getFriendRequestsUrl = string.Empty;
		fetchPlayerTrophiesUrl = string.Empty;
		fetchPlayerLiveEventsUrl = string.Empty;
		fetchPlayerLiveEventUrl = string.Empty;
		submitLiveEventScoreUrl = string.Empty;
		forfeitLiveEventUrl = string.Empty;
		fetchLiveEventScoresUrl = string.Empty;
		submitLiveEventVoucherUrl = string.Empty;
		fetchPlayerTourTournamentResultsUrl = string.Empty;
		submitTournamentResultUrl = string.Empty;
		fetchPlayerTourRankUrl = string.Empty;
		fetchPlayerLocalizedRankUrl = string.Empty;
		fetchTrainingResultsUrl = string.Empty;
		submitTrainingResultUrl = string.Empty;
		savePlayerInGameProgressUrl = string.Empty;
		fetchFollowedPlayersUrl = string.Empty;
		followAplayerUrl = string.Empty;
		selectTourUrl = string.Empty;
		updateDisplayNameUrl = string.Empty;
		saveTokensUrl = string.Empty;
		saveWildCardsUrl = string.Empty;
		return true;
	}
	
	public static bool isSupported()
	{
		return true;
	}
	
	public static bool launch()
	{
		return true;
	}
	
	public static bool setMessage(string message)
	{
		return true;
	}
	
	/// <summary>
	/// Only pushes the view named "Gartenologin" on the App instance. No request is sent here.
	/// </summary>
	public static void login()
	{
		App app = App.Instance();
		app.pushView("Gartenologin");
	}
	
	/// <summary>
	/// Sends a credentials login with all three signals null. The reply is still handled (id
	/// stored, paths built), but no listener receives a result or an error.
	/// </summary>
	public static void onLogin(string userName, string password)
	{
		sendStickTennisLogin(userName, password, null, null, null);
	}
	
	/// <summary>
	/// GET on the fixed splash path, so it works before sign-in. The success handler passes the raw
	/// JSONClass through without building a model.
	/// </summary>
	public static void fetchSplashUpdates(Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSplashResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSplashError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSplashStError));
		json.getRequest(splashUpdatesUrl);
	}
	
	/// <summary>
	/// Posts the token count to saveTokensUrl, so a player id must already be stored. The body's
	/// playerId is read from accountStore.isLoggedIn() rather than from the static field.
	/// </summary>
	public static void savePlayerTokens(double tokens, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		System.Collections.Hashtable data;
		json = new JsonRequest(success, failure, stFailure);
		data = new System.Collections.Hashtable();
		data["tokens"] = tokens;
		data["playerId"] = App.Instance().storeManager.accountStore.isLoggedIn().playerId;
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSaveTokensResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSaveTokensError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSaveTokensStFailure));
		json.postRequest(saveTokensUrl, data);
	}
	
	/// <summary>
	/// Same shape as savePlayerTokens, posting the wild-card count under the key "wildcards" to
	/// saveWildCardsUrl.
	/// </summary>
	public static void savePlayerWildCards(double wildCards, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		System.Collections.Hashtable data;
		json = new JsonRequest(success, failure, stFailure);
		data = new System.Collections.Hashtable();
		data["wildcards"] = wildCards;
		data["playerId"] = App.Instance().storeManager.accountStore.isLoggedIn().playerId;
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSaveWildCardsResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSaveWildCardsError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSaveWildCardsStFailure));
		json.postRequest(saveWildCardsUrl, data);
	}
	
	/// <summary>
	/// Credentials login. The flags are set before posting because the reply handlers read them to
	/// label the resulting player.
	/// </summary>
	public static void sendStickTennisLogin(string login, string password, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		isGarteNoAccount = true;
		isAnonymous = false;
		System.Collections.Hashtable data;
		data = jsonStickTennisAuthData(login, password, false);
		// playerId is added only when one is stored. With it set, parseLoginResponse takes its
		// second branch instead of adopting the id from the reply.
		if (!string.IsNullOrEmpty(playerId)) data.Add("playerId", playerId);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseLoginError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginStFailure));
		json.postRequest(authUrl, data);
	}
	
	/// <summary>
	/// Uses the caller's table as the request body and adds keys to it with Hashtable.Add. Add
	/// throws ArgumentException if "method" or "playerId" is already present, so the same table
	/// cannot be sent twice. data must contain a facebookId entry.
	/// </summary>
	public static void sendFacebookLogin(System.Collections.Hashtable data, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		isGarteNoAccount = false;
		isAnonymous = false;
		object facebookIdValue;
		facebookIdValue = data["facebookId"];
		// A facebookId that is not already a string is converted through the Boo runtime before it
		// is stored in the static field.
		if (!(facebookIdValue is string)) facebookIdValue = RuntimeServices.Coerce(facebookIdValue, typeof(string));
		facebookId = (string)facebookIdValue;
		data.Add("method", "facebook");
		if (!string.IsNullOrEmpty(playerId)) data.Add("playerId", playerId);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseLoginError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginStFailure));
		json.postRequest(authUrl, data);
	}
	
	/// <summary>
	/// Stores googleId in googlePlayId before sending, and builds the body with jsonGoogleAuthData
	/// plus the stored playerId when there is one.
	/// </summary>
	public static void sendGoogleLogin(string googleId, string displayName, string email, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		isGarteNoAccount = false;
		isAnonymous = false;
		googlePlayId = googleId;
		System.Collections.Hashtable data;
		data = jsonGoogleAuthData(googleId, displayName, email);
		if (!string.IsNullOrEmpty(playerId)) data.Add("playerId", playerId);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseLoginError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginStFailure));
		json.postRequest(authUrl, data);
	}
	
	public static void sendGameCenterLogin(string gameCenterId, string displayName, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		isGarteNoAccount = false;
		isAnonymous = false;
		// The parameter has the same name as the static field, hence the Server. prefix on the
		// assignment.
		Server.gameCenterId = gameCenterId;
		System.Collections.Hashtable data;
		data = jsonGameCenterData(gameCenterId, displayName);
		if (!string.IsNullOrEmpty(playerId)) data.Add("playerId", playerId);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseLoginError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginStFailure));
		json.postRequest(authUrl, data);
	}
	
	/// <summary>
	/// Anonymous login by device id. Unlike the other senders, it never adds playerId to the body,
	/// even when one is stored.
	/// </summary>
	public static void sendDeviceLogin(string deviceId, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		isAnonymous = true;
		isGarteNoAccount = false;
		System.Collections.Hashtable data;
		data = jsonDeviceData(deviceId);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseLoginError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginStFailure));
		json.postRequest(authUrl, data);
	}
	
	/// <summary>
	/// Registration posts to registerUrl instead of authUrl. The body carries register=true and
	/// repeats the login as email, and the reply goes through the same login handlers as a sign-in.
	/// </summary>
	public static void createStickTennisAccount(string email, string password, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		System.Collections.Hashtable data;
		data = jsonStickTennisAuthData(email, password, true);
		isGarteNoAccount = true;
		isAnonymous = false;
		if (!string.IsNullOrEmpty(playerId)) data.Add("playerId", playerId);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseLoginError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseLoginStFailure));
		json.postRequest(registerUrl, data);
	}
	
	/// <summary>
	/// Uses the fixed reset path, so it works without a stored id. parseResetPasswordResponse turns
	/// the reply into a bool.
	/// </summary>
	public static void resetPassword(string login, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data.Add("login", login);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseResetPasswordResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseResetPasswordError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseResetPasswordStFailure));
		json.postRequest(resetPasswordUrl, data);
	}
	
	/// <summary>
	/// Flattens an STAvatar into the body. Booleans become words or counts: female gives "female",
	/// leftHanded gives "left", and twoHandedBackhand gives 2 hands, otherwise 1. Colours become
	/// hex strings through STCommon.RGBToHex.
	/// </summary>
	public static void saveAvatarAndKitBag(STAvatar avatar, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data.Add("sex", (!avatar.female ? "male" : "female"));
		data.Add("handed", (!avatar.leftHanded ? "right" : "left"));
		data.Add("backhandHands", (!avatar.twoHandedBackhand ? 1 : 2));
		data.Add("hairStyle", avatar.hairStyle);
		data.Add("headGear", avatar.headGear);
		data.Add("skinColour", STCommon.RGBToHex(avatar.skinColour));
		data.Add("hairColour", STCommon.RGBToHex(avatar.hairColour));
		data.Add("hatColour", STCommon.RGBToHex(avatar.hatColour));
		data.Add("kitColour", STCommon.RGBToHex(avatar.kitColour));
		data.Add("kitSecondaryColour", STCommon.RGBToHex(avatar.kitSecondaryColour));
		data.Add("shoes", avatar.shoes);
		data.Add("racquet", avatar.racquet);
		data.Add("clothing", avatar.clothes);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSaveAvatarResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSaveAvatarError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSaveAvatarStFailure));
		json.postRequest(saveAvatarUrl, data);
	}
	
	/// <summary>
	/// GET on the same path that saveAvatarAndKitBag posts to. The reply becomes an STAvatar.
	/// </summary>
	public static void fetchAvatarAndKitBag(Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchAvatarResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFetchAvatarError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchAvatarStFailure));
		json.getRequest(saveAvatarUrl);
	}
	
	/// <summary>
	/// The completion handler expects a JSON array, and the success signal receives a Hashtable
	/// from player id to STFriend.
	/// </summary>
	public static void fetchPlayerFriends(Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		UnityEngine.Debug.Log((object)"fetchPlayerFriends");
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parseFetchPlayerFriendsResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFetchPlayerFriendsError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchPlayerStFailure));
		json.getRequest(fetchPlayerFriendsUrl);
	}
	
	/// <summary>
	/// Uses the fixed search path, so it does not depend on the stored id. login goes into the
	/// query exactly as given: "ann" gives "/api/tennistour/player/search?q=ann".
	/// </summary>
	public static void searchFriends(string login, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parseSearchFriendsResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSearchFriendsError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSearchFriendsStFailure));
		json.getRequest(string.Format("{0}?q={1}", (object)searchFriendsUrl, (object)login));
	}
	
	/// <summary>
	/// The body pairs the stored playerId with the other player's id and the status text, which is
	/// passed through unchanged. The reply becomes a bool.
	/// </summary>
	public static void updateFriendShipStatus(string friendId, string status, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data["playerId"] = playerId;
		data["friendId"] = friendId;
		data["status"] = status;
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFriendShipStatusResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFriendShipStatusError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFriendShipStatusStFailure));
		json.postRequest(updateFriendStatusUrl, data);
	}
	
	/// <summary>
	/// Like fetchPlayerFriends, this expects a JSON array and yields a Hashtable keyed by player
	/// id.
	/// </summary>
	public static void getFriendRequests(Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parseGetFriendRequestsResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseGetFriendRequestsError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseGetFriendRequestsStFailure));
		json.getRequest(getFriendRequestsUrl);
	}
	
	/// <summary>
	/// Passes since 0, which fetches every trophy without a query string.
	/// </summary>
	public static void fetchPlayerTrophies(JsonRequest request)
	{
		fetchPlayerTrophies(0, request);
	}
	
	/// <summary>
	/// Methods that take a JsonRequest add their handlers to the caller's request instead of
	/// building one, so the signals the handlers receive are whatever that request was made with.
	/// </summary>
	public static void fetchPlayerTrophies(uint since, JsonRequest request)
	{
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parsePlayerTrophiesResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parsePlayerTrophiesError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parsePlayerTrophiesStFailure));
		// since is cast to int. 0, and any value above 2147483647 (which wraps to a negative
		// number), fetch the whole list with no query. 1700 gives "?since=1700".
		request.getRequest((int)since <= 0 ? fetchPlayerTrophiesUrl : string.Format("{0}?since={1}", (object)fetchPlayerTrophiesUrl, (object)since));
	}
	
	/// <summary>
	/// This overload builds its own request from the three signals. The overload below reuses a
	/// caller's request with the same handlers and path.
	/// </summary>
	public static void fetchPlayerLiveEvents(Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parsePlayerLiveEventsResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parsePlayerLiveEventsError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parsePlayerLiveEventsStFailure));
		json.getRequest(fetchPlayerLiveEventsUrl);
	}
	
	public static void fetchPlayerLiveEvents(JsonRequest request)
	{
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parsePlayerLiveEventsResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parsePlayerLiveEventsError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parsePlayerLiveEventsStFailure));
		request.getRequest(fetchPlayerLiveEventsUrl);
	}
	
	/// <summary>
	/// Fills the {0} placeholder left by AddPlayerIdToUrls. Event "42" for player "p1" gives
	/// "/api/tennistour/player/p1/challenge/event/42".
	/// </summary>
	public static void fetchPlayerLiveEvent(string eventId, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parsePlayerLiveEventResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parsePlayerLiveEventError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parsePlayerLiveEventStFailure));
		json.getRequest(string.Format(fetchPlayerLiveEventUrl, (object)eventId));
	}
	
	public static void fetchPlayerLiveEvent(string eventId, JsonRequest request)
	{
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parsePlayerLiveEventResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parsePlayerLiveEventError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parsePlayerLiveEventStFailure));
		request.getRequest(string.Format(fetchPlayerLiveEventUrl, (object)eventId));
	}
	
	/// <summary>
	/// Sends the match id with the player's and opponent's scores as nested tables produced by
	/// toHashtable. The reply is parsed back into a LiveEventResult.
	/// </summary>
	public static void submitLiveEventScore(LiveEventResult result, JsonRequest request)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data["playerId"] = playerId;
		data["matchId"] = result.matchId;
		data.Add("player", result.playerScore.toHashtable());
		data.Add("opponent", result.opponentScore.toHashtable());
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSubmitLiveEventScoreResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSubmitLiveEventScoreError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSubmitLiveEventScoreStFailure));
		request.postRequest(submitLiveEventScoreUrl, data);
	}
	
	/// <summary>
	/// Same identifying fields as submitLiveEventScore but with no scores. The reply is passed on
	/// as raw JSON.
	/// </summary>
	public static void forfeitLiveEvent(LiveEventResult result, JsonRequest request)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data["playerId"] = playerId;
		data["matchId"] = result.matchId;
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseForfeitLiveEventResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parseForfeitLiveEventError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseForfeitLiveEventStFailure));
		request.postRequest(forfeitLiveEventUrl, data);
	}
	
	public static void fetchLiveEventScores(uint since, JsonRequest request)
	{
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parseFetchLiveEventScoresResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFetchLiveEventScoresError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchLiveEventScoresStFailure));
		// Unlike the trophy and follower fetches, since is always appended, so 0 sends "?since=0".
		request.getRequest(string.Format("{0}?since={1}", (object)fetchLiveEventScoresUrl, (object)since));
	}
	
	/// <summary>
	/// Posts the voucher id with the stored playerId. The reply becomes a Voucher.
	/// </summary>
	public static void submitLiveEventVoucher(string voucherId, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data["playerId"] = playerId;
		data["voucher"] = voucherId;
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSubmitLiveEventVoucherResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSubmitLiveEventVoucherError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSubmitLiveEventVoucherStFailure));
		json.postRequest(submitLiveEventVoucherUrl, data);
	}
	
	/// <summary>
	/// GET only. The reply array becomes a List of TournamentResults.
	/// </summary>
	public static void fetchPlayerTourTournamentResults(JsonRequest request)
	{
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parseFetchTourTournamentResultsResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFetchTourTournamentResultsError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchTourTournamentResultsStFailure));
		request.getRequest(fetchPlayerTourTournamentResultsUrl);
	}
	
	/// <summary>
	/// Takes playerId from the results object rather than from the static field. Each entry of
	/// results becomes a table with renamed keys: points is sent as total and cumlativePoints as
	/// cumulative.
	/// </summary>
	public static void submitTournamentResult(TournamentResults tournamentResults, JsonRequest request)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data["playerId"] = tournamentResults.playerId;
		data["matchId"] = tournamentResults.matchId;
		data["season"] = tournamentResults.seasonId;
		data["tourId"] = tournamentResults.tourId;
		UnityScript.Lang.Array results;
		results = new UnityScript.Lang.Array();
		int i;
		for (i = 0; i < tournamentResults.results.length; i++)
		{
			System.Collections.Hashtable result;
			result = new System.Collections.Hashtable();
			TournamentResult player;
			object item;
			item = tournamentResults.results[i];
			// Items that are not already TournamentResult go through the runtime's coercion before
			// the cast.
			if (!(item is TournamentResult)) item = RuntimeServices.Coerce(item, typeof(TournamentResult));
			player = (TournamentResult)item;
			result["player"] = player.playerId;
			result["rank"] = player.rank;
			result["seedId"] = player.seedId;
			result["round"] = player.round;
			result["total"] = player.points;
			result["cumulative"] = player.cumlativePoints;
			results.Add((object)result);
		}
		// The per-entry tables are gathered in a UnityScript Array that is nested under "results".
		data["results"] = results;
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSubmitTournamentResultResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSubmitTournamentResultError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSubmitTournamentResultStFailure));
		request.postRequest(submitTournamentResultUrl, data);
	}
	
	public static void fetchPlayerTourRank(Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchPlayerTourRankResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFetchPlayerTourRankError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchPlayerTourRankStFailure));
		json.getRequest(fetchPlayerTourRankUrl);
	}
	
	public static void fetchPlayerLocalizedRank(Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchPlayerLocalizedRankResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFetchPlayerLocalizedRankError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchPlayerLocalizedRankStFailure));
		json.getRequest(fetchPlayerLocalizedRankUrl);
	}
	
	public static void fetchTrainingResults(Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parseFetchTrainingResultsResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFetchTrainingResultsError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchTrainingResultsStFailure));
		json.getRequest(fetchTrainingResultsUrl);
	}
	
	/// <summary>
	/// The whole body comes from trainingResult.toHashtable(); nothing is added here.
	/// </summary>
	public static void submitTrainingResult(TrainingResult trainingResult, JsonRequest request)
	{
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSubmitTrainingResultResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSubmitTrainingResultError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSubmitTrainingResultStFailure));
		request.postRequest(submitTrainingResultUrl, trainingResult.toHashtable());
	}
	
	/// <summary>
	/// The caller's table is posted as given, so it must already hold whatever fields the server
	/// expects.
	/// </summary>
	public static void savePlayerInGameProgress(System.Collections.Hashtable playerSettings, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSavePlayerInGameProgressResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSavePlayerInGameProgressError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSavePlayerInGameProgressStFailure));
		json.postRequest(savePlayerInGameProgressUrl, playerSettings);
	}
	
	/// <summary>
	/// The handlers are added before the body is built. That order is harmless, because nothing is
	/// sent until postRequest runs.
	/// </summary>
	public static void selectPlayerTour(bool isfemaleTour, JsonRequest request)
	{
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSelectPlayerTourResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parseSelectPlayerTourError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseSelectPlayerTourStFailure));
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data["playerId"] = playerId;
		// true selects "womensTour" and false "mensTour".
		data["tourId"] = (!isfemaleTour ? "mensTour" : "womensTour");
		request.postRequest(selectTourUrl, data);
	}
	
	/// <summary>
	/// Reads the "following" path. since follows the same int-cast rule as fetchPlayerTrophies, and
	/// the reply becomes a List of STFriend.
	/// </summary>
	public static void fetchPlayerFollowers(uint since, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parseFetchPlayerFollowersResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFetchPlayerFollowersError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFetchPlayerFollowersStFailure));
		json.getRequest((int)since <= 0 ? fetchFollowedPlayersUrl : string.Format("{0}?since={1}", (object)fetchFollowedPlayersUrl, (object)since));
	}
	
	/// <summary>
	/// Sends one service name with a list of that service's ids. The reply array is parsed into a
	/// List of STFriend.
	/// </summary>
	public static void followPlayers(string serviceId, System.Collections.Generic.List<string> serviceIds, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data["playerId"] = playerId;
		data["service"] = serviceId;
		data["serviceIds"] = serviceIds;
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONArray, Signal1>(parseFollowAPlayerResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseFollowAPlayerError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseFollowAPlayerStFailure));
		json.postRequest(followAplayerUrl, data);
	}
	
	/// <summary>
	/// Base credentials body shared by login and registration. Registration adds an email entry
	/// repeating the login, plus register=true. Each call returns a new table, so its Add calls
	/// cannot meet an existing key.
	/// </summary>
	public static System.Collections.Hashtable jsonStickTennisAuthData(string login, string password, bool isRegistration)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data.Add("method", "garteno");
		data.Add("login", login);
		data.Add("password", password);
		if (isRegistration)
		{
			data.Add("email", login);
			data.Add("register", true);
		}
		return data;
	}
	
	/// <summary>
	/// The Google body carries the method name with the id, display name and email. The stored
	/// playerId is added afterwards by the sender.
	/// </summary>
	public static System.Collections.Hashtable jsonGoogleAuthData(string googleId, string displayName, string email)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data.Add("method", "google");
		data.Add("googleId", googleId);
		data.Add("displayName", displayName);
		data.Add("email", email);
		return data;
	}
	
	/// <summary>
	/// Game Center body: method, id and display name.
	/// </summary>
	public static System.Collections.Hashtable jsonGameCenterData(string gameCenterId, string displayName)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data.Add("method", "gamecenter");
		data.Add("gameCenterId", gameCenterId);
		data.Add("displayName", displayName);
		return data;
	}
	
	/// <summary>
	/// Device body: method and device id only. Both device senders post it without a playerId.
	/// </summary>
	public static System.Collections.Hashtable jsonDeviceData(string deviceId)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data.Add("method", "device");
		data.Add("deviceId", deviceId);
		return data;
	}
	
	/// <summary>
	/// Logs the reply and passes the raw JSONClass to the success signal.
	/// </summary>
	public static void parseSplashResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		UnityEngine.Debug.Log((object)json);
		if (success != null) success.dispatch((object)json);
	}
	
	public static void parseSplashError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (failure != null) failure.dispatch((object)error);
	}
	
	/// <summary>
	/// Dispatches the ToString text of the body's error node. Other body-failure handlers send a
	/// string cast, the node itself or the whole body, so each failure listener must accept the
	/// type its own handler sends.
	/// </summary>
	public static void parseSplashStError(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"].ToString());
	}
	
	/// <summary>
	/// success receives true only when the "sent" value reads exactly "true". Any other value gives
	/// false.
	/// </summary>
	public static void parseResetPasswordResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		UnityEngine.Debug.Log((object)json["sent"]);
		string sent;
		sent = (string)json["sent"];
		if (success != null) success.dispatch((object)(sent == "true"));
	}
	
	public static void parseResetPasswordError(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseResetPasswordStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"].ToString());
	}
	
	/// <summary>
	/// Builds a Hashtable from player id to STFriend. Hashtable.Add throws on a repeated or null
	/// key, so a reply listing one player twice ends in the catch: the error is logged to GAManager
	/// and no signal is dispatched.
	/// </summary>
	public static void parseGetFriendRequestsResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		System.Collections.Hashtable retObj;
		retObj = new System.Collections.Hashtable();
		try
		{
			System.Collections.IEnumerator enumerator;
			for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
			{
				SimpleJSON.JSONClass model;
				STFriend friend;
				object item;
				item = enumerator.Current;
				if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
				model = (SimpleJSON.JSONClass)item;
				friend = STFriend.parseJSON(model);
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
				retObj.Add(friend.player.playerId, friend);
			}
			// The dispatch comes after the loop, so a listener never receives a partly filled
			// table.
			if (success != null) success.dispatch((object)retObj);
		}
		catch (Exception e)
		{
			GAManager.logError(e.ToString());
		}
	}
	
	public static void parseGetFriendRequestsError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseGetFriendRequestsStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		// Passes the error node itself rather than its text.
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Same table-building as parseGetFriendRequestsResponse, with the same duplicate-key rule.
	/// </summary>
	public static void parseFetchPlayerFriendsResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		System.Collections.Hashtable retObj;
		retObj = new System.Collections.Hashtable();
		try
		{
			System.Collections.IEnumerator enumerator;
			for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
			{
				SimpleJSON.JSONClass model;
				STFriend friend;
				object item;
				item = enumerator.Current;
				if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
				model = (SimpleJSON.JSONClass)item;
				friend = STFriend.parseJSON(model);
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
				retObj.Add(friend.player.playerId, friend);
			}
			if (success != null) success.dispatch((object)retObj);
		}
		catch (Exception e)
		{
			GAManager.logError(e.ToString());
			// The error handler is called with a null signal, so it dispatches nothing. Only the
			// GAManager log records the failure.
			parseFetchPlayerFriendsError(e.ToString(), null);
		}
	}
	
	public static void parseFetchPlayerFriendsError(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	/// <summary>
	/// The status is read only when there is a listener. success gets true only for an exact
	/// "success".
	/// </summary>
	public static void parseSaveAvatarResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		if (success != null)
		{
			string status;
			status = (string)json["status"];
			success.dispatch((object)(status == "success"));
		}
	}
	
	public static void parseSaveAvatarError(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseSaveAvatarStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Reply handler for updatePlayerName. Exact "success" gives true.
	/// </summary>
	public static void parseUpdateDisplayNameResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		if (success != null)
		{
			string status;
			status = (string)json["status"];
			success.dispatch((object)(status == "success"));
		}
	}
	
	public static void parseUpdateDisplayNameFailure(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseUpdateDisplayNameStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		// Passes the error node itself, not its text.
		if (failure != null) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Handles online login and registration replies. With no stored id, it adopts the reply's
	/// playerId, builds the paths and dispatches a full STPlayer. With a stored id and a success
	/// signal, it dispatches either a player or a bool, depending on the reply's status.
	/// </summary>
	public static void parseLoginResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		// The achievement is reported before the reply is inspected, for every non-anonymous
		// reply, including status-only ones.
		if (!isAnonymous) App.Instance().storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.welcomeAboard");
		if (string.IsNullOrEmpty(playerId))
		{
			try
			{
				// If reading the id throws, the literal "test" is stored instead, so
				// AddPlayerIdToUrls still has a non-empty id to build paths from.
				playerId = (string)json["playerId"];
			}
			catch (Exception)
			{
				playerId = "test";
			}
			AddPlayerIdToUrls();
			STPlayer player;
			player = STPlayer.parseJSON(json);
			// The flags are copied onto the player and then cleared, so the next login reply does
			// not inherit them.
			player.isAnonymous = isAnonymous;
			player.isGarteNoAccount = isGarteNoAccount;
			isAnonymous = false;
			isGarteNoAccount = false;
			// The player and its avatar have just come from the server, so both are marked as not
			// needing sync.
			player.syncRequired = false;
			if (!RuntimeServices.EqualityOperator((object)player.avatar, (object)null)) player.avatar.syncRequired = false;
			try
			{
				// The purchases are handed to the purchase store. Any exception there, including
				// from the cast, is swallowed so the login still completes.
				App.Instance().storeManager.purchaseStore.saveUserSegment((SimpleJSON.JSONArray)(object)json["purchases"]);
			}
			catch (Exception)
			{
			}
			// onLogin's credentials sign-in passes no success signal.
			if (success != null) success.dispatch((object)player);
		}
		else if (!RuntimeServices.EqualityOperator((object)success, (object)null))
		{
			string status;
			status = string.Empty;
			// A missing or empty status means the reply is a full player record. Otherwise it is
			// status-only, and the bool dispatched is whether the status contains "success":
			// "success" gives true, "failed" gives false.
			status = (string)json["status"];
			if (string.IsNullOrEmpty(status))
			{
				STPlayer player;
				player = STPlayer.parseJSON(json);
				// When the server reports a different id, updatePlayerId replaces the stored id
				// and rebuilds every path before the player is dispatched.
				if (player.playerId != playerId) updatePlayerId(player.playerId);
				// Unlike the first-login branch, this branch leaves isAnonymous and
				// isGarteNoAccount set after copying them.
				player.isAnonymous = isAnonymous;
				player.isGarteNoAccount = isGarteNoAccount;
				player.syncRequired = false;
				if (!RuntimeServices.EqualityOperator((object)player.avatar, (object)null)) player.avatar.syncRequired = false;
				try
				{
					App.Instance().storeManager.purchaseStore.saveUserSegment((SimpleJSON.JSONArray)(object)json["purchases"]);
				}
				catch (Exception)
				{
				}
				success.dispatch((object)player);
			}
			else success.dispatch((object)(status.IndexOf("success") > -1));
		}
	}
	
	/// <summary>
	/// Turns a failure string into a localized message and clears both login flags. error must not
	/// be null, because IndexOf is called on it.
	/// </summary>
	public static void parseLoginError(string error, Signal1 failure)
	{
		string errorString;
		if (error.IndexOf("http://www.garteno.com".Substring(7)) > -1) error = StringsStore.Get("internetUnavailableWarning"); else
		{
			// Otherwise the error text is tried as a StringsStore key. If that lookup gives null
			// or empty, the generic serverError text is used; an unknown "timeout" shows
			// serverError's text.
			errorString = StringsStore.Get(error);
			error = !string.IsNullOrEmpty(errorString) ? errorString : StringsStore.Get("serverError");
		}
		isAnonymous = false;
		isGarteNoAccount = false;
		if (failure != null) failure.dispatch((object)error);
	}
	
	/// <summary>
	/// Reply handler for updateFriendShipStatus. Exact "success" gives true.
	/// </summary>
	public static void parseFriendShipStatusResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		if (success != null) success.dispatch((object)((string)json["status"] == "success"));
	}
	
	public static void parseFriendShipStatusError(string error, Signal1 failure)
	{
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseFriendShipStatusStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// The failure signal receives either an STPlayer, when the body has a conflict object
	/// describing an existing player, or the body's error string, so listeners must check which
	/// type they got.
	/// </summary>
	public static void parseLoginStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		string errorStr = null;
		try
		{
			errorStr = (string)error["error"];
			SimpleJSON.JSONClass conflict;
			// The explicit cast throws InvalidCastException if the conflict value is another node
			// type. The catch then dispatches the error string, provided it was read first.
			conflict = (SimpleJSON.JSONClass)(object)error["conflict"];
			if ((SimpleJSON.JSONNode)conflict != (object)null)
			{
				STPlayer foundPlayer;
				foundPlayer = STPlayer.parseJSON(conflict);
				// str keeps the whole error body's text alongside the parsed player.
				foundPlayer.str = error.ToString();
				foundPlayer.isAnonymous = isAnonymous;
				foundPlayer.isGarteNoAccount = isGarteNoAccount;
				if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)foundPlayer);
			}
			else if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)errorStr);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError((object)e);
			// Nothing is dispatched when the exception came from reading the error string itself,
			// because errorStr is still null.
			if (!RuntimeServices.EqualityOperator((object)failure, (object)null) && errorStr != (string)null) failure.dispatch((object)errorStr);
		}
		// Both flags are cleared on every path, including after an exception.
		isAnonymous = false;
		isGarteNoAccount = false;
	}
	
	/// <summary>
	/// Body-failure handler for fetchPlayerFriends. It passes the error node itself.
	/// </summary>
	public static void parseFetchPlayerStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Same player-id table as the friend lists, but with no try. A repeated id makes Add throw out
	/// of the handler, and nothing is dispatched.
	/// </summary>
	public static void parseSearchFriendsResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		System.Collections.Hashtable retObj;
		retObj = new System.Collections.Hashtable();
		UnityEngine.Debug.Log((object)json.ToString());
		System.Collections.IEnumerator enumerator;
		for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
		{
			SimpleJSON.JSONClass model;
			STFriend friend;
			object item;
			item = enumerator.Current;
			if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
			model = (SimpleJSON.JSONClass)item;
			friend = STFriend.parseJSON(model);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
			retObj.Add(friend.player.playerId, friend);
		}
		if (success != null) success.dispatch((object)retObj);
	}
	
	public static void parseSearchFriendsError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseSearchFriendsStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Collects trophies into a List, so duplicates are kept and the order follows the reply array.
	/// </summary>
	public static void parsePlayerTrophiesResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		System.Collections.Generic.List<STTrophy> list;
		list = new System.Collections.Generic.List<STTrophy>();
		System.Collections.IEnumerator enumerator;
		for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
		{
			SimpleJSON.JSONClass model;
			STTrophy trophy;
			object item;
			item = enumerator.Current;
			if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
			model = (SimpleJSON.JSONClass)item;
			trophy = STTrophy.parseJSON(model);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
			list.Add(trophy);
		}
		if (success != null) success.dispatch((object)list);
	}
	
	public static void parsePlayerTrophiesError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parsePlayerTrophiesStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Each array entry becomes a LiveEvent, in reply order.
	/// </summary>
	public static void parsePlayerLiveEventsResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		System.Collections.Generic.List<LiveEvent> retObj;
		retObj = new System.Collections.Generic.List<LiveEvent>();
		System.Collections.IEnumerator enumerator;
		for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
		{
			SimpleJSON.JSONClass model;
			LiveEvent liveEvent;
			object item;
			item = enumerator.Current;
			if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
			model = (SimpleJSON.JSONClass)item;
			liveEvent = LiveEvent.parseJSON(model);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
			retObj.Add(liveEvent);
		}
		if (!RuntimeServices.EqualityOperator((object)success, (object)null)) success.dispatch((object)retObj);
	}
	
	public static void parsePlayerLiveEventsError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	/// <summary>
	/// Registered by both fetchPlayerLiveEvent overloads.
	/// </summary>
	public static void parsePlayerLiveEventStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// A single event object becomes one LiveEvent.
	/// </summary>
	public static void parsePlayerLiveEventResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		LiveEvent retObj;
		retObj = LiveEvent.parseJSON(json);
		if (!RuntimeServices.EqualityOperator((object)success, (object)null)) success.dispatch((object)retObj);
	}
	
	public static void parsePlayerLiveEventError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	/// <summary>
	/// Registered by both fetchPlayerLiveEvents overloads.
	/// </summary>
	public static void parsePlayerLiveEventsStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// The server's reply to a submitted score is parsed back into a LiveEventResult for the
	/// listener.
	/// </summary>
	public static void parseSubmitLiveEventScoreResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		LiveEventResult retObj;
		retObj = LiveEventResult.parseJSON(json);
		if (success != null) success.dispatch((object)retObj);
	}
	
	public static void parseSubmitLiveEventScoreError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseSubmitLiveEventScoreStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		// Dispatches the whole error body, not its error field.
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseForfeitLiveEventResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		// The forfeit reply is passed on as raw JSON without a model.
		if (success != null) success.dispatch((object)json);
	}
	
	public static void parseForfeitLiveEventError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseForfeitLiveEventStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		// Like the score submit, this dispatches the whole error body.
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	/// <summary>
	/// Each entry becomes a LiveEventResult. An empty array dispatches an empty list.
	/// </summary>
	public static void parseFetchLiveEventScoresResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		System.Collections.Generic.List<LiveEventResult> retObj;
		retObj = new System.Collections.Generic.List<LiveEventResult>();
		System.Collections.IEnumerator enumerator;
		for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
		{
			SimpleJSON.JSONClass model;
			LiveEventResult result;
			object item;
			item = enumerator.Current;
			if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
			model = (SimpleJSON.JSONClass)item;
			result = LiveEventResult.parseJSON(model);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
			retObj.Add(result);
		}
		if (success != null) success.dispatch((object)retObj);
	}
	
	public static void parseFetchLiveEventScoresError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseFetchLiveEventScoresStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// The status is logged before the Voucher is dispatched.
	/// </summary>
	public static void parseSubmitLiveEventVoucherResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		Voucher retObj;
		retObj = Voucher.parseJSON(json);
		UnityEngine.Debug.Log((object)retObj.status);
		if (success != null) success.dispatch((object)retObj);
	}
	
	public static void parseSubmitLiveEventVoucherError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseSubmitLiveEventVoucherStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Each entry becomes a TournamentResults, in reply order.
	/// </summary>
	public static void parseFetchTourTournamentResultsResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		System.Collections.Generic.List<TournamentResults> retObj;
		retObj = new System.Collections.Generic.List<TournamentResults>();
		System.Collections.IEnumerator enumerator;
		for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
		{
			SimpleJSON.JSONClass model;
			TournamentResults results;
			object item;
			item = enumerator.Current;
			if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
			model = (SimpleJSON.JSONClass)item;
			results = TournamentResults.parseJSON(model);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
			retObj.Add(results);
		}
		if (success != null) success.dispatch((object)retObj);
	}
	
	public static void parseFetchTourTournamentResultsError(string error, Signal1 failure)
	{
		// Logged as an error, unlike most other string failures, which use Debug.Log.
		UnityEngine.Debug.LogError((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseFetchTourTournamentResultsStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Exact "success" gives true.
	/// </summary>
	public static void parseSubmitTournamentResultResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		if (!RuntimeServices.EqualityOperator((object)success, (object)null))
		{
			string status;
			status = (string)json["status"];
			success.dispatch((object)(status == "success"));
		}
	}
	
	public static void parseSubmitTournamentResultError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseSubmitTournamentResultStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		// Dispatches the whole error body.
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	/// <summary>
	/// The single rank object becomes an STPlayerTourRank.
	/// </summary>
	public static void parseFetchPlayerTourRankResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		STPlayerTourRank retObj;
		retObj = STPlayerTourRank.parseJSON(json);
		if (!RuntimeServices.EqualityOperator((object)success, (object)null)) success.dispatch((object)retObj);
	}
	
	public static void parseFetchPlayerTourRankError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseFetchPlayerTourRankStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// The "tables" reply becomes an STPlayerLocalizedRank.
	/// </summary>
	public static void parseFetchPlayerLocalizedRankResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		STPlayerLocalizedRank retObj;
		retObj = STPlayerLocalizedRank.parseJSON(json);
		if (!RuntimeServices.EqualityOperator((object)success, (object)null)) success.dispatch((object)retObj);
	}
	
	public static void parseFetchPlayerLocalizedRankError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseFetchPlayerLocalizedRankStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Collects into a UnityScript Array rather than a generic List, so listeners receive that
	/// type.
	/// </summary>
	public static void parseFetchTrainingResultsResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		UnityScript.Lang.Array retObj;
		retObj = new UnityScript.Lang.Array();
		System.Collections.IEnumerator enumerator;
		for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
		{
			SimpleJSON.JSONClass model;
			TrainingResult results;
			object item;
			item = enumerator.Current;
			if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
			model = (SimpleJSON.JSONClass)item;
			results = TrainingResult.parseJSON(model);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
			retObj.Add((object)results);
		}
		if (!RuntimeServices.EqualityOperator((object)success, (object)null)) success.dispatch((object)retObj);
	}
	
	public static void parseFetchTrainingResultsError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseFetchTrainingResultsStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	public static void parseSubmitTrainingResultResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		// Matches "success" anywhere in the status node's text, unlike the exact comparisons
		// elsewhere. A status of "success" or "partial success" both give true.
		if (!RuntimeServices.EqualityOperator((object)success, (object)null)) success.dispatch((object)(json["status"].ToString().IndexOf("success") > -1));
	}
	
	public static void parseSubmitTrainingResultError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseSubmitTrainingResultStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Exact "success" gives true.
	/// </summary>
	public static void parseSavePlayerInGameProgressResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		if (!RuntimeServices.EqualityOperator((object)success, (object)null)) success.dispatch((object)((string)json["status"] == "success"));
	}
	
	public static void parseSavePlayerInGameProgressError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error);
	}
	
	public static void parseSavePlayerInGameProgressStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Same body and path as sendDeviceLogin. Only the reply handlers differ.
	/// </summary>
	public static void sendOfflineDeviceLogin(string deviceId, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		isGarteNoAccount = false;
		isAnonymous = true;
		System.Collections.Hashtable data;
		data = jsonDeviceData(deviceId);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseOfflineLoginResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseOfflineLoginError));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseOfflineLoginStFailure));
		json.postRequest(authUrl, data);
	}
	
	/// <summary>
	/// Body pairs the stored playerId with the new name. The reply becomes a bool through
	/// parseUpdateDisplayNameResponse.
	/// </summary>
	public static void updatePlayerName(string updatedDisplayName, Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		System.Collections.Hashtable data;
		data = new System.Collections.Hashtable();
		data.Add("playerId", playerId);
		data.Add("displayName", updatedDisplayName);
		JsonRequest json;
		json = new JsonRequest(success, failure, stFailure);
		((SignalBase)json.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseUpdateDisplayNameResponse));
		((SignalBase)json.jsonRequestFailed).add(new Callback2<string, Signal1>(parseUpdateDisplayNameFailure));
		((SignalBase)json.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseUpdateDisplayNameStFailure));
		json.postRequest(updateDisplayNameUrl, data);
	}
	
	/// <summary>
	/// Same shape as parseLoginResponse, but for the device login. It leaves out the achievement,
	/// isGarteNoAccount and the purchase segment.
	/// </summary>
	public static void parseOfflineLoginResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		App app;
		app = App.Instance();
		if (string.IsNullOrEmpty(playerId))
		{
			try
			{
				playerId = (string)json["playerId"];
			}
			catch (Exception)
			{
				playerId = "test";
			}
			AddPlayerIdToUrls();
			STPlayer player;
			player = STPlayer.parseJSON(json);
			// isAnonymous is copied only when true, so when it is false the player keeps what
			// STPlayer.parseJSON set. The flag is then cleared.
			if (isAnonymous) player.isAnonymous = isAnonymous;
			isAnonymous = false;
			player.syncRequired = false;
			if (!RuntimeServices.EqualityOperator((object)player.avatar, (object)null)) player.avatar.syncRequired = false;
			if (!RuntimeServices.EqualityOperator((object)success, (object)null)) success.dispatch((object)player);
		}
		else if (!RuntimeServices.EqualityOperator((object)success, (object)null))
		{
			// With a stored id, only a status equal to "success" gives true, and no player is
			// parsed, unlike parseLoginResponse.
			string status;
			status = (string)json["status"];
			success.dispatch((object)(status == "success"));
		}
	}
	
	/// <summary>
	/// Clears only isAnonymous and passes the raw error on, with no localization.
	/// </summary>
	public static void parseOfflineLoginError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		isAnonymous = false;
		if (failure != null) failure.dispatch((object)error);
	}
	
	/// <summary>
	/// Dispatches the player of the error body's "conflict" object, not a message; a body without
	/// one gives an empty player, so the failure is still dispatched.
	/// </summary>
	public static void parseOfflineLoginStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		// The flag is cleared first and is not copied onto the player, unlike in
		// parseLoginStFailure.
		isAnonymous = false;
		STPlayer foundPlayer;
		foundPlayer = STPlayer.parseJSON(error["conflict"] as SimpleJSON.JSONClass);
		// str keeps the full error body's text.
		foundPlayer.str = error.ToString();
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)foundPlayer);
	}
	
	/// <summary>
	/// Followers come back as a List of STFriend rather than a table, so repeated players are kept.
	/// </summary>
	public static void parseFetchPlayerFollowersResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		System.Collections.Generic.List<STFriend> retObj;
		retObj = new System.Collections.Generic.List<STFriend>();
		System.Collections.IEnumerator enumerator;
		for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
		{
			SimpleJSON.JSONClass model;
			STFriend follower;
			object item;
			item = enumerator.Current;
			if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
			model = (SimpleJSON.JSONClass)item;
			follower = STFriend.parseJSON(model);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
			retObj.Add(follower);
		}
		if (success != null) success.dispatch((object)retObj);
	}
	
	public static void parseFetchPlayerFollowersError(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseFetchPlayerFollowersStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		// Casts the error node to a string before dispatching.
		if (failure != null) failure.dispatch((object)(string)error["error"]);
	}
	
	/// <summary>
	/// Each followed player in the reply becomes an STFriend, in reply order.
	/// </summary>
	public static void parseFollowAPlayerResponse(SimpleJSON.JSONArray json, Signal1 success)
	{
		System.Collections.Generic.List<STFriend> retObj;
		retObj = new System.Collections.Generic.List<STFriend>();
		System.Collections.IEnumerator enumerator;
		for (enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)json); enumerator.MoveNext(); )
		{
			SimpleJSON.JSONClass model;
			object item;
			item = enumerator.Current;
			if (!(item is SimpleJSON.JSONClass)) item = RuntimeServices.Coerce(item, typeof(SimpleJSON.JSONClass));
			model = (SimpleJSON.JSONClass)item;
			retObj.Add(STFriend.parseJSON(model));
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)model);
		}
		if (success != null) success.dispatch((object)retObj);
	}
	
	public static void parseFollowAPlayerError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseFollowAPlayerStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Exact "success" gives true.
	/// </summary>
	public static void parseSelectPlayerTourResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		if (success != null)
		{
			string status;
			status = (string)json["status"];
			success.dispatch((object)(status == "success"));
		}
	}
	
	public static void parseSelectPlayerTourError(string error, Signal1 failure)
	{
		UnityEngine.Debug.Log((object)error);
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseSelectPlayerTourStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// The avatar has just come from the server, so it is marked as already in sync.
	/// </summary>
	public static void parseFetchAvatarResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		STAvatar retObj;
		retObj = STAvatar.parseJSON(json);
		retObj.syncRequired = false;
		if (success != null) success.dispatch((object)retObj);
	}
	
	public static void parseFetchAvatarError(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseFetchAvatarStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		// Casts the error node to a string.
		if (failure != null) failure.dispatch((object)(string)error["error"]);
	}
	
	/// <summary>
	/// Uses a fixed path, not tied to the stored player id, and takes the user id from the caller.
	/// All six values go into the body unchanged, with isBase64Encoded as a bool.
	/// </summary>
	public static void validatePurchase(string receipt, string store, string signature, string userId, string productId, bool isBase64Encoded, JsonRequest request)
	{
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseValidatePurchaseResponse));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parseValidatePurchaseError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseValidatePurchaseStFailure));
		System.Collections.Hashtable postParameters;
		postParameters = new System.Collections.Hashtable();
		postParameters[(object)"receipt"] = (object)receipt;
		postParameters[(object)"store"] = (object)store;
		postParameters[(object)"signature"] = (object)signature;
		postParameters[(object)"userId"] = (object)userId;
		postParameters[(object)"productId"] = (object)productId;
		postParameters[(object)"isBase64Encoded"] = (object)isBase64Encoded;
		request.postRequest(validatePurchaseUrl, postParameters);
	}
	
	/// <summary>
	/// The status is read before the null check. Exact "success" gives true.
	/// </summary>
	public static void parseValidatePurchaseResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		string status;
		status = (string)json["status"];
		if (success != null) success.dispatch((object)(status == "success"));
	}
	
	public static void parseValidatePurchaseError(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseValidatePurchaseStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error["error"]);
	}
	
	/// <summary>
	/// Fixed path. The five string arguments are posted as they are.
	/// </summary>
	public static void registerPushNotification(string userId, string pushId, string pushService, string appId, string language, JsonRequest request)
	{
		((SignalBase)request.jsonRequestComplete).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseRegisterPushNotification));
		((SignalBase)request.jsonRequestFailed).add(new Callback2<string, Signal1>(parseRegisterPushNotificationError));
		((SignalBase)request.jsonRequestSTFailed).add(new Callback2<SimpleJSON.JSONClass, Signal1>(parseRegisterPushNotificationStFailure));
		System.Collections.Hashtable postParameters;
		postParameters = new System.Collections.Hashtable();
		postParameters["userId"] = userId;
		postParameters["pushId"] = pushId;
		postParameters["pushService"] = pushService;
		postParameters["appId"] = appId;
		postParameters["language"] = language;
		request.postRequest(registerPushNotificationUrl, postParameters);
	}
	
	/// <summary>
	/// Exact "success" gives true.
	/// </summary>
	public static void parseRegisterPushNotification(SimpleJSON.JSONClass json, Signal1 success)
	{
		string status;
		status = (string)json["status"];
		if (success != null) success.dispatch((object)(status == "success"));
	}
	
	public static void parseRegisterPushNotificationError(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	public static void parseRegisterPushNotificationStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error["error"]);
	}

	/// <summary>
	/// Reply handler for savePlayerTokens. Exact "success" gives true.
	/// </summary>
	internal static void parseSaveTokensResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		if (success != null)
		{
			string status;
			status = (string)json["status"];
			success.dispatch((object)(status == "success"));
		}
	}
	
	internal static void parseSaveTokensError(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	internal static void parseSaveTokensStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		// Dispatches the ToString text of the error node, as parseSplashStError does.
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"].ToString());
	}
	
	/// <summary>
	/// Reply handler for savePlayerWildCards. Exact "success" gives true.
	/// </summary>
	internal static void parseSaveWildCardsResponse(SimpleJSON.JSONClass json, Signal1 success)
	{
		if (success != null)
		{
			string status;
			status = (string)json["status"];
			success.dispatch((object)(status == "success"));
		}
	}
	
	internal static void parseSaveWildCardsError(string error, Signal1 failure)
	{
		if (failure != null) failure.dispatch((object)error);
	}
	
	internal static void parseSaveWildCardsStFailure(SimpleJSON.JSONClass error, Signal1 failure)
	{
		// Dispatches the ToString text of the error node.
		if (!RuntimeServices.EqualityOperator((object)failure, (object)null)) failure.dispatch((object)error["error"].ToString());
	}
}
