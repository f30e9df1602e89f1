// Stand-in for the MoPub ad bridge's MoPubManagerLoader: on Awake it becomes the one "MoPubManager" object that lives across levels; it loads nothing.
using UnityEngine;

public class MoPubManagerLoader : MonoBehaviour
{
	public override void Awake()
	{
		gameObject.name = "MoPubManager";
		DontDestroyOnLoad(gameObject);
	}
}
