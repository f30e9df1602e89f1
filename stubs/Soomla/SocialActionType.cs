// Stand-in for the Soomla Profile SDK's SocialActionType: which social action an event reports.
namespace Soomla.Profile
{
	public enum SocialActionType
	{
		UPLOAD_IMAGE
	}
}
