/*
 * Downloads asset bundles through Unity's download cache and announces each result on a Signal1
 * per key, where the key is the url followed by the version. All state is static. requests holds
 * in-flight coroutines so a second load of the same key is ignored. signals holds the listener
 * hubs, and cache holds the loaded bundles. Callers should subscribe through onBundleLoaded before
 * calling load, because a cached key dispatches immediately inside load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AssetBundleDownLoader
{
	[NonSerialized]
	private static MonoBehaviour _gameObject;

	[NonSerialized]
	private static Dictionary<string, IEnumerator> requests;

	[NonSerialized]
	private static Dictionary<string, Signal1> signals;

	[NonSerialized]
	private static Dictionary<string, AssetBundle> cache;

	static AssetBundleDownLoader()
	{
		AssetBundleDownLoader.requests = new Dictionary<string, IEnumerator>();
		AssetBundleDownLoader.signals = new Dictionary<string, Signal1>();
		AssetBundleDownLoader.cache = new Dictionary<string, AssetBundle>();
	}

	/// <summary>
	/// Coroutines need a MonoBehaviour to run on, so one is created lazily on a new object.
	/// DontDestroyOnLoad keeps downloads running across scene loads.
	/// </summary>
	public static MonoBehaviour gameObject()
	{
		if (_gameObject == null)
		{
			_gameObject = new GameObject("AssetBundleDownloader").AddComponent<MonoBehaviour>();
			UnityEngine.Object.DontDestroyOnLoad(_gameObject);
		}
		return _gameObject;
	}

	public static Signal1 onBundleLoaded(string url)
	{
		return onBundleLoaded(url, 0);
	}

	public static Signal1 onBundleLoaded(string url, int version)
	{
		// The key is the url with the version appended. For example, "a.bundle" with version 2
		// gives the key "a.bundle2".
		string signalName = RuntimeServices.op_Addition(url, version.ToString());
		if (!signals.ContainsKey(signalName))
		{
			signals.Add(signalName, new Signal1(typeof(AssetBundle)));
		}
		return signals[signalName];
	}

	public static bool exists(string url)
	{
		// Checks version 0 only, so downloadIfNotExists always loads version 0.
		return Caching.IsVersionCached(url, 0);
	}

	public static void downloadIfNotExists(string url)
	{
		if (!exists(url))
		{
			load(url);
		}
	}

	public static void load(string url)
	{
		load(url, 0);
	}

	public static void load(string url, int version)
	{
		string key = RuntimeServices.op_Addition(url, version.ToString());
		if (cache.ContainsKey(key))
		{
			// A cached bundle is dispatched at once to the listeners present now.
			onBundleLoaded(url, version).dispatch(cache[key]);
		}
		else
		{
			// This key is already downloading, and its coroutine will dispatch on the same signal
			// when it finishes.
			if (requests.ContainsKey(key))
			{
				return;
			}
			IEnumerator request = assetBundleRequest(url, version);
			requests.Add(key, request);
			gameObject().StartCoroutine(request);
		}
	}

	public static void unload(string url)
	{
		unload(url, 0);
	}

	public static void unload(string url, int version)
	{
		string signalName = RuntimeServices.op_Addition(url, version.ToString());
		// Acts only when nobody is listening. It drops the signal and unloads the cached bundle
		// with false, which keeps objects already loaded from it.
		if (!signals.ContainsKey(signalName) || signals[signalName].numListeners == 0)
		{
			signals.Remove(signalName);
			if (cache.ContainsKey(signalName))
			{
				cache[signalName].Unload(false);
				cache.Remove(signalName);
			}
		}
	}

	private static IEnumerator assetBundleRequest(string url, int version)
	{
		// Waits frame by frame until Unity's cache system is ready before requesting.
		while (!Caching.ready)
		{
			yield return 0;
		}
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;
		string key = RuntimeServices.op_Addition(url, version.ToString());
		if (www.error != null)
		{
			Debug.LogError(RuntimeServices.op_Addition("error :", www.error));
			// Listeners receive null on failure and must handle it.
			onBundleLoaded(url, version).dispatch(null);
			www.Dispose();
		}
		else
		{
			cache.Add(key, www.assetBundle);
			onBundleLoaded(url, version).dispatch(www.assetBundle);
			// Runs right after dispatch. If every handler has removed itself, the bundle is
			// unloaded and evicted at once; otherwise it stays cached.
			unload(url, version);
			www.Dispose();
		}
		// Clearing the request lets a later load of this key start a new download.
		requests.Remove(key);
	}
}
