/*
 * A Twitter posting popup: create loads it from a prefab and fills in the message and picture,
 * show enables it and hooks the post and cancel buttons, and a post uploads the image through
 * Soomla Profile. Start routes Soomla's social action callbacks to this popup, and those callbacks
 * toggle the server wait indicator and report the outcome through the dismissed signal. OnDestroy
 * unhooks those callbacks, and dispose frees the picture material and the popup object.
 */
using System;
using UnityEngine;
using Soomla.Profile;


[System.Serializable]
public class TwitterPostPopup : MonoBehaviour
{
	public tk2dUIItem cancelButton;
	public tk2dUIItem postButton;
	public tk2dTextMesh cancelText;
	public tk2dTextMesh postText;
	public SmartTextMesh messageText;
	public tk2dSpriteFromTexture picture;	
	public tk2dTextMesh loadingInProgressText;
	public tk2dUITextInput messageInputText;
	
	/// <summary>
	/// Carries a success flag and a message: cancelClicked sends null, Soomla cancel and finish
	/// send an empty string, and the failure path sends its error text.
	/// </summary>
	readonly Signal2 _dismissed;
	int previousTimeStamp;
	bool isPosting;

    public TwitterPostPopup()
    {
	    _dismissed = new Signal2(typeof(bool), typeof(string));
    }
    
	public virtual Signal2 dismissed{
		get{
			return _dismissed;
		}
	}
	
	public static TwitterPostPopup create(String message, Texture2D pic)
	{
		TwitterPostPopup popup;
		popup = (TwitterPostPopup)STUtils.createObject("Components/TwitterPostPopup", typeof(TwitterPostPopup));
		
		if (message != null)
			popup.messageInputText.Text = (message + " ");
		if (pic)
		{
			popup.picture.texture =  pic;
			// The picture is sized at 20 pixels per meter on the "2x" platform and at 40 on any
			// other platform.
			popup.picture.spriteCollectionSize = tk2dSpriteCollectionSize.PixelsPerMeter(
			    tk2dSystem.CurrentPlatform == "2x" ? 20 : 40);
		    popup.picture.ForceBuild();	
		}
		
		return popup;
	}
	
	public virtual void show()
	{
		enabled = true;
		start();
	}
	
    // Use this for initialization
    public virtual void Start() {

        // Plain assignment replaces any handlers already registered on these events, so while this
        // popup exists it alone receives the social action callbacks.
        ProfileEvents.OnSocialActionCancelled = OnSocialActionCancelled;
        ProfileEvents.OnSocialActionFailed = OnSocialActionFailed;
        ProfileEvents.OnSocialActionFinished = OnSocialActionFinished;
        ProfileEvents.OnSocialActionStarted = OnSocialActionStarted;

	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(isPosting)
		{
			// A stored stamp of zero means "not set yet", so the first frame only records the
			// time. A dot is added once more than 2 whole seconds have passed: stamps 10 then 13
			// differ by 3 and add one dot.
			int currentTimeStamp = (int)Time.fixedTime;
			if(previousTimeStamp == 0)
				previousTimeStamp = currentTimeStamp;
			if(Mathf.Abs(currentTimeStamp-previousTimeStamp) > 2)
			{
				loadingInProgressText.text = loadingInProgressText.text + ".";
				previousTimeStamp = currentTimeStamp;
			}
		}
	}
	
	void start()
	{
		postButton.OnClick += postClicked;
		cancelButton.OnClick += cancelClicked;
	}
	
	void stop()
	{
		postButton.OnClick -= postClicked;
		cancelButton.OnClick -= cancelClicked;
	}
	
	void postClicked()
	{
		postText.color = Color.grey;
		// The buttons are unhooked before the upload, so another tap on Post cannot start a second
		// upload.
		stop();
		
        loadingInProgressText.gameObject.SetActive(true);

		isPosting = true;
        SoomlaProfile.UploadImage(Provider.TWITTER, messageInputText.Text, "stick_tennis_live.png", (Texture2D)picture.texture, "");
    }
	
	void cancelClicked()
	{
		stop();
		dismissed.dispatch(false, null);
	}

    void OnSocialActionCancelled(Provider provider, SocialActionType socialActionType, string message) 
    {
		App.Instance().hideServerWaitIndicator();
		dismissed.dispatch(false, String.Empty);
	}
    void OnSocialActionFailed(Provider provider, SocialActionType actionType, string message, string response) 
    {
		App.Instance().hideServerWaitIndicator();
        this.loadingInProgressText.gameObject.SetActive(false);
		// This sends dismissed(false, "Error Occured. Please try later.") before the localized
		// failure popup is shown.
		HideActivityIndicatorAndShowPopup();
		App.Instance().messagePopup.show(StringsStore.Get("cannotPostOnTwitter"));
	}
    void OnSocialActionFinished(Provider provider, SocialActionType actionType, string message)
    {
		App.Instance().hideServerWaitIndicator();
        this.loadingInProgressText.gameObject.SetActive(false);
		dismissed.dispatch(true, String.Empty);
	}

    void OnSocialActionStarted(Provider provider, SocialActionType actionType, string message)
    {
		App.Instance().showServerWaitIndicator();
	}
	
	void HideActivityIndicatorAndShowPopup()
	{
        string messageToShow = "Error Occured. Please try later.";
		MessagePopup popup = App.Instance().messagePopup;
		popup.show(messageToShow);		
		dismissed.dispatch(false, messageToShow);
	}
	
	// `OnDestroy` is called when the MonoBehaviour will be destroyed.
	// OnDestroy can be used for any custom cleanup that you want to perform.
	public virtual void OnDestroy () {
		dismissed.removeAll ();
		ProfileEvents.OnSocialActionCancelled -= OnSocialActionCancelled;
		// Once this popup's handler is removed, a null event gets an empty delegate, so later
		// invocations still find a non-null handler.
		if (ProfileEvents.OnSocialActionCancelled == null) ProfileEvents.OnSocialActionCancelled = delegate {};
		ProfileEvents.OnSocialActionFailed -= OnSocialActionFailed;
		if (ProfileEvents.OnSocialActionFailed == null) ProfileEvents.OnSocialActionFailed = delegate {};
		ProfileEvents.OnSocialActionFinished -= OnSocialActionFinished;
		if (ProfileEvents.OnSocialActionFinished == null) ProfileEvents.OnSocialActionFinished = delegate {};
		ProfileEvents.OnSocialActionStarted -= OnSocialActionStarted;
		if (ProfileEvents.OnSocialActionStarted == null) ProfileEvents.OnSocialActionStarted = delegate {};
	}
	
	// Clean up this object
	public virtual void dispose () {
		// The picture's material is destroyed explicitly along with the game object.
		DestroyImmediate(picture.renderer.material);		
		Destroy(gameObject);
	}

}
