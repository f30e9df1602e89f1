/*
 * Tracks internet reachability in static state. checkIsNetworkReachable reports false at once when
 * the platform reports no reachability; otherwise it sends an HTTP GET and reports true when the
 * request returns no error. Results go out through the static netAvailable signal and the
 * isAvailable flag.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class NetAvailabiltyService
{
	[NonSerialized()]
	public static bool isAvailable;
	private bool pingInProgress;
	[NonSerialized()]
	public static Signal1 netAvailable = new Signal1(typeof(bool));
	[NonSerialized()]
	private static MonoBehaviour _gameObject;

	/// <summary>
	/// Created on first use and kept across scene loads, so the ping coroutine is hosted by a
	/// GameObject that outlives scene changes.
	/// </summary>
	private static MonoBehaviour gameObject
	{
		get
		{
			if (_gameObject == null)
			{
				_gameObject = new GameObject("NetAvailabilityService").AddComponent<MonoBehaviour>();
				GameObject.DontDestroyOnLoad(_gameObject);
			}
			return _gameObject;
		}
	}

	/// <summary>
	/// Marks the network available and notifies listeners without performing any check.
	/// </summary>
	public virtual void networkIsReachable()
	{
		isAvailable = true;
		NetAvailabiltyService.netAvailable.dispatch(true);
	}

	public virtual void checkIsNetworkReachable()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			isAvailable = false;
			NetAvailabiltyService.netAvailable.dispatch(false);
		}
		else
		{
			pingServer();
		}
	}

	private void pingServer()
	{
		// While pingInProgress is set, further ping requests on this instance are dropped; the
		// flag clears once the request finishes.
		if (!pingInProgress)
		{
			pingInProgress = true;
			gameObject.StartCoroutine(sendGetRequest());
		}
	}

	private IEnumerator startLocalTimeOut(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		gameObject.StopCoroutine("sendGetRequest");
		NetAvailabiltyService.netAvailable.dispatch(false);
		pingInProgress = false;
	}

	private IEnumerator sendGetRequest()
	{
		Hashtable headers = new Hashtable();
		WWW getRequest = new WWW("http://www.example-games.example/ping.php", null, headers);
		yield return getRequest;
		if (string.IsNullOrEmpty(getRequest.error))
		{
			isAvailable = true;
		}
		else
		{
			isAvailable = false;
		}
		NetAvailabiltyService.netAvailable.dispatch(isAvailable);
		pingInProgress = false;
	}

	/// <summary>
	/// Removes every listener from the shared static signal, which affects all subscribers, not
	/// just this instance's.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (!RuntimeServices.EqualityOperator(NetAvailabiltyService.netAvailable, null))
		{
			NetAvailabiltyService.netAvailable.removeAll();
		}
	}
}
