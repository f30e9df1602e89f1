// Stand-in for the Soomla Profile SDK's SoomlaProfile: UploadImage posts nothing; it answers failed (not signed in) unless the GAME_SOCIAL_USER setting signs a user in, then started and finished.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Soomla.Profile
{
	public class SoomlaProfile
	{
		public static void UploadImage(Provider provider, string message, string fileName, Texture2D tex2D, string payload = "", object reward = null)
		{
			string id, userName;
			if (!LocalSignIn.TryGet(out id, out userName))
			{
				Console.WriteLine("Soomla Profile: " + provider + " image upload failed (not signed in)");
				if (ProfileEvents.OnSocialActionFailed != null)
					ProfileEvents.OnSocialActionFailed(provider, SocialActionType.UPLOAD_IMAGE, "Not logged in", payload);
				return;
			}
			Console.WriteLine("Soomla Profile: " + provider + " image " + fileName + " \"" + message + "\" for " + id + " (not sent anywhere)");
			if (ProfileEvents.OnSocialActionStarted != null)
				ProfileEvents.OnSocialActionStarted(provider, SocialActionType.UPLOAD_IMAGE, payload);
			if (ProfileEvents.OnSocialActionFinished != null)
				ProfileEvents.OnSocialActionFinished(provider, SocialActionType.UPLOAD_IMAGE, payload);
		}
	}
}
