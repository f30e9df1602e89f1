/*
 * Drives playback for every Audio component found under the engine's entity parent. Start wraps
 * each one in an AudioNode, and each Update works through that component's request queues in a
 * fixed order (stops, volume change, one-shots, sequences, loops), then clears them. Sounds come
 * from the required SoundPool as SoundWrappers and stay in the component's playing or looping list
 * until stopSoundChannel disposes them. A master volume multiplies every component volume, and
 * fadeTo sets a target and speed that Update steps toward. init must run before Start, since Start
 * reads engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[RequireComponent (typeof(SoundPool))]
public class AudioSystem : MonoBehaviour
{

	private Engine engine;
	/// <summary>
	/// _volume is the master level. fadeTarget and fadeSpeed describe the fade in progress;
	/// fadeSpeed is in volume per unit of the scaled frame time used in Update.
	/// </summary>
	private double _volume = 1, fadeTarget = 1, fadeSpeed = 1;
	/// <summary>
	/// Read only by fadeInDefault, which skips fading in when this is zero or less.
	/// </summary>
	private double defaultVolume = 1;
	public List<AudioNode> nodes = new List<AudioNode>();
	private List<SoundWrapper> wrapperPool = new List<SoundWrapper>();
	private SoundPool soundPool;

	/// <summary>
	/// Sets all three together so fadeTarget equals _volume and Update starts no fade. It writes
	/// the field, not the property, so sources already playing keep their old volume.
	/// </summary>
	public virtual void SetInitialVolume( double volume ) {
		defaultVolume = volume;
		_volume = volume;
		fadeTarget = _volume;
	}

	public virtual void init( Engine engine ) { this.engine = engine; }

	public virtual void Start()
	{
		if( !soundPool ) soundPool = gameObject.GetComponent<SoundPool>();
		
		// This scan runs once, so Audio components added under the parent later are not found by
		// it.
		Audio[] components = engine.entityParent.gameObject.GetComponentsInChildren<Audio>();
		for( int i = 0; i < components.Length; i++ )
		{
			Audio component = components[i];
			nodes.Add( new AudioNode( component ) );
		}
	}

	/// <summary>
	/// Setting fadeTarget first cancels any fade in progress. The property setter then pushes 0 to
	/// every source, and playSound and playSequence refuse new sounds while both values are 0.
	/// </summary>
	public virtual void muteInstantly()
	{
		fadeTarget = 0;
		volume = 0;
		
	}
	public virtual void Update()
	{
		//fading overall volume
		double time = Time.deltaTime * STCommon.frameRateMulitipler;
		
		// Fading only runs while the target differs. For example, fadeTo(0, 0.5) from 1 gives
		// speed -2, so a step of 0.016 lowers volume to 0.968.
		if( fadeTarget != _volume ) updateFade( time );
		
		AudioNode node;
		Audio audio;
		
		//loop through all audio nodes
		for( int n = 0; n < nodes.Count; n++ )
		{
			node = nodes[n];
			audio = node.audio;
			int i;

			//stop specific sounds
			for( i = 0; i < audio.toStopChannels.Count; i++) stopSoundChannel( audio.toStopChannels[i], audio );
			
			audio.toStopChannels.Clear();
			
			//update volume of existing playing sounds
			if( audio.volume != audio.currentVolume )
			{
				float volume = (float)( _volume * audio.volume );
				for( i = 0; i < audio.playing.Count; i++ ) audio.playing[i].audioSource.volume = volume;
				for( i = 0; i < audio.looping.Count; i++ ) audio.looping[i].audioSource.volume = volume;
				
				audio.currentVolume = audio.volume;
			}
			
			//play new sounds
			for( i = 0; i < audio.toPlay.Count; i++ ) playSound( audio.toPlay[i], audio );
			
			audio.toPlay.Clear();
			
			//play oneshot sequence
			for( i = 0; i < audio.toPlaySequence.Count; i++ ) playSequence( audio.toPlaySequence[i], audio );
			 
			audio.toPlaySequence.Clear();
			
			//loop sound
			for( i = 0; i < audio.toLoop.Count; i++ ) loopSound( audio.toLoop[i], audio );
			
			audio.toLoop.Clear();
		}
	}

	public virtual void exitingGame()
	{
		// Fades the master volume to 0 over 0.5 units of scaled time.
		fadeOut(0.5f);
	}

	private void playSound( AudioClip clip, Audio audio )
	{
		// Muted with no fade back up. If volume is 0 but a fade-in is running, the sound still
		// plays.
		if( volume == 0 && fadeTarget == 0 ) return;
		
		SoundWrapper wrapper = soundPool.Get( clip ) as SoundWrapper;
		wrapper.audioSource.volume = (float)( audio.volume * _volume );
		wrapper.audioSource.Play();
		wrapper.audioSource.loop = false;
		
		audio.playing.Add( wrapper );
		
		// The wrapper stays in audio.playing after the clip ends; in this class only
		// stopSoundChannel removes and disposes it.
		StartCoroutine( onClipEnd( wrapper, audio.soundComplete) );
	}

	/// <summary>
	/// Checks once per frame and calls soundComplete a single time when the source stops. For a
	/// looping source that happens only after Stop.
	/// </summary>
	private IEnumerator onClipEnd( SoundWrapper wrapper, Action<AudioSource> soundComplete )
	{	
		while (wrapper.audioSource.isPlaying) yield return null;
		soundComplete( wrapper.audioSource );
	}

	/// <summary>
	/// Shift removes the first clip from the passed array and plays it; the rest is stored in
	/// wrapper.next. For example, [a,b,c] plays a; stopping a's source plays b with next [c];
	/// stopping b calls playSound(c), because next has one clip.
	/// </summary>
	private void playSequence( UnityScript.Lang.Array clips, Audio audio )
	{ 
		if( volume == 0 && fadeTarget == 0 ) return;
		
		SoundWrapper wrapper = soundPool.Get( clips.Shift() as AudioClip );
		wrapper.next = clips.ToBuiltin( typeof(AudioClip) ) as AudioClip[];
		wrapper.audioSource.Play();
		wrapper.audioSource.volume = (float)( audio.volume * _volume );
		audio.playing.Add( wrapper );
		
		StartCoroutine( onClipEnd( wrapper, audio.soundComplete ) );
	}

	private void loopSound( AudioClip clip, Audio audio )
	{
		// A clip already looping on this component is not started a second time. Unlike the
		// one-shot paths, there is no mute check here.
		for( int j = 0; j < audio.looping.Count; j++ ) if( audio.looping[j].audioSource.clip == clip ) return;
		
		SoundWrapper wrapper = soundPool.Get( clip );
		wrapper.audioSource.Play();
		wrapper.audioSource.volume = (float)( audio.volume * _volume );
		wrapper.audioSource.loop  = true;
		
		audio.looping.Add( wrapper );
		
		StartCoroutine( onClipEnd( wrapper, audio.soundComplete ) );
	}

	/// <summary>
	/// Looks through playing first and returns on a match, then through looping. A source found in
	/// neither list is only stopped.
	/// </summary>
	private void stopSoundChannel( AudioSource audioSource, Audio audio )
	{
		audioSource.Stop();
		int i;
		for( i = 0; i < audio.playing.Count; i++ )
		{
			if( audio.playing[i].audioSource == audioSource )
			{	
				SoundWrapper wrapper = audio.playing[i];
				// Any remaining sequence clips start before this wrapper is disposed and removed.
				if( wrapper.next != null )
				{
					if( wrapper.next.Length == 1 ) playSound( wrapper.next[0], audio );
					else playSequence( new UnityScript.Lang.Array( wrapper.next ), audio );
				
				}
				soundPool.dispose( wrapper );
				audio.playing.RemoveAt( i );
				return;
			}
		}
		
		for( i = 0; i < audio.looping.Count; i++ )
		{
			if( audio.looping[i].audioSource == audioSource )
			{	
				soundPool.dispose( audio.looping[i] );
				audio.looping.RemoveAt( i );
				break;
			}
		}
	}

	/// <summary>
	/// updateVolume runs only when the value actually changes. It re-applies master times
	/// currentVolume to every playing and looping source.
	/// </summary>
	public virtual double volume
	{
		get { return _volume; }
		set
		{
			if( _volume != value )
			{
				_volume = value;
				updateVolume();
			}
		}
	}

	private void updateVolume()
	{
		Audio node;
		int i;
		for( i = 0; i < nodes.Count; i++ )
		{
			node = nodes[i].audio;
			// Uses currentVolume, not audio.volume, so a pending component change is left to
			// Update. For example, master 0.5 with currentVolume 0.8 gives 0.4.
			float vol = (float)( _volume * node.currentVolume );
			int j;
			for( j = 0; j < node.playing.Count; j++ ) node.playing[j].audioSource.volume = vol;
			for( j = 0; j < node.looping.Count; j++ ) node.looping[j].audioSource.volume = vol;
		}
		
	}

	public virtual void mute()
	{
		// Changes only defaultVolume; current playback and fades are untouched.
		defaultVolume = 0;
	}

	public virtual void unMute()
	{
		defaultVolume = 1;
	}

	public virtual void fadeOutDefault()
	{
		// Already silent: there is nothing to fade out.
		if( _volume <= 0 ) return;
		fadeOut( 1 );
	}

	public virtual void fadeInDefault()
	{
		if( defaultVolume <= 0 ) return;
		fadeIn( 1 );
	}

	public virtual void fadeIn( double time )
	{
		fadeTo( 1, time );
	}

	public virtual void fadeOut( double time )
	{
		fadeTo( 0, time );
	}

	/// <summary>
	/// The speed spreads the remaining distance over time. For example, from 0.2 to 1 over 1 gives
	/// 0.8 per unit. A time of 0 makes the speed infinite, so updateFade clamps to the target in
	/// one step.
	/// </summary>
	public virtual void fadeTo( double target, double time )
	{
		fadeTarget = target;
		fadeSpeed = ( target - _volume ) / time;
	}

	private void updateFade( double time )
	{
		double volume = _volume + (time * fadeSpeed );
		// Clamps overshoot in either direction. For example, _volume 0.1, speed -2 and time 0.1
		// give -0.1, which is clamped to the target 0.
		if( (fadeSpeed >= 0 && volume > fadeTarget ) || ( fadeSpeed <= 0 && volume < fadeTarget ) ) volume = fadeTarget;
		// Goes through the property so every live source picks up the new level.
		this.volume = volume;
	}

}
