// Stand-in for the Unity engine's Animation component: named by the game as a component type only; nothing animates.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
	}
}
