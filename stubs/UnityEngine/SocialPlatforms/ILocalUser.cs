// Stand-in for the Unity engine's UnityEngine.SocialPlatforms.ILocalUser: the signed-in player, sign-in and friends.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
	}
}
