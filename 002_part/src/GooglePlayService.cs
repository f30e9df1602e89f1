/*
 * Signs in to Google Play Games through PlayGamesPlatform.Instance and reports the outcome on
 * onLogin. Both login and AuthenticateResponse dispatch the shared codes, but only
 * AuthenticateResponse also records the result in loginStatus. authenticate sends the local user's
 * id and name to the game server, with an empty third argument. After the server succeeds, the id
 * and display name are stored in settings under gpg keys.
 */
using System;
using GooglePlayGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

[Serializable]
public class GooglePlayService : SocialService
{
	public GooglePlayGames.PlayGamesPlatform gpgPlatform;
	public int loginStatus;
	
	public GooglePlayService ()
	{
		// Stays loginCancelled until AuthenticateResponse sets it; login does not change it.
		loginStatus = loginCancelled;
		gpgPlatform = GooglePlayGames.PlayGamesPlatform.Instance;
		name = "Google+";
		id = "google";
	}
    
	public static new bool isSupported ()
	{
		return true;
	}

	public override void login ()
	{
		gpgPlatform.Authenticate((bool success) => {
			if (success) {
				onLogin.dispatch(loginSuccess);
			}
			else {
				onLogin.dispatch(loginError);
			}
		});
    }

	public override bool isLoggedIn ()
	{
        return gpgPlatform.IsAuthenticated();
    }

	public virtual string playerId {
		get { return gpgPlatform.localUser.id; }
	}

	public virtual void showAchievments ()
	{
		gpgPlatform.ShowAchievementsUI();
	}

	public virtual string userDisplayName {
		get { return gpgPlatform.localUser.userName; }
	}
	
    public override void logout ()
    {
    	base.logout();
    }

    public override void authenticate ()
    {
		addListeners();
		// The user name is also kept as loginEmail for the shared login flow.
		loginEmail = gpgPlatform.localUser.userName;
        Server.sendGoogleLogin(gpgPlatform.localUser.id, gpgPlatform.localUser.userName, string.Empty, successHandler, failure, stfailure);
    }

	public virtual void AuthenticateResponse (bool success)
	{
		if (success) {
			// loginStatus is set before dispatching, so listeners already see the new value.
			loginStatus = loginSuccess;	
			onLogin.dispatch(loginSuccess);
		}
		else {
			loginStatus = loginError;
			onLogin.dispatch(loginError);
		}
	}

	public override void fetchFriends ()
	{
		gpgPlatform.localUser.LoadFriends(HandleFriendsLoaded);
	}
    
	/// <summary>
	/// Every friend id is collected, whatever the success flag says, and then handed to
	/// followFriends.
	/// </summary>
	void HandleFriendsLoaded (bool success)
	{
		string s = "GPG:";
		List<string> gpgFriends = new List<string>();
        IUserProfile up;
        foreach (IUserProfile p in gpgPlatform.localUser.friends)
        {
			gpgFriends.Add(p.id);
			s += p.ToString();
         }
		followFriends(gpgFriends);
	}

	public override void dispose ()
	{
		base.dispose();
	}
    
	protected override void stickTennisLoginSuccess(object obj)
    {
        base.stickTennisLoginSuccess(obj);
		savePlayerId();
    }

	public override void savePlayerId ()
	{
		App.Instance().storeManager.settingsStore.storeString("gpgLoginId", playerId);
		App.Instance().storeManager.settingsStore.storeString("gpgLoginName", userDisplayName);
	}
}
