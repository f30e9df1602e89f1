/*
 * Provides static push-notification state and a shared, lazily created host object for running its
 * coroutines.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PushNotificationRegisteration
{
	[NonSerialized]
	static MonoBehaviour _gameObject;
	[NonSerialized]
	public static string token;
	[NonSerialized]
	public static readonly Signal1 onRegisterComplete = new Signal1(typeof(bool));
	
	static MonoBehaviour gameObject()
	{
		// Created on first use and kept across scene loads, so later calls reuse the same host.
		if(_gameObject == null){
			_gameObject = new GameObject("PushNotificationService").AddComponent<MonoBehaviour>();
			UnityEngine.Object.DontDestroyOnLoad(_gameObject);
		}
		return _gameObject;
	}
	
	public static void registerForPushNotification()
	{
		gameObject().StartCoroutine(RegisterForPush());
	}

	static System.Collections.IEnumerator RegisterForPush()
	{
			// Reports success right away and then ends; token is not set here.
			onRegisterComplete.dispatch(true);
			yield break;
	}
	
	// The notifications the native plugin holds for the app (opened from one); none without the plugin.
	[NonSerialized]
	public static System.Collections.Generic.List<System.Collections.IDictionary> remoteNotifications;

	public static System.Collections.Generic.List<System.Collections.IDictionary> getRemoteNotifications()
	{
		return remoteNotifications;
	}
}
