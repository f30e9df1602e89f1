using System;
using UnityEngine;

/// <summary>
/// Posts a screenshot with a message to Twitter. The screen is captured and shown in a
/// TwitterPostPopup, where the player edits the text and posts it through the Soomla Profile SDK
/// (SoomlaProfile.UploadImage; the popup listens to ProfileEvents). When the popup closes, posted,
/// failed or cancelled, the caller's object (found by name) gets the named method by SendMessage,
/// so it can bring its screen back.
/// </summary>
[Serializable]
public class TwitterService
{
	private TwitterPostPopup twitterPostPopup;
	private Texture2D screenshot;
	private string callbackGameObjectName;
	private string callbackMethodName;

	public TwitterService()
	{
	}

	/// <summary>
	/// A post needs the network.
	/// </summary>
	public virtual bool canPostScreenshotToTwitter()
	{
		return NetAvailabiltyService.isAvailable;
	}

	/// <summary>
	/// The link, when given, ends the message. Only one popup is open at a time; a second call while
	/// it is open does nothing.
	/// </summary>
	public virtual void postScreenshotToTwitter(string message, string url, string callbackGameObjectName, string callbackMethodName)
	{
		if (twitterPostPopup != null)
			return;
		this.callbackGameObjectName = callbackGameObjectName;
		this.callbackMethodName = callbackMethodName;
		screenshot = ScreenCaptureService.Capture();
		string text = message;
		if (!string.IsNullOrEmpty(url) && (text == null || text.IndexOf(url) < 0))
			text = string.IsNullOrEmpty(text) ? url : text + " " + url;
		twitterPostPopup = TwitterPostPopup.create(text, screenshot);
		twitterPostPopup.dismissed.add(onPostPopupDismissed);
		twitterPostPopup.show();
	}

	/// <summary>
	/// The popup has shown any error itself. A post that failed or was cancelled isn't a share: the caller's object
	/// gets its showNormalView instead of the named method.
	/// </summary>
	void onPostPopupDismissed(bool posted, string error)
	{
		if (!posted)
			callbackMethodName = "showNormalView";
		if (twitterPostPopup != null)
		{
			twitterPostPopup.dismissed.remove(onPostPopupDismissed);
			twitterPostPopup.dispose();
			twitterPostPopup = null;
		}
		if (screenshot)
		{
			GameObject.Destroy(screenshot);
			screenshot = null;
		}
		sendCallback();
	}

	void sendCallback()
	{
		string objectName = callbackGameObjectName;
		string methodName = callbackMethodName;
		callbackGameObjectName = null;
		callbackMethodName = null;
		if (string.IsNullOrEmpty(objectName) || string.IsNullOrEmpty(methodName))
			return;
		GameObject target = GameObject.Find(objectName);
		if (target)
			target.SendMessage(methodName);
		else
			Debug.Log("postScreenshotToTwitter: no object " + objectName + " for " + methodName);
	}
}
