// Stand-in for the Unity engine's BoxCollider: keeps the box centre and size the game sets and reads.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		Vector3 boxCenter;
		Vector3 boxSize = new Vector3(1f, 1f, 1f);

		public Vector3 center
		{
			get { return boxCenter; }
			set { boxCenter = value; }
		}

		public Vector3 size
		{
			get { return boxSize; }
			set { boxSize = value; }
		}
	}
}
