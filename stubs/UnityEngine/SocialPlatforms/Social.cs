// Stand-in for the Unity engine's Social: the active platform's local user and achievement reports (the Game Center stand-in).
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform platform;

		static ISocialPlatform Active
		{
			get
			{
				if (platform == null)
					platform = new GameCenterPlatform();
				return platform;
			}
		}

		internal static void Reset()
		{
			platform = null;
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}
	}
}
