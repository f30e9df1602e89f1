/*
 * Signs in through Unity's Social API on Game Center and reports the outcome on onLogin with the
 * shared success and error codes. authenticate then sends the local user's id and name to the game
 * server. After the server succeeds, the id and display name are saved in settings. Friends are
 * loaded from the local user, and their ids are passed to followFriends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

[Serializable]
public class GameCenterService : SocialService
{
	public GameCenterService ()
	{
		this.name = "Game Center";
		this.id = "gamecenter";
	}

	public static new bool isSupported ()
	{
		return false;
	}

	public override bool isLoggedIn ()
	{
        return Social.localUser.authenticated;
    }

	public virtual string playerId {
		get { return Social.localUser.id; }
	}

	public virtual string userDisplayName {
		get { return Social.localUser.userName; }
	}

	public override void login ()
	{
		// Turns on the built-in banner shown when an achievement completes.
		GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
		Social.localUser.Authenticate(delegate (bool success) {
			if (success) {
				onLogin.dispatch(loginSuccess);
			}
			else {
				onLogin.dispatch(loginError);
			}
		});
    }

	public override void logout ()
	{
		base.logout();
	}

	public override void authenticate ()
	{
		addListeners();
		// The user name doubles as loginEmail for the shared login flow.
		loginEmail = Social.localUser.userName;
		Server.sendGameCenterLogin(Social.localUser.id, Social.localUser.userName, successHandler, failure, stfailure);
	}

	public override void fetchFriends ()
	{
		Social.localUser.LoadFriends(HandleFriendsLoaded);
	}
    
	/// <summary>
	/// Builds the id list from whatever friends the local user holds; an empty list is passed on
	/// unchanged.
	/// </summary>
	void HandleFriendsLoaded (bool success)
	{
		string s = "GC:";
		List<string> gcFriends = new List<string>();
        IUserProfile up;
        foreach (IUserProfile p in Social.localUser.friends)
        {
			gcFriends.Add(p.id);
			s += p.ToString();
         }
		followFriends(gcFriends);
	}

	public override void dispose ()
	{
		base.dispose();
	}
    
	protected override void stickTennisLoginSuccess(object obj)
    {
        base.stickTennisLoginSuccess(obj);
		// Runs only after the base success handler has finished.
		savePlayerId();
    }

	public override void savePlayerId ()
	{
		App.Instance().storeManager.settingsStore.storeString("gcLoginId", playerId);
		App.Instance().storeManager.settingsStore.storeString("gcLoginName", userDisplayName);
	}
}
