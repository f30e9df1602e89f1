// Stand-in for the Unity engine's UnityEngine.Events namespace, which GameCenterService imports without using a member; UnityAction keeps the namespace present.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
