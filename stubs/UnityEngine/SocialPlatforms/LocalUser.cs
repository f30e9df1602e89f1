// The local player behind the social stand-ins (not Unity API): signs in the identity of the GAME_SOCIAL_USER setting, or fails; no service is reached and there are no friends.
using System;

namespace UnityEngine.SocialPlatforms
{
	internal class LocalUser : ILocalUser
	{
		readonly string platformName;
		bool signedIn;
		string userId = "";
		string displayName = "";

		public LocalUser(string platformName)
		{
			this.platformName = platformName;
		}

		public string id
		{
			get { return userId; }
		}

		public string userName
		{
			get { return displayName; }
		}

		public bool authenticated
		{
			get { return signedIn; }
		}

		public IUserProfile[] friends
		{
			get { return new IUserProfile[0]; }
		}

		public void Authenticate(Action<bool> callback)
		{
			string newId, newName;
			signedIn = LocalSignIn.TryGet(out newId, out newName);
			userId = signedIn ? newId : "";
			displayName = signedIn ? newName : "";
			Console.WriteLine(platformName + ": " + (signedIn ? "signed in as " + userId + " (" + displayName + ")" : "not signed in (no " + LocalSignIn.Variable + ")"));
			if (callback != null)
				callback(signedIn);
		}

		// The friend list is always empty; loading it succeeds only for a signed-in user.
		public void LoadFriends(Action<bool> callback)
		{
			if (callback != null)
				callback(signedIn);
		}

		public override string ToString()
		{
			return userId + " " + displayName;
		}
	}
}
