// The stand-ins' own reset (not Unity API): clears the static state of the components and SDK stand-ins, for Host.Reset.
namespace UnityEngine
{
	internal static class StandInState
	{
		internal static void Reset()
		{
			RenderTexture.Reset();
			Social.Reset();
			GooglePlayGames.PlayGamesPlatform.Reset();
			Unibiller.Reset();
			MoPubInterstitial.Reset();
			Soomla.Profile.ProfileEvents.Reset();
			tk2dSystem.Reset();
		}
	}
}
