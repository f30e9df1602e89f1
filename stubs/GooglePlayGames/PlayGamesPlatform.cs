// Stand-in for the Google Play Games plug-in's PlayGamesPlatform: a local platform whose user signs in from the GAME_SOCIAL_USER setting; nothing is sent anywhere.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		readonly LocalUser user = new LocalUser("Google Play Games");

		PlayGamesPlatform()
		{
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		internal static void Reset()
		{
			instance = null;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void Authenticate(Action<bool> callback)
		{
			user.Authenticate(callback);
		}

		public bool IsAuthenticated()
		{
			return user.authenticated;
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("Google Play Games: achievements UI (not shown by the stand-in)");
		}

		// Achievements are only written to the console; the report succeeds for a signed-in user.
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("Google Play Games: achievement " + achievementID + " " + progress + "%" + (user.authenticated ? "" : " (not signed in)"));
			if (callback != null)
				callback(user.authenticated);
		}
	}
}
