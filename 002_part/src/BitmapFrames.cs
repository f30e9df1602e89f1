/*
 * Holds a timed frame list for bitmap animation, where each frame pairs a time, an int bitmap
 * index and an x/y offset, along with a total duration. dispose stops any attached movie clip,
 * clears the player's context cache, then nulls each frame and drops the list. Calling dispose
 * again finds both fields null and does nothing.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.swf;

[Serializable]
public class BitmapFrame
{
	public double time;
	public int bitmapData;
	public double offsetX;
	public double offsetY;
	
	
	public BitmapFrame(double time, int bitmapData, double offsetX, double offsetY) 
	{
		this.time = time;
		this.bitmapData = bitmapData;
		this.offsetX = offsetX;
		this.offsetY = offsetY;
	}

}

[Serializable]
public class BitmapFrames : Disposable
{
	public List<BitmapFrame> frames;
	public double duration;
	
	public MovieClip movieClip;
	
	
	public BitmapFrames(List<BitmapFrame> frames, double duration)
	{
		this.frames = frames;
		this.duration = duration;
	}
	
	
	public virtual void dispose()
	{
		if(movieClip != null)
		{
			movieClip.stopAll();
			MovieClipPlayer.clearContextCache();
			movieClip = null;	
		}

		if(frames != null)
		{
			for(int i = 0; i < frames.Count; i++)
			{								
				frames[i] = null;
			}
			frames.Clear();
			frames = null;
		}


	}
	
}
