using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's own e-mail account ("GarteNo") and its friends. login opens the Gartenologin view,
/// whose controllers (sign in, create account, reset password) talk to the server themselves and
/// hand the outcome back here: onLoginSuccess, stickTennisLoginConflict or serverError. A conflict
/// is kept and comes out of authenticate as onAuthConflict, which is how SocialController shows
/// its conflict popup. onPostLogin tells a waiting SocialController that the login screen is done.
/// The followed players come from Server.fetchPlayerFollowers (only those followed since the last
/// fetch, whose time is kept in the "friendsListDownloaded" setting), go into the friends table,
/// and the whole followed list is handed out through onFriendsListReceived.
/// </summary>
[Serializable]
public class GarteNoService : SocialService
{
	// A new fetch waits this long after the last one unless it is forced.
	private readonly uint fetchFollowersAfterSeconds = 300; /* five mins */
	// A fetch with no reply after this long no longer blocks the next one.
	private readonly uint followersFetchTimeoutSeconds = 60;

	private StoreManager storeManager;
	private STPlayer conflictPlayer;
	private uint followersFetchStarted;
	private bool fetchingFollowers;
	// The player the kept fetch time belongs to (unknown until the first fetch of this run).
	private string followersPlayerId;

	readonly Signal0 _onPostLogin = new Signal0();
	public virtual Signal0 onPostLogin { get { return _onPostLogin; } }

	public event Action<List<STFriend>> onFriendsListReceived;

	public GarteNoService(StoreManager storeManager)
	{
		this.storeManager = storeManager;
		id = "garteno";
		name = "GarteNo";
	}

	public static new bool isSupported()
	{
		return true;
	}

	/// <summary>
	/// The stored player has a GarteNo account.
	/// </summary>
	public override bool isLoggedIn()
	{
		PlayerAccount player = storeManager.accountStore != null ? storeManager.accountStore.retrievePlayer() : null;
		return player != null && player.isGarteNoAccount;
	}

	/// <summary>
	/// Opens the login view; the outcome comes back from its controller.
	/// </summary>
	public override void login()
	{
		conflictPlayer = null;
		Server.login();
	}

	/// <summary>
	/// The login view already asked the server: a conflict it found is handed out now, otherwise
	/// the account is in place.
	/// </summary>
	public override void authenticate()
	{
		if (conflictPlayer != null)
		{
			STPlayer otherPlayer = conflictPlayer;
			conflictPlayer = null;
			onAuthConflict.dispatch(otherPlayer);
		}
		else
			onServiceAdded.dispatch(true);
	}

	/// <summary>
	/// A declined conflict: the GarteNo identity of the login view is forgotten.
	/// </summary>
	public override void logout()
	{
		conflictPlayer = null;
		base.logout();
	}

	/// <summary>
	/// The login view's sign-in was added to the current player (no other player came back): the
	/// player is marked as a GarteNo account here, as the SocialController that would do it has
	/// already been released by onPostLogin.
	/// </summary>
	public virtual void onLoginSuccess()
	{
		conflictPlayer = null;
		markGarteNoAccount();
		onLogin.dispatch(loginSuccess);
	}

	/// <summary>
	/// The login view's sign-in belongs to another player. It is kept for authenticate, and
	/// onLogin(loginSuccess) lets the waiting SocialController go on to it.
	/// </summary>
	public override void stickTennisLoginConflict(STPlayer otherPlayer)
	{
		conflictPlayer = otherPlayer;
		onLogin.dispatch(loginSuccess);
	}

	/// <summary>
	/// The login view has shown the message and stays open for another try.
	/// </summary>
	public override void serverError(string error)
	{
		logLogin(loginError);
		base.serverError(error);
	}

	/// <summary>
	/// After signing in as the conflicting player (ConflictPopup), that player is the GarteNo one.
	/// </summary>
	public override void savePlayerId()
	{
		markGarteNoAccount();
	}

	/// <summary>
	/// Logs a login outcome (one of the login codes) to analytics.
	/// </summary>
	public virtual void logLogin(int result)
	{
		string outcome = result == loginSuccess ? "success" : result == loginError ? "error" : "cancelled";
		Boo.Lang.Hash parameters = new Boo.Lang.Hash();
		parameters.Add("Result", outcome);
		FlurryManager.logEvent("GarteNo_login", parameters);
	}

