/*
 * Builds a new named GameObject carrying a MovieClipBehaviour, but only when a non-null display
 * object is passed in. dispose clears the clip's stage, clears the player context cache once for
 * each clip field that is set, destroys the GameObject and drops the references. The animation and
 * displayObject2 fields are never set here, so something outside this class must assign them for
 * their clean-up branches to run.
 */
using System;
using UnityEngine;

[Serializable]
public class UniSwfSprite : Disposable
{
	public MovieClipBehaviour movieClip;
	public GameObject entity;
	
	public pumpkin.display.MovieClip animation;
	public  pumpkin.display.MovieClip displayObject2;
	
	
	public UniSwfSprite( pumpkin.display.MovieClip displayObject , string name)
	{
		// With a null display object no GameObject or MovieClipBehaviour is created.
		if( displayObject != null )
		{
			double defaultScale = 1;
			
			init( displayObject, defaultScale, name );
		}
	}
	
	public UniSwfSprite( pumpkin.display.MovieClip displayObject, double scale, string name )
	{
		if( displayObject != null ) init( displayObject, scale, name );
	}
	
	public virtual void init( pumpkin.display.MovieClip displayObject, double scale, string name )
	{
		scale *= ScreenSize.scale;
		entity = new GameObject();
		entity.name = name;
		movieClip = (MovieClipBehaviour) entity.AddComponent( typeof( MovieClipBehaviour ) );
	}
	
	public virtual void dispose()
	{
		// Unity's bool check on movieClip is also false for a destroyed component, so the stage is
		// touched only while it is alive.
		if( movieClip && movieClip.stage != null ) movieClip.stage.removeAllChildren();
		
		
		if( displayObject2 != null ) {
			pumpkin.swf.MovieClipPlayer.clearContextCache();
			displayObject2 = null;
		}
		if( animation != null ) {
			pumpkin.swf.MovieClipPlayer.clearContextCache();
			animation = null;
		}
		// Destroys the whole GameObject, including the MovieClipBehaviour added in init.
		UnityEngine.Object.Destroy( entity );
		
		movieClip = null;
	}

}
