using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the sign-in services (Facebook, Google Play, Game Center, GarteNo). A subclass signs in
/// with its platform and reports the result code through onLogin; authenticate then sends the
/// platform identity to the game server with successHandler, failure and stfailure (see
/// addListeners), and the reply comes out as onServiceAdded (the player or a bool), onAuthConflict
/// (the other player that owns the identity) or onAuthError (a message). followFriends follows the
/// platform friends that play the game and reports through onFriendsFollowed.
/// </summary>
[Serializable]
public class SocialService
{
	public string id;
	public string name;
	public string loginEmail;

	// Result codes dispatched by onLogin; instance fields, since callers and the Facebook bridge
	// read them through a service instance.
	public int loginSuccess = 1;
	public int loginError = 2;
	public int loginCancelled = 3;

	// Fields and not getters, since some callers join with += and -=.
	public Signal1 onLogin = new Signal1(typeof(int));
	public Signal1 onAuthError = new Signal1(typeof(string));
	public Signal1 onAuthConflict = new Signal1(typeof(STPlayer));
	public Signal1 onServiceAdded = new Signal1(typeof(object));
	public Signal1 onFriendsFollowed = new Signal1(typeof(bool));
	public Signal2 onScreenshotPosted = new Signal2(typeof(string), typeof(bool));

	// Passed to the Server.send...Login calls by the subclasses' authenticate.
	protected Signal1 successHandler = new Signal1(typeof(object));
	protected Signal1 failure = new Signal1(typeof(string));
	protected Signal1 stfailure = new Signal1(typeof(object));

	// Passed to Server.followPlayers by followFriends.
	protected Signal1 followSuccess = new Signal1(typeof(List<STFriend>));
	protected Signal1 followFailure = new Signal1(typeof(string));
	protected Signal1 followStFailure = new Signal1(typeof(object));

	public SocialService()
	{
		followSuccess.add(friendsFollowed);
		followFailure.add(followFriendsFailed);
		followStFailure.add(followFriendsFailed);
	}

	/// <summary>
	/// The generic service is no platform; each subclass hides this with its own answer.
	/// </summary>
	public static bool isSupported()
	{
		return false;
	}

	public virtual bool isLoggedIn()
	{
		return false;
	}

	/// <summary>
	/// Signs in with the platform and dispatches onLogin with loginSuccess, loginError or
	/// loginCancelled. The base has no platform, so it reports an error.
	/// </summary>
	public virtual void login()
	{
		onLogin.dispatch(loginError);
	}

	/// <summary>
	/// Drops the e-mail of the signed-in identity and any server reply still pending.
	/// </summary>
	public virtual void logout()
	{
		removeListeners();
		loginEmail = null;
	}

	/// <summary>
	/// Sends the platform identity to the game server; subclasses call addListeners and then their
	/// Server.send...Login. The base has nothing to send.
	/// </summary>
	public virtual void authenticate()
	{
		onAuthError.dispatch(StringsStore.Get("serviceNotSupportedError"));
	}

	/// <summary>
	/// Fetches the platform friends and hands their ids to followFriends. The base has none.
	/// </summary>
	public virtual void fetchFriends()
	{
		onFriendsFollowed.dispatch(false);
	}

	/// <summary>
	/// Keeps the platform identity in settings after the server accepted it, for the auto-login.
	/// Only the services with an auto-login (Game Center, Google Play) store anything.
	/// </summary>
	public virtual void savePlayerId()
	{
	}

	/// <summary>
	/// Takes the login listeners off: a pending server reply is dropped and the signals the screens
	/// joined are emptied. onScreenshotPosted is left to the screens that joined it.
	/// </summary>
	public virtual void dispose()
	{
		removeListeners();
		onLogin.removeAll();
		onAuthError.removeAll();
		onAuthConflict.removeAll();
		onServiceAdded.removeAll();
		onFriendsFollowed.removeAll();
	}

	/// <summary>
	/// Joins the login reply handlers to successHandler, failure and stfailure before a
	/// Server.send...Login; joining twice is harmless, as the old joins are taken off first.
	/// </summary>
	protected virtual void addListeners()
	{
		removeListeners();
		successHandler.add(stickTennisLoginSuccess);
		failure.add(serverError);
		stfailure.add(stickTennisLoginFailure);
	}

	protected virtual void removeListeners()
	{
		successHandler.remove(stickTennisLoginSuccess);
		failure.remove(serverError);
		stfailure.remove(stickTennisLoginFailure);
	}

	/// <summary>
	/// The server accepted the identity: obj is the player it belongs to, or a bool when it was
	/// added to the current player (true) or refused (false).
	/// </summary>
	protected virtual void stickTennisLoginSuccess(object obj)
	{
		removeListeners();
		onServiceAdded.dispatch(obj);
	}

	/// <summary>
	/// A transport error or a server message: the text goes out through onAuthError.
	/// </summary>
	public virtual void serverError(string error)
	{
		removeListeners();
		onAuthError.dispatch(error);
	}

	/// <summary>
	/// The identity belongs to another player than the current one.
	/// </summary>
	public virtual void stickTennisLoginConflict(STPlayer otherPlayer)
	{
		removeListeners();
		onAuthConflict.dispatch(otherPlayer);
	}

	/// <summary>
	/// A server-reported login failure carries the conflicting player or the error text.
	/// </summary>
	protected virtual void stickTennisLoginFailure(object error)
	{
		if (error is STPlayer)
			stickTennisLoginConflict((STPlayer)error);
		else
			serverError(error == null ? StringsStore.Get("serverError") : error.ToString());
	}

	/// <summary>
	/// Follows the players behind the given ids of this service (player ids for GarteNo). The
	/// players followed are kept in the friends table, and onFriendsFollowed tells whether any
	/// were. With no ids, or no player signed in to the server, nothing is sent.
	/// </summary>
	public virtual void followFriends(List<string> serviceIds)
	{
		if (serviceIds == null || serviceIds.Count == 0 || string.IsNullOrEmpty(Server.playerId))
		{
			onFriendsFollowed.dispatch(false);
			return;
		}
		// A copy, as callers clear their list after the call.
		Server.followPlayers(id, new List<string>(serviceIds), followSuccess, followFailure, followStFailure);
	}

	protected virtual void friendsFollowed(List<STFriend> followed)
	{
		if (followed != null && followed.Count > 0)
		{
			for (int i = 0; i < followed.Count; i++)
				followed[i].following = true;
			App.Instance().storeManager.accountStore.insertFollowedPlayers(followed);
		}
		onFriendsFollowed.dispatch(followed != null && followed.Count > 0);
	}

	protected virtual void followFriendsFailed(object error)
	{
		Debug.Log("followFriends " + id + ": " + error);
		onFriendsFollowed.dispatch(false);
	}
}
