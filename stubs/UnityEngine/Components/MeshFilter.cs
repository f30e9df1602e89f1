// Stand-in for the Unity engine's MeshFilter: named by the game as a component type only.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
	}
}
