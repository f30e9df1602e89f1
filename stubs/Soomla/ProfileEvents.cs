// Stand-in for the Soomla Profile SDK's ProfileEvents: the social-action handlers, static delegate fields the game assigns.
using System;

namespace Soomla.Profile
{
	public class ProfileEvents
	{
		public static Action<Provider, SocialActionType, string> OnSocialActionStarted;
		public static Action<Provider, SocialActionType, string> OnSocialActionFinished;
		public static Action<Provider, SocialActionType, string> OnSocialActionCancelled;
		public static Action<Provider, SocialActionType, string, string> OnSocialActionFailed;

		internal static void Reset()
		{
			OnSocialActionStarted = null;
			OnSocialActionFinished = null;
			OnSocialActionCancelled = null;
			OnSocialActionFailed = null;
		}
	}
}
