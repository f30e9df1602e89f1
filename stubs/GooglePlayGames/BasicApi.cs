// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi and .BasicApi.SavedGame namespaces, which GooglePlayService imports without using a member; one enum each keeps them present.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		Success = 0
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1
	}
}
