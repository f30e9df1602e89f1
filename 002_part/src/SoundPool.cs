using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of AudioSources on the audio system's GameObject. Get hands out a free channel (a new
/// AudioSource only when none is free) set to the clip; dispose stops it and keeps it for reuse.
/// </summary>
[Serializable]
public class SoundPool : MonoBehaviour
{
	private List<SoundWrapper> free = new List<SoundWrapper>();

	public virtual SoundWrapper Get(AudioClip clip)
	{
		SoundWrapper wrapper;
		if (free.Count > 0)
		{
			wrapper = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		else
		{
			wrapper = new SoundWrapper(gameObject.AddComponent<AudioSource>());
		}
		wrapper.audioClip = clip;
		wrapper.audioSource.clip = clip;
		return wrapper;
	}

	public virtual void dispose(SoundWrapper wrapper)
	{
		wrapper.audioSource.Stop();
		wrapper.audioSource.clip = null;
		wrapper.audioSource.loop = false;
		wrapper.audioClip = null;
		wrapper.next = null;
		if (!free.Contains(wrapper))
		{
			free.Add(wrapper);
		}
	}
}
