/*
 * Wraps three server calls: fetching the avatar and kit bag, saving them, and updating the display
 * name. Each call gets three new Signal1 handlers, for success, failure and a server-side failure,
 * stored in fields. Whichever outcome arrives first removes all three listeners and clears the
 * fields. Fetch results are passed on through onAvatarFetched, with null on any error. A
 * successful save clears the matching sync-required flag in the account store.
 */
using System;
using LitJson;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class AvatarService
{
	private Signal1 getSuccessHandler;

	private Signal1 getFailure;

	private Signal1 getStfailure;

	/// <summary>
	/// Long-lived signal that callers subscribe to. Unlike the per-call handler fields, it survives
	/// between fetches.
	/// </summary>
	internal readonly Signal1 _fetchAvatarSignal = new Signal1(typeof(STAvatar));

	private Signal1 postSuccessHandler;

	private Signal1 postFailure;

	private Signal1 postStfailure;

	private Signal1 postDisplayNameSuccessHandler;

	private Signal1 postDisplayNameFailure;

	private Signal1 postDisplayNameStfailure;

	public virtual Signal1 onAvatarFetched
	{
		get
		{
			return this._fetchAvatarSignal;
		}
	}

	public virtual void Start()
	{
	}

	public virtual void fetchAvatar()
	{
		// The fields are replaced on every call, so a later cleanup acts only on the most recent
		// set of handlers.
		getSuccessHandler = new Signal1(typeof(STAvatar));
		getFailure = new Signal1(typeof(string));
		getStfailure = new Signal1(typeof(string));
		getSuccessHandler.add(getAvatarSuccess);
		getFailure.add(getAvatarError);
		// Both failure kinds carry a string and share one handler.
		getStfailure.add(getAvatarError);
		Server.fetchAvatarAndKitBag(getSuccessHandler, getFailure, getStfailure);
	}

	public virtual void getAvatarSuccess(STAvatar stAvatar)
	{
		App app = App.Instance();
		onAvatarFetched.dispatch(stAvatar);
		removeGetAvatarListeners();
	}

	public virtual void getAvatarError(string error)
	{
		Debug.LogError(error);
		// Dispatching null tells listeners the fetch failed.
		onAvatarFetched.dispatch(null);
		removeGetAvatarListeners();
	}

	private void removeGetAvatarListeners()
	{
		// The null checks let removal run safely more than once, for example if two outcomes both
		// fire.
		if (!RuntimeServices.EqualityOperator(getSuccessHandler, null))
		{
			getSuccessHandler.remove(getAvatarSuccess);
			getSuccessHandler = null;
		}
		if (!RuntimeServices.EqualityOperator(getFailure, null))
		{
			getFailure.remove(getAvatarError);
			getFailure = null;
		}
		if (!RuntimeServices.EqualityOperator(getStfailure, null))
		{
			getStfailure.remove(getAvatarError);
			getStfailure = null;
		}
	}

	public virtual void postAvatar(STAvatar playerAvatar)
	{
		postSuccessHandler = new Signal1(typeof(bool));
		postFailure = new Signal1(typeof(string));
		// Here the server-side failure carries JsonData, unlike the fetch, which uses string.
		postStfailure = new Signal1(typeof(JsonData));
		postSuccessHandler.add(postAvatarSuccess);
		postFailure.add(postAvatarFailed);
		postStfailure.add(postAvatarError);
		Server.saveAvatarAndKitBag(playerAvatar, postSuccessHandler, postFailure, postStfailure);
	}

	public virtual void postAvatarSuccess(bool posted)
	{
		removePostAvatarListeners();
		App app = App.Instance();
		// Only a successful save clears the flag. After any failure the avatar stays marked as
		// needing sync.
		app.storeManager.accountStore.markAvatarSyncingRequired(false);
	}

	public virtual void postAvatarFailed(string error)
	{
		Debug.LogError(error);
		removePostAvatarListeners();
	}

	/// <summary>
	/// The server-side failure payload is ignored; the handler only cleans up.
	/// </summary>
	public virtual void postAvatarError(object obj)
	{
		removePostAvatarListeners();
	}

	private void removePostAvatarListeners()
	{
		if (!RuntimeServices.EqualityOperator(postSuccessHandler, null))
		{
			postSuccessHandler.remove(postAvatarSuccess);
			postSuccessHandler = null;
		}
		if (!RuntimeServices.EqualityOperator(postFailure, null))
		{
			postFailure.remove(postAvatarFailed);
			postFailure = null;
		}
		if (!RuntimeServices.EqualityOperator(postStfailure, null))
		{
			postStfailure.remove(postAvatarError);
			postStfailure = null;
		}
	}

	public virtual void postDisplayName(string name)
	{
		postDisplayNameSuccessHandler = new Signal1(typeof(bool));
		postDisplayNameFailure = new Signal1(typeof(string));
		postDisplayNameStfailure = new Signal1(typeof(JsonData));
		postDisplayNameSuccessHandler.add(postDisplayNameSuccess);
		postDisplayNameFailure.add(postDisplayNameFailed);
		postDisplayNameStfailure.add(postDisplayNameError);
		Server.updatePlayerName(name, postDisplayNameSuccessHandler, postDisplayNameFailure, postDisplayNameStfailure);
	}

	public virtual void postDisplayNameSuccess(bool posted)
	{
		removePostDisplayNameListeners();
		App app = App.Instance();
		// Clears the display-name flag only on success, matching postAvatarSuccess.
		app.storeManager.accountStore.markDisplayNameSyncingRequired(false);
	}

	public virtual void postDisplayNameFailed(string error)
	{
		Debug.LogError(error);
		removePostDisplayNameListeners();
	}

	public virtual void postDisplayNameError(JsonData error)
	{
		removePostDisplayNameListeners();
	}

	private void removePostDisplayNameListeners()
	{
		if (!RuntimeServices.EqualityOperator(postDisplayNameSuccessHandler, null))
		{
			postDisplayNameSuccessHandler.remove(postDisplayNameSuccess);
			postDisplayNameSuccessHandler = null;
		}
		if (!RuntimeServices.EqualityOperator(postDisplayNameFailure, null))
		{
			postDisplayNameFailure.remove(postDisplayNameFailed);
			postDisplayNameFailure = null;
		}
		if (!RuntimeServices.EqualityOperator(postDisplayNameStfailure, null))
		{
			postDisplayNameStfailure.remove(postDisplayNameError);
			postDisplayNameStfailure = null;
		}
	}
}
