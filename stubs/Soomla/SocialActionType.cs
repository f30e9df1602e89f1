// Stand-in for the Soomla Profile SDK's SocialActionType: which social action an event reports.
namespace Soomla.Profile
{
	public enum SocialActionType
	{
		UPDATE_STATUS,
		UPDATE_STORY,
		UPLOAD_IMAGE
	}
}
