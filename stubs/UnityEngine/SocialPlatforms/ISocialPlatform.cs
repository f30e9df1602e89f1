// Stand-in for the Unity engine's UnityEngine.SocialPlatforms.ISocialPlatform: the members the game reaches on a platform.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}
}
