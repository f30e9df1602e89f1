/*
 * Downloads a URL with Unity WWW coroutines and reports the result on three signals: complete
 * carries bytes or text, notChanged fires on an empty body, and failed fires on errors. All
 * instances run their coroutines on one shared, lazily created MonoBehaviour. download can send an
 * If-Modified-Since header and optionally save the body to file. loadFromCacheOrDownload reads the
 * local file when it exists, and otherwise fetches the URL and saves it. The url and file fields
 * are overwritten by each call, and finishDownload writes to the file field, so overlapping
 * requests on one instance share a single target path.
 */
using System;
using System.Collections;
using System.IO;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Downloader
{
	public Signal1 complete;
	public Signal0 notChanged;
	public Signal0 failed;
	private string url;

	private string file;

	[NonSerialized]
	private static MonoBehaviour _gameObject;
	
	public Downloader()
	{
		complete = new Signal1(typeof(UnityScript.Lang.Array));
		notChanged = new Signal0();
		failed = new Signal0();
	}

	/// <summary>
	/// Static, so every Downloader shares it; DontDestroyOnLoad keeps its coroutines running across
	/// scene loads, and the first access also creates the png cache directory.
	/// </summary>
	static MonoBehaviour gameObject
	{
	    get {
				if (_gameObject == null) {
					_gameObject = new GameObject ("Downloader").AddComponent<MonoBehaviour> ();
					GameObject.DontDestroyOnLoad (_gameObject);
					if (!Directory.Exists (AppConfig.pngCachePath))
						Directory.CreateDirectory (AppConfig.pngCachePath);
				}
				return _gameObject;
			}
	}

	public virtual void download(string url) {
		download(url, null, DateTime.MinValue, false);
	}

	/// <summary>
	/// A time equal to DateTime.MinValue means no conditional header is sent; any other value
	/// becomes If-Modified-Since, formatted by httpDate.lt.
	/// </summary>
	public virtual void download(string url, string file, System.DateTime time, bool saveAsFile)
	{
		this.url = url;
		this.file = file;

		Hashtable headers = null;
		
		if(time.CompareTo(DateTime.MinValue) != 0)
		{
			headers = new Hashtable();
			headers.Add("If-Modified-Since", httpDate.lt(time));
			Debug.Log(httpDate.lt(time));
		}
		
		// Only exceptions raised while obtaining the host object or starting the coroutine are
		// caught here; errors after the coroutine's first yield surface through its own checks
		// instead.
		try{
			gameObject.StartCoroutine(sendGetRequest(url, headers, saveAsFile));
		} catch(Exception ex) {
			this.downloadFailed();
			GAManager.logError(url, null, ex.ToString());
		}
	}

	public virtual void loadFromCacheOrDownload(string file, string url)
	{
		this.file = file;
		this.url = url;
		
		try{
			gameObject.StartCoroutine(sendGetRequestOrLoadFromCache(file, url));
		} catch(Exception ex) {
			this.downloadFailed();
		}
	}

	public virtual IEnumerator sendGetRequestOrLoadFromCache(string file, string url) {
		WWW www = null;
		var fromCache = false;
		if(File.Exists(file)) {
			www = new WWW("file://" + file);
			fromCache = true;
		}
		else {
			www = new WWW(url, null, new Hash());
			fromCache = false;
		}
		
		yield return www;
		
		if(www.isDone) {
			if(string.IsNullOrEmpty(www.error)) {
				if(!fromCache)
					finishDownload(www, true);
				else
					complete.dispatch(www.bytes);
			} else {
				downloadFailed(www);
			}
			removeListeners();
		}
	}

	IEnumerator sendGetRequest(string url, Hashtable headers, bool saveAsFile)
	{
		WWW getRequest = new WWW(url, null, headers);
		
		yield return getRequest;
		
		if(string.IsNullOrEmpty(getRequest.error))
		{
			finishDownload(getRequest, saveAsFile);
		} else
		{
			downloadFailed(getRequest);
		}
		
		getRequest = null;
		removeListeners();
	}

	void finishDownload(WWW wwwData, bool saveAsFile)
	{
		do{} while(!wwwData.isDone);
		removeListeners();
		
		// An error-free reply with an empty body fires notChanged inside httpStatus and stops
		// here, so complete is not dispatched.
		if(!httpStatus(wwwData)) {
			return;
		}
	
		if(!string.IsNullOrEmpty(wwwData.error))
		{
			failed.dispatch ();
		} else
		{
			try {
				if(saveAsFile) {
					// Delete failures are only logged, so WriteAllBytes still runs and replaces
					// the file's contents.
					try{
						File.Delete (file);
					} catch(Exception ex) {
						Debug.Log(ex);
					}
					File.WriteAllBytes(file, wwwData.bytes);
					complete.dispatch(wwwData.bytes);
				} else {
					complete.dispatch(wwwData.text);
				}
			} catch(Exception ex) {
				Debug.LogError(ex);
				this.failed.dispatch();
			}
		}
	}

		void fileNotChanged()
	{
		this.notChanged.dispatch ();
	}

	void downloadFailed()
	{
		downloadFailed(null);
	}

	void downloadFailed(WWW @event)
	{
		this.failed.dispatch();
		
		if(@event != null) {
			GAManager.logError(@event.url, @event.text, @event.error);
		}
	}

	/// <summary>
	/// Returns false only when there is no error and the text is empty, for example an empty reply
	/// to an If-Modified-Since request; every other case returns true.
	/// </summary>
	bool httpStatus(WWW @event)
	{
		bool retVal = true;

		if(@event.error != null)
		{
			retVal = true;
		} else if(String.IsNullOrEmpty(@event.text))
		{
			fileNotChanged();
			retVal = false;
		} else {
			retVal = true;
		}
		
		return retVal;
	}

	void removeListeners()
	{
	}

	/// <summary>
	/// Clears every listener and nulls each signal, so no listener can be added to this instance
	/// afterwards.
	/// </summary>
	public virtual void dispose()
	{
		if(complete != null) {
			complete.removeAll();
			complete = null;
		}
		
		if(notChanged != null) {
			notChanged.removeAll();
			notChanged = null;
		}
		
		
		if(failed != null) {
			failed.removeAll();
			failed = null;
		}
		
	}
}
