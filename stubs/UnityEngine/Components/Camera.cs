// Stand-in for the Unity engine's Camera: keeps its target texture; Render draws nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		RenderTexture target;

		public RenderTexture targetTexture
		{
			get { return target; }
			set { target = value; }
		}

		public void Render()
		{
		}
	}
}
