// Stand-in for the Unity engine's AudioClip: a named sound asset with no samples; its length (seconds, 0 = unknown) bounds how long it "plays".
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Set by whoever loads the clip (Resources); the stand-in reads no audio file.
		internal float length;

		internal AudioClip()
		{
		}

		internal AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}
}
