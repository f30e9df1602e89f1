using System;
using UnityEngine;

/// <summary>
/// Sits on the "Facebook" object beside the Facebook bridge and holds the permissions the player
/// has granted (the bridge sets publishActionsGranted and userFriendsGranted). getPermissionRequired
/// picks the permission a scene needs: the friends screen follows Facebook friends, the sign-in
/// screens need only the basic login, and the other screens that reach Facebook post screenshots.
/// FacebookService counts a player without that permission as logged out there.
/// </summary>
[Serializable]
public class RequiredFBPermissions : MonoBehaviour
{
	public enum PermissionTypes
	{
		None,
		UserFriends,
		Publish
	}

	public bool publishActionsGranted;
	public bool userFriendsGranted;
	public PermissionTypes requiredPermission = PermissionTypes.None;

	// Scenes where Facebook is only used to sign in.
	private static readonly string[] loginScenes = new string[] {
		"AnonymousLogin", "Login", "TourSelectionMenu", "ChangeTourMenu", "Gartenologin", "GartenoCreateAccount", "Splash", "0Splash"
	};

	// Scenes that follow Facebook friends.
	private static readonly string[] friendsScenes = new string[] {
		"FriendsScene"
	};

	/// <summary>
	/// Sets requiredPermission for the named scene.
	/// </summary>
	public virtual void getPermissionRequired(string sceneName)
	{
		if (Array.IndexOf(friendsScenes, sceneName) >= 0)
			requiredPermission = PermissionTypes.UserFriends;
		else if (Array.IndexOf(loginScenes, sceneName) >= 0)
			requiredPermission = PermissionTypes.None;
		else
			requiredPermission = PermissionTypes.Publish;
	}
}
