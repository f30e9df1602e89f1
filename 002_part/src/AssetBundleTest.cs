/*
 * Downloads an asset bundle when the component starts and shows the first sprite of the first
 * tk2dSpriteCollectionData in it on a new game object. Start launches the coroutine, which waits
 * for Unity's cache, then loads the bundle from the cache or the network at version 1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang;
using UnityEngine;

using Object = System.Object;

[Serializable]
public class AssetBundleTest : MonoBehaviour
{
	public AssetBundleTest()
	{

	}

	public virtual void Start()
	{
		StartCoroutine(this.sendGetRequest());
	}

	public virtual void Update()
	{
	}

	IEnumerator sendGetRequest()
	{
		string tk2dSpriteCollectionName = "xxxxxxx";
		int version = 1;
		string os = "Android";

		// Yields a frame at a time until the cache can be used, because LoadFromCacheOrDownload
		// needs a ready cache.
		while(! Caching.ready)
		{
			yield return 0;
		}
		
		String url = "http://bundles.example/static/CourtPark@4x.unity3d";
		WWW www = WWW.LoadFromCacheOrDownload (url, version);
		yield return www;
		if(www.error != null)
		{
			Debug.Log("error :" + www.error);
			yield break;
		}
		
		AssetBundle bundle = www.assetBundle;
		Object[] Objects =(Object[]) bundle.LoadAll(typeof(tk2dSpriteCollectionData));
		
		Debug.Log(Objects);
		
		// Unload(false) frees the bundle but keeps the collections already loaded, which
		// Objects[0] still uses below.
		bundle.Unload(false);
		bundle = null;

		GameObject g = new GameObject("CourtBG");
		tk2dSprite s = g.AddComponent<tk2dSprite>();
		s.Collection = (tk2dSpriteCollectionData)Objects[0];
		s.SetSprite(0);
		s.Build();	
	}
}
