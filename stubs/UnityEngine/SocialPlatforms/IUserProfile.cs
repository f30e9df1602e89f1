// Stand-in for the Unity engine's UnityEngine.SocialPlatforms.IUserProfile: a player's id and name.
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}
}
