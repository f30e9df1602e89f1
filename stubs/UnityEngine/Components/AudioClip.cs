// Stand-in for the Unity engine's AudioClip: a named sound asset with no samples; its length (seconds, 0 = unknown) bounds how long it "plays".
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Nothing sets it (the stand-in reads no audio file), so a clip's length is unknown.
		internal float length;

		internal AudioClip()
		{
		}
	}
}
