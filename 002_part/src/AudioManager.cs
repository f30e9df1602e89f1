using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// Manages sound effects and background music playback
/// </summary>
[System.Serializable]
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Static singleton, created lazily by Instance(). The constructor is private, so use
	/// Instance() rather than new.
	/// </summary>
	[System.NonSerialized]
	private static AudioManager audioManager;
	private AudioSource audioSource;
	private readonly float maximumVolume;
	/// <summary>
	/// Never assigned, so it holds the float default 0. Fades therefore run between 0 and
	/// maximumVolume.
	/// </summary>
	private readonly float minimumVolume;
	private bool fadeIn;
	private bool fadeOut;
	private bool playing;

	/// <summary>
	/// Constructor
	/// </summary>
    private AudioManager()
	{
		maximumVolume = 1.0f;
	}

	/// <summary>
	/// Initialize the audio manager
	/// </summary>
	private void init()
	{
		// The source is added to this manager's own object, which Instance() marks to survive
		// scene loads.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = true;
		fadeIn = false;
		fadeOut = false;
		playing = false;
	}

	/// <summary>
	/// Fade the volume in or out
	/// </summary>
	public virtual void FixedUpdate()
	{
		if(fadeIn)
		{
			// The volume rises by 1/2.5 per second, so a full fade from 0 to 1 takes about 2.5 s.
			// For example, with fixedDeltaTime 0.02 each step adds 0.008, and the fade needs 125
			// steps.
			audioSource.volume = audioSource.volume + (Time.fixedDeltaTime / 2.5f);
			// Fade-in stops once the volume reaches the maximum. AudioSource clamps volume to the
			// 0–1 range.
			fadeIn = audioSource.volume < maximumVolume;
		}
		else if(fadeOut)
		{
			audioSource.volume = audioSource.volume - (Time.fixedDeltaTime / 2.5f);
			// Stop only after the fade has reached the minimum. Stopping earlier would cut the
			// sound abruptly.
			fadeOut = audioSource.volume > minimumVolume;
			if(!fadeOut)
			{
				audioSource.Stop();
				playing = false;
			}
		}
	}

	/// <summary>
	/// Create an audio manager and return its instance
	/// </summary>
	/// <returns></returns>
	public static AudioManager Instance()
	{
		// Creates the manager on first use, then returns the same instance on every later call.
		if(audioManager == null)
		{
			var gameObject = new GameObject("AudioManager");
			audioManager = gameObject.AddComponent<AudioManager>();
			DontDestroyOnLoad(audioManager);
			// init() runs after AddComponent, so audioSource exists before any playSound call.
			audioManager.init();
		}
		return audioManager;
	}
	
	/// <summary>
	/// Check if the audio source is playing a sound
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public virtual bool isPlaying()
	{
		// Reports the manager's own flag, not audioSource.isPlaying. It stays true while a
		// fade-out is running.
		return playing;
	}
	
	/// <summary>
	/// Playback a sound if it is located in the sounds directory
	/// </summary>
	/// <param name="fileName">
	/// A <see cref="System.String"/>
	/// </param>
	public virtual void playSound(string fileName)
	{
		var soundToggle = App.Instance().storeManager.settingsStore.retrieve("soundToggle");
		// Sound plays only when the stored toggle equals 1. Any other value, including a missing
		// setting, stays silent.
		if(soundToggle == 1.0)
		{
			var audio = Resources.Load("Audio/"+fileName) as AudioClip;
			// A clip missing from Resources/Audio is ignored silently, and the current clip keeps
			// playing.
			if(audio != null)
			{
				audioSource.clip = audio;
				audioSource.volume = minimumVolume;
				fadeIn = true;
				// Cancels any fade-out in progress, so the new clip fades in from the minimum
				// volume.
				fadeOut = false;
				playing = true;
				audioSource.Play();
			}
		}
	}
	
	/// <summary>
	/// Stop the currently played music
	/// </summary>
	public virtual void stopSound()
	{
		// Stops at once and leaves the fade flags unchanged, unlike stopWithFadeOut.
		audioSource.Stop();
		playing = false;
	}
	
	/// <summary>
	/// Fade the music out instead of immediately stopping it
	/// </summary>
	public virtual void stopWithFadeOut()
	{
		// FixedUpdate ignores this while a fade-in is still running, because fadeIn is checked
		// first.
		fadeOut = true;
	}
}
