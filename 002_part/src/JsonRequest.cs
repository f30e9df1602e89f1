using System;
using System.Collections;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// The HTTP/JSON client behind the Server.* calls. A request goes to AppConfig.domain + path through
/// WWW; the reply is parsed with SimpleJSON. jsonRequestComplete, jsonRequestFailed and
/// jsonRequestSTFailed carry (reply, the caller's signal): a parsed reply, a transport error text, or
/// a server-reported error (an error status with a JSON body, or a JSON object with an "error" field).
/// </summary>
[Serializable]
public class JsonRequest
{
	public Signal2 jsonRequestComplete;
	public Signal2 jsonRequestFailed;
	public Signal2 jsonRequestSTFailed;
	public Signal1 success;
	public Signal1 failure;
	public Signal1 stFailure;
	public bool done;

	[NonSerialized]
	private static MonoBehaviour _gameObject;

	public JsonRequest() : this(new Signal1(typeof(object)), new Signal1(typeof(string)), new Signal1(typeof(object)))
	{
	}

	public JsonRequest(Signal1 success, Signal1 failure, Signal1 stFailure)
	{
		this.success = success;
		this.failure = failure;
		this.stFailure = stFailure;
		jsonRequestComplete = new Signal2(typeof(SimpleJSON.JSONNode), typeof(Signal1));
		jsonRequestFailed = new Signal2(typeof(string), typeof(Signal1));
		jsonRequestSTFailed = new Signal2(typeof(SimpleJSON.JSONNode), typeof(Signal1));
		done = true;
	}

	public virtual Signal1 complete
	{
		get { return success; }
	}

	public virtual Signal1 failed
	{
		get { return failure; }
	}

	static MonoBehaviour gameObject
	{
		get {
			if (_gameObject == null) {
				_gameObject = new GameObject("JsonRequest").AddComponent<MonoBehaviour>();
				GameObject.DontDestroyOnLoad(_gameObject);
			}
			return _gameObject;
		}
	}

	public virtual void getRequest(string url)
	{
		send(new WWW(AppConfig.domain + url, null, headers()));
	}

	public virtual void postRequest(string url, Hashtable form)
	{
		byte[] body = Encoding.UTF8.GetBytes(JsonMapper.ToJson(form));
		send(new WWW(AppConfig.domain + url, body, headers()));
	}

	private Hashtable headers()
	{
		Hashtable headers = new Hashtable();
		headers["Content-Type"] = "application/json";
		headers["Accept"] = "application/json";
		return headers;
	}

	private void send(WWW www)
	{
		done = false;
		gameObject.StartCoroutine(waitForReply(www));
	}

	IEnumerator waitForReply(WWW www)
	{
		yield return www;
		done = true;
		SimpleJSON.JSONNode json = null;
		try {
			if (!string.IsNullOrEmpty(www.text)) json = SimpleJSON.JSON.Parse(www.text);
		} catch (Exception) {
			json = null;
		}
		if (!string.IsNullOrEmpty(www.error)) {
			if (json is SimpleJSON.JSONClass) jsonRequestSTFailed.dispatch(json, stFailure);
			else jsonRequestFailed.dispatch(www.error, failure);
		} else if (json == null) {
			jsonRequestFailed.dispatch("serverError", failure);
		} else if (json is SimpleJSON.JSONClass && json["error"] != null) {
			jsonRequestSTFailed.dispatch(json, stFailure);
		} else {
			jsonRequestComplete.dispatch(json, success);
		}
	}

	/// <summary>
	/// Removes the listeners the services added to success, failure and stFailure.
	/// </summary>
	public virtual void removeServiceListeners()
	{
		success.removeAll();
		failure.removeAll();
		stFailure.removeAll();
	}
}
