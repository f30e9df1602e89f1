/*
 * Downloads a JSON list of per-store minimum-version tables and copies the "google" entry's table
 * into a MinVersionStore. getMinVersionDetails starts at most one download at a time. The
 * Downloader's complete, notChanged and failed signals lead to handlers that detach the listeners,
 * clear the pending request and fire minVersionsDownloadComplete or minVersionsDownloadFailed. The
 * store is cleared and refilled only when a matching entry is found; otherwise it is left as it
 * was, but completion is still reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using SimpleJSON;
using UnityEngine;
using UnityScript.Lang;

[Serializable()]
public class MinVersionService
{
	[NonSerialized()]
	private const string minVersionsUrl = "http://static.example-games.example/db/tour/minVersions.json";
	private MinVersionStore store;
	public Signal0 minVersionsDownloadComplete;
	public Signal0 minVersionsDownloadFailed;
	/// <summary>
	/// Non-null while a download is pending, which is what blocks a second concurrent request.
	/// </summary>
	private Downloader minVersionsRequest;

	public MinVersionService(MinVersionStore store)
	{
		minVersionsDownloadComplete = new Signal0();
		minVersionsDownloadFailed = new Signal0();
		this.store = store;
		minVersionsRequest = null;
	}

	/// <summary>
	/// Ignored while a request is in flight; all three listeners are attached before the download
	/// starts.
	/// </summary>
	public virtual void getMinVersionDetails()
	{
		if (minVersionsRequest != null)
		{
			return;
		}
		minVersionsRequest = new Downloader();
		minVersionsRequest.complete.add(minVersionsLoaded);
		minVersionsRequest.notChanged.add(minVersionsNotChanged);
		minVersionsRequest.failed.add(minVersionsLoadFailed);
		minVersionsRequest.download(minVersionsUrl);
	}

	private void minVersionsLoaded(string minVersionsDetails)
	{
		removeListeners();
		JSONArray minVersions = (JSONArray) JSON.Parse(minVersionsDetails);
		JSONClass minVersionData = null;
		if (minVersions != null)
		{
			// Errors while scanning entries are logged to the console and to GAManager; processing
			// then continues with minVersionData possibly null, so completion is still dispatched.
			try
			{
				IEnumerator iterator = UnityRuntimeServices.GetEnumerator(minVersions);
				while (iterator.MoveNext())
				{
					object item = iterator.Current;
					if (!(item is JSONClass))
					{
						item = RuntimeServices.Coerce(item, typeof(JSONClass));
					}
					JSONClass entry = (JSONClass) item;
					string storeName = (string) entry["store"];
					UnityRuntimeServices.Update(iterator, entry);
					Debug.Log((storeName == "google").ToString());
					// The first entry whose store field equals "google" is used, and the scan
					// stops there.
					if (storeName == "google")
					{
						minVersionData = (JSONClass) entry["minVersion"];
						UnityRuntimeServices.Update(iterator, entry);
						break;
					}
				}
			}
			catch (Exception error)
			{
				Debug.LogError(error);
				GAManager.logError(error.ToString());
			}
		}
		if (minVersions != null && minVersionData != null)
		{
			// Stale keys are removed before the refill; each key in the minVersion object is
			// stored with its value as a string.
			store.clear();
			IEnumerator versionIterator = UnityRuntimeServices.GetEnumerator(minVersionData);
			while (versionIterator.MoveNext())
			{
				KeyValuePair<string, JSONNode> version = (KeyValuePair<string, JSONNode>) versionIterator.Current;
				store.store(version.Key, (string) version.Value);
				UnityRuntimeServices.Update(versionIterator, version);
			}
		}
		// Cleared after the listeners are removed, so the next call can start a fresh download.
		minVersionsRequest = null;
		minVersionsDownloadComplete.dispatch();
	}

	private void minVersionsNotChanged()
	{
		removeListeners();
		minVersionsRequest = null;
		minVersionsDownloadComplete.dispatch();
	}

	private void minVersionsLoadFailed()
	{
		removeListeners();
		minVersionsRequest = null;
		minVersionsDownloadFailed.dispatch();
	}

	private void removeListeners()
	{
		if (RuntimeServices.EqualityOperator(minVersionsRequest, null))
		{
			return;
		}
		minVersionsRequest.complete.remove(minVersionsLoaded);
		minVersionsRequest.failed.remove(minVersionsLoadFailed);
		minVersionsRequest.notChanged.remove(minVersionsNotChanged);
	}

	/// <summary>
	/// Detaches the listeners from any pending request and empties both public signals before
	/// nulling them, so later dispatches on this instance would hit null.
	/// </summary>
	public virtual void dispose()
	{
		removeListeners();
		if (!RuntimeServices.EqualityOperator(minVersionsDownloadComplete, null))
		{
			minVersionsDownloadComplete.removeAll();
			minVersionsDownloadComplete = null;
		}
		if (!RuntimeServices.EqualityOperator(minVersionsDownloadFailed, null))
		{
			minVersionsDownloadFailed.removeAll();
			minVersionsDownloadFailed = null;
		}
		store = null;
	}
}
