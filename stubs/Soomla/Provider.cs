// Stand-in for the Soomla Profile SDK's Provider: the social network named by a post (only Twitter is used).
namespace Soomla.Profile
{
	public sealed class Provider
	{
		public static readonly Provider TWITTER = new Provider("twitter");

		readonly string id;

		Provider(string id)
		{
			this.id = id;
		}

		public override string ToString()
		{
			return id;
		}
	}
}
