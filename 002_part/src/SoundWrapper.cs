using System;
using UnityEngine;

/// <summary>
/// One channel of the SoundPool: an AudioSource with the clip it plays and, for a sequence, the
/// clips still to play after it.
/// </summary>
[Serializable]
public class SoundWrapper
{
	public AudioSource audioSource;
	public AudioClip audioClip;
	public AudioClip[] next;

	public SoundWrapper(AudioSource audioSource)
	{
		this.audioSource = audioSource;
	}
}
