using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton downloader: runs each GET as a coroutine on a persistent host object and hands the
/// finished WWW to the caller.
/// </summary>
public class SSDownloadManager : MonoBehaviour
{
	private static SSDownloadManager instance;

	public static SSDownloadManager Instance()
	{
		if (instance == null) {
			instance = new GameObject("SSDownloadManager").AddComponent<SSDownloadManager>();
			DontDestroyOnLoad(instance.gameObject);
		}
		return instance;
	}

	public virtual void Download(string url, Action<WWW> onDone, Hashtable headers)
	{
		StartCoroutine(download(new WWW(url, null, headers), onDone));
	}

	IEnumerator download(WWW www, Action<WWW> onDone)
	{
		yield return www;
		onDone(www);
	}
}
