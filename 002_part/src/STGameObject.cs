/*
 * Wraps a GameObject so it can be disposed. The movie clip behaviours and the sprite are fetched
 * before the destroy request, their stages are emptied, and the sprite is disabled so it stops
 * drawing at once. A null object makes dispose do nothing.
 */
using UnityEngine;
using System;
using Boo.Lang;

using Object = UnityEngine.Object;

[Serializable]
public class STGameObject : Disposable
{
	public GameObject go;

	public STGameObject(GameObject _go)
	{
		go = _go;
	}

	
	public virtual void dispose()
	{
		if(go == null) return;

		MovieClipBehaviour mc = go.GetComponent<MovieClipBehaviour>();
		MovieClipBehaviour mc2 = go.GetComponent<InteractiveMovieClipBehaviour>();
		tk2dSprite sprite = go.GetComponent<tk2dSprite>();

		Object.Destroy(go);
		if(mc && mc.stage != null) mc.stage.removeAllChildren();
		if(mc2 && mc2.stage != null) mc2.stage.removeAllChildren();

		if(sprite)
		{
			sprite.enabled = false;
		}
		
	}

}
