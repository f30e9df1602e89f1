// Stand-in for the Unity engine's Collider: the enabled flag the game switches (no physics runs).
namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}
}
