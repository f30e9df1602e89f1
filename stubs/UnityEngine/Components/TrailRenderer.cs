// Stand-in for the Unity engine's TrailRenderer: keeps the trail time; no trail is drawn.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		float trailTime = 5f;

		public float time
		{
			get { return trailTime; }
			set { trailTime = value; }
		}
	}
}
