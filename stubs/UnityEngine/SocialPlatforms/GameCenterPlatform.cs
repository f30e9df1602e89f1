// Stand-in for the Unity engine's UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform: a local platform whose user signs in from the GAME_SOCIAL_USER setting; nothing is sent anywhere.
using System;

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser("Game Center");

		public ILocalUser localUser
		{
			get { return user; }
		}

		// Achievements are only written to the console; the report succeeds for a signed-in user.
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("Game Center: achievement " + achievementID + " " + progress + "%" + (user.authenticated ? "" : " (not signed in)"));
			if (callback != null)
				callback(user.authenticated);
		}

		public static void ResetAllAchievements(Action<bool> callback)
		{
			bool signedIn = Social.localUser.authenticated;
			Console.WriteLine("Game Center: reset achievements" + (signedIn ? "" : " (not signed in)"));
			if (callback != null)
				callback(signedIn);
		}

		public static void ShowDefaultAchievementCompletionBanner(bool value)
		{
		}
	}
}