	/// <summary>
	/// The login listeners go; a followers fetch in flight and its onFriendsListReceived listeners
	/// stay, as the friends screen starts its fetch before it disposes the login handlers.
	/// </summary>
	public override void dispose()
	{
		conflictPlayer = null;
		base.dispose();
	}

	/// <summary>
	/// The next fetch asks for all followed players again.
	/// </summary>
	public virtual void resetFetchFollowersTimeStamp()
	{
		storeManager.settingsStore.store("friendsListDownloaded", 0);
	}

	public virtual void fetchFollowedFriends()
	{
		fetchFollowedFriends(false);
	}

	/// <summary>
	/// Brings the followed players up to date and hands the stored list out through
	/// onFriendsListReceived. Without force the server is asked at most every five minutes. Offline,
	/// or with no player on the server, the stored list is handed out at once. A fetch already
	/// running answers for this call too.
	/// </summary>
	public virtual void fetchFollowedFriends(bool force)
	{
		bool samePlayer = followersPlayerId == Server.playerId;
		if (fetchingFollowers && samePlayer && !timestamp.secondsPassedSince(followersFetchTimeoutSeconds, followersFetchStarted))
			return;
		fetchingFollowers = false;
		if (!NetAvailabiltyService.isAvailable || string.IsNullOrEmpty(Server.playerId)
			|| (!force && samePlayer && !timestamp.secondsPassedSince(fetchFollowersAfterSeconds, followersFetchStarted)))
		{
			friendsListReceived();
			return;
		}
		// Another player's fetch time would leave out this player's older follows.
		if (followersPlayerId != null && !samePlayer)
			resetFetchFollowersTimeStamp();
		string playerId = Server.playerId;
		followersPlayerId = playerId;
		fetchingFollowers = true;
		followersFetchStarted = timestamp.now();
		// Taken before the request, so players followed while it runs come again next time.
		uint fetchTime = followersFetchStarted;
		// Signals per request, so a reply knows the player it was asked for.
		Signal1 fetchSuccess = new Signal1(typeof(List<STFriend>));
		Signal1 fetchFailure = new Signal1(typeof(string));
		Signal1 fetchStFailure = new Signal1(typeof(object));
		fetchSuccess.add(new Action<List<STFriend>>(delegate(List<STFriend> followers) { followersReceived(followers, playerId, fetchTime); }));
		fetchFailure.add(new Action<object>(delegate(object error) { followersFetchFailed(error, playerId); }));
		fetchStFailure.add(new Action<object>(delegate(object error) { followersFetchFailed(error, playerId); }));
		Server.fetchPlayerFollowers((uint)storeManager.settingsStore.retrieve("friendsListDownloaded"), fetchSuccess, fetchFailure, fetchStFailure);
	}

	/// <summary>
	/// A reply for a player who is no longer the signed-in one is dropped.
	/// </summary>
	private void followersReceived(List<STFriend> followers, string playerId, uint fetchTime)
	{
		if (playerId != Server.playerId || playerId != followersPlayerId)
			return;
		fetchingFollowers = false;
		if (followers != null && followers.Count > 0)
			storeManager.accountStore.insertFollowedPlayers(followers);
		storeManager.settingsStore.store("friendsListDownloaded", fetchTime);
		friendsListReceived();
	}

	private void followersFetchFailed(object error, string playerId)
	{
		Debug.Log("fetchFollowedFriends: " + error);
		if (playerId != Server.playerId || playerId != followersPlayerId)
			return;
		fetchingFollowers = false;
		// A failed fetch may be retried at once.
		followersFetchStarted = 0;
		friendsListReceived();
	}

	private void friendsListReceived()
	{
		List<STFriend> following = storeManager.accountStore.loadFollowedPlayers();
		if (onFriendsListReceived != null)
			onFriendsListReceived(following != null ? following : new List<STFriend>());
	}

	/// <summary>
	/// Marks the stored player as a GarteNo account; an anonymous player stops being anonymous.
	/// </summary>
	private void markGarteNoAccount()
	{
		PlayerAccount player = storeManager.accountStore.retrievePlayer();
		if (player != null && player.isAnonymous)
			storeManager.accountStore.markPlayerOfflineAnonymous(false, false, true);
		else
			storeManager.accountStore.updatePlayerGarteNoStatus(true);
	}
}
