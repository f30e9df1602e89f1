/*
 * Connects the shared social-service flow to a Facebook helper GameObject loaded from Resources,
 * and drives that helper only through Unity SendMessage calls. Before most requests it hands
 * itself to a callback-registration message, so the helper can answer through the public response
 * methods and logoutCallBack. Login state is held in isPlayerloggedIn and mirrored in the settings
 * store under isFacebookLogin, so it survives restarts. Logout sets facebookLogoutInProgress, and
 * the next login response clears it. Screenshot posting holds one popup and one captured texture
 * at a time; both are released when the post finishes or is declined.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class FacebookService : SocialService
{
	/// <summary>
	/// Created lazily by the facebookService property, and every other member reaches the helper
	/// through that property.
	/// </summary>
	GameObject _facebookService;
	bool isPlayerloggedIn;
	RequiredFBPermissions fbPermissions;
	FacebookPostPopup facebookPostPopup;
	Texture2D screenshot;
	SettingsStore settingsStore;

	public FacebookService (SettingsStore settingsStore)
	{
		this.id = "facebook";
		this.name = "Facebook";
		this.settingsStore = settingsStore;
		// Restores the state that authenticateLoginResponse and logoutCallBack persisted; any
		// stored value other than 1 counts as logged out.
		this.isPlayerloggedIn = settingsStore.retrieve("isFacebookLogin") == 1;
	}
	
	GameObject facebookService {
		get {
			// Unity's bool check on a GameObject is false both for null and for a destroyed
			// object, so a destroyed helper is recreated here.
			if (!_facebookService) {
				_facebookService = (GameObject)MonoBehaviour.Instantiate(((GameObject)Resources.Load("Facebook", typeof(GameObject))));
				MonoBehaviour.DontDestroyOnLoad(_facebookService);
				fbPermissions = _facebookService.GetComponent<RequiredFBPermissions>();
				// Registers this service for the helper's logout callbacks as soon as the helper
				// exists.
				_facebookService.SendMessage("onLogOutCallBack", this);	
			}
			return _facebookService;
		}
	}

	public static new bool isSupported ()
	{
		return true;
	}

	public override bool isLoggedIn ()
	{
		// Reading the property creates the helper if needed, so fbPermissions is assigned before
		// it is used below.
		if (facebookService) {
			// The required permission depends on the current scene name. In scenes that need
			// friends or publish permission, the user also needs that permission granted; in other
			// scenes the login flag alone decides.
			fbPermissions.getPermissionRequired(Application.loadedLevelName);
			if (fbPermissions.requiredPermission == RequiredFBPermissions.PermissionTypes.UserFriends) {
				return isPlayerloggedIn && fbPermissions.userFriendsGranted;		
			}
			else if (fbPermissions.requiredPermission == RequiredFBPermissions.PermissionTypes.Publish) {
				return isPlayerloggedIn && fbPermissions.publishActionsGranted;
			}
		}
		return isPlayerloggedIn;
	}

	public override void login ()
	{
		facebookService.SendMessage("onLoginCallback", this);
        Dictionary<string, string> @params = new Dictionary<string, string>();
        @params["screen"] = Application.loadedLevelName;
        // The flag goes to the helper as a string, for example "1" right after logout and "0" once
        // a login response has cleared it.
        @params["logout"] = settingsStore.retrieve("facebookLogoutInProgress").ToString();
        facebookService.SendMessage("login", @params);
	}

	public override void logout ()
	{
		// Acts only when logged in, so a repeated logout call does nothing.
		if (isPlayerloggedIn) {
			settingsStore.store("facebookLogoutInProgress", 1);
			facebookService.SendMessage("onLogOutCallBack", this);
			facebookService.SendMessage("LogOut");
			isPlayerloggedIn = false;
			base.logout();
		}
    }

    public virtual void logoutCallBack (bool loggedOut)
    {
        // Clears the persisted flag too. logout only resets the in-memory flag.
        settingsStore.store("isFacebookLogin", 0);
        isPlayerloggedIn = false;
	}

	public virtual void authenticateLoginResponse (int result)
	{
        // Any login response ends the logout-in-progress state, whether it succeeded or not.
        settingsStore.store("facebookLogoutInProgress", 0);
		// isFacebookLogin is stored as 1 only when the result is loginSuccess, matching the
		// in-memory flag.
		settingsStore.store("isFacebookLogin", result == loginSuccess ? 1 : 0);
		isPlayerloggedIn = result == loginSuccess;
		onLogin.dispatch(result);
	}

	public virtual void fetchFriendsResponse (List<object> friendsList)
	{
		// A null list is treated as the friends permission being refused.
		if (friendsList != null) {
			List<string> stickTennisFriends = new List<string>();
			for (int i = 0; i < friendsList.Count; i++) {
				// Each entry is turned into a string with ToString before followFriends receives
				// the list.
				stickTennisFriends.Add(friendsList[i].ToString());
			}
			friendsList.Clear();
			friendsList = null;
			followFriends(stickTennisFriends);
		}
		else {
			App.Instance().messagePopup.show(StringsStore.Get("FBFriendsPermissionsNotGranted"));
			onFriendsFollowed.dispatch(false);
		}
	}

	public virtual void screenshotPostedResponse (string error)
	{
		// The popup and the texture are released first, whatever the result.
		removePostingHandlers();
		disposeScreenShot();
		if (!string.IsNullOrEmpty(error)) {
			if (error == "FBPublishPermissionsNotGranted") {
				App.Instance().messagePopup.show(StringsStore.Get("FBPublishPermissionsNotGranted"));
			}
			else {
				App.Instance().messagePopup.show(StringsStore.Get("cannotPostScreenshot"));
			}
		}
		// Listeners get the error text and false; declining in onPostPopupDismissed sends null and
		// true instead.
		onScreenshotPosted.dispatch(error, false);
	}

	public override void authenticate ()
	{
        Hashtable fbLoginDetails = new Hashtable();
        List<string> playerDetails = new List<string>();
		// SendMessage runs the receiver synchronously. The helper must therefore fill
		// playerDetails with id, first name, last name and email, in that order, before this call
		// returns, or the indexing below throws.
		facebookService.SendMessage("SetPlayerData", playerDetails);
        fbLoginDetails.Add("facebookId", playerDetails[0]);
        fbLoginDetails.Add("firstName", playerDetails[1]);
        fbLoginDetails.Add("lastName", playerDetails[2]);
		fbLoginDetails.Add("email", playerDetails[3]);
        loginEmail = playerDetails[3];

		addListeners();
        Server.sendFacebookLogin(fbLoginDetails, successHandler, failure, stfailure);
	}

	public override void fetchFriends ()
	{
		facebookService.SendMessage("onFriendsCallback", this);
		facebookService.SendMessage("fetchFriends");
	}

	public virtual void takeScreenshotAndPostToFB ()
	{
		facebookService.SendMessage("onScreenshotPostedCallback", this);
		facebookService.SendMessage("TakeScreenshotAndPost");
	}

	public virtual bool canPostScreenshotToFB ()
	{
		// fbPermissions is only set once the helper exists, so it must have been created first.
		// When permission is missing, this also shows the message as a side effect.
		if (!fbPermissions.publishActionsGranted) {
			App.Instance().messagePopup.show(StringsStore.Get("FBPublishPermissionsNotGranted"));
		}
		return fbPermissions.publishActionsGranted;
	}

	public virtual void postScreenshotToFB (string message, string url, string callbackGameObjectName, string callbackMethodName)
	{
		// Only one post popup at a time; a second call while it is open does nothing.
		if (facebookPostPopup == null) {
			// The texture stays in a field until the helper answers or the user declines, and
			// disposeScreenShot then destroys it.
			screenshot = ScreenCaptureService.Capture();
			facebookPostPopup = FacebookPostPopup.create(message, screenshot);
			facebookPostPopup.dismissed.add(onPostPopupDismissed);
			facebookPostPopup.show();
		}
	}

	void onPostPopupDismissed (bool postPicture, string updatedMessage)
	{
		if (facebookPostPopup != null) {
			// Unhooks the handler first; the popup itself is disposed later, in
			// removePostingHandlers.
			facebookPostPopup.dismissed.remove(onPostPopupDismissed);
		}
		if (postPicture) {
			// On the posting path, the popup and texture stay alive until the helper answers
			// through screenshotPostedResponse.
			facebookService.SendMessage("onScreenshotPostedCallback", this);

			Dictionary<string, object> facebookData = new Dictionary<string, object>();
			facebookData["message"] = updatedMessage;
			facebookData["url"] = null;
			facebookData["screenshot"] = screenshot;

			facebookService.SendMessage("TakeScreenshotAndPost", facebookData);
		}
		else {
			disposeScreenShot();
			removePostingHandlers();
			onScreenshotPosted.dispatch(null, true);
		}
	}

	void removePostingHandlers ()
	{
		if (facebookPostPopup != null) {
			facebookPostPopup.dismissed.remove(onPostPopupDismissed);
			facebookPostPopup.dispose();
			facebookPostPopup = null;
		}
	}

	void disposeScreenShot ()
	{
		// A Texture2D is a Unity object, so it must be freed with Destroy.
		if (screenshot) {
			GameObject.Destroy(screenshot);
			screenshot = null;
		}
	}

	public override void dispose ()
	{
		base.dispose();
		removePostingHandlers();
		disposeScreenShot();
	}

	public virtual void fetchPermissions ()
	{
		facebookService.SendMessage("getPermissions");
	}

	public virtual void requestPublishPermissions ()
	{
		facebookService.SendMessage("requestPublishPermissions");
	}

	public virtual void requestUserFriendsPermissions ()
	{
		facebookService.SendMessage("requestUserFriendsPermissions");
	}
}
