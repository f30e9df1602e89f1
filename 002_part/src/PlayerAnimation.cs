/*
 * Holds animation playback state: labels, the current frame set, time, frame index and a
 * hit-dispatched flag. It also releases the cached frame sets.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public partial class PlayerAnimation : MonoBehaviour, Disposable {
	public String waitLabel;
	public String label;
	public String currentLabel;
	public Hashtable animations;
	public UniSwfSprite container;
	public BitmapFrames currentAnimation;
	public double animationTime;
	public int animationFrame;
	public int totalFrames;
	public bool hitDispatched;
	/// <summary>
	/// Labels return to "wait", the same value as AnimationNames.wait. The animations table is
	/// kept, so cached frames survive a reset.
	/// </summary>
	public virtual void reset() {
		waitLabel = "wait";
		label = "wait";
		currentLabel = String.Empty;
		animationTime = 0;
		animationFrame = 0;
		totalFrames = 0;
		hitDispatched = false;
	}

	public virtual void dispose() {
		if ( animations != null ) {
			// Any table value that is not BitmapFrames becomes null through the as-cast and throws
			// on dispose.
			foreach (string name in animations.Keys) {
				var frames = animations[name] as BitmapFrames;
				frames.dispose();
				frames = null;
			}
			// Clearing runs after the loop, because changing the table while enumerating its keys
			// would throw.
			animations.Clear();
		}
		if ( container != null ) container.dispose();
		if ( currentAnimation != null ) currentAnimation.dispose();
		animations = null;
	}
}
