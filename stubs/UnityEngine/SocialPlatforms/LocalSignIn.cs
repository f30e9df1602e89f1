// The stand-ins' shared sign-in setting (not Unity API): GAME_SOCIAL_USER = "id:name" signs that one local identity in to every social stand-in; unset = nobody signs in.
using System;

namespace UnityEngine.SocialPlatforms
{
	internal static class LocalSignIn
	{
		public const string Variable = "GAME_SOCIAL_USER";

		// Read at each sign-in, so a test may set or clear the variable between calls.
		public static bool TryGet(out string id, out string userName)
		{
			id = userName = null;
			string value = Environment.GetEnvironmentVariable(Variable);
			if (string.IsNullOrWhiteSpace(value))
				return false;
			value = value.Trim();
			int colon = value.IndexOf(':');
			if (colon < 0)
			{
				id = userName = value;
			}
			else
			{
				id = value.Substring(0, colon).Trim();
				userName = value.Substring(colon + 1).Trim();
				if (id.Length == 0)
					id = userName;
				if (userName.Length == 0)
					userName = id;
			}
			return id.Length > 0;
		}
	}
}
