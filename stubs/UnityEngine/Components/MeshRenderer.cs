// Stand-in for the Unity engine's MeshRenderer: a Renderer that only holds state (the game names the type only).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
