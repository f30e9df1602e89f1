/*
 * In the editor only, setting loadNow with a non-empty url loads that bundle on the next Update
 * and then clears the flag.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleEasyLoader : MonoBehaviour
{
	public string url;

	public bool loadNow;

	public virtual void Update()
	{
		if (this.loadNow && UnityEngine.Application.isEditor && !string.IsNullOrEmpty(this.url))
		{
			this.load(this.url);
			this.loadNow = false;
		}
	}

	/// <summary>
	/// Subscribes before loading so that a bundle already cached still reaches onLoaded. The
	/// argument is not used; this.url is loaded at version 0.
	/// </summary>
	public virtual void load(object assetUrl)
	{
		AssetBundleDownLoader.onBundleLoaded(this.url, 0).add(onLoaded);
		AssetBundleDownLoader.load(this.url, 0);
	}

	private void onLoaded(AssetBundle bundle)
	{
	}

	public virtual void Start()
	{
	}
}
