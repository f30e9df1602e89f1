// Stand-in for the Unity engine's AudioSource: clip, volume, loop and isPlaying as Play/Stop set them; no sound is made.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		AudioClip currentClip;
		float sourceVolume = 1f;
		bool looping;
		bool started;
		int startFrame;
		float startTime;

		public AudioClip clip
		{
			get { return currentClip; }
			set { currentClip = value; }
		}

		public float volume
		{
			get { return sourceVolume; }
			set { sourceVolume = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}

		public bool loop
		{
			get { return looping; }
			set { looping = value; }
		}

		// A looping source plays until stopped; a single play ends once its clip's length of game time
		// has passed, and never before the next frame.
		public bool isPlaying
		{
			get
			{
				if (!started)
					return false;
				if (looping)
					return true;
				if (Time.frameCount <= startFrame)
					return true;
				float length = currentClip != null ? currentClip.length : 0f;
				if (Time.time - startTime < length)
					return true;
				started = false;
				return false;
			}
		}

		public void Play()
		{
			if (currentClip == null)
				return;
			started = true;
			startFrame = Time.frameCount;
			startTime = Time.time;
		}

		public void Stop()
		{
			started = false;
		}
	}
}
