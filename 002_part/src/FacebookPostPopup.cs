/// <summary>
/// Popup that lets the player edit a message, with an optional picture, and reports the outcome
/// through the dismissed signal as (posted, text). create loads the prefab and fills the input text
/// and the picture. show enables the component and subscribes the two button handlers. Either
/// button unsubscribes both handlers before dispatching, so each show reports one choice. After
/// Post, Update keeps appending dots to the loading text.
/// </summary>
[System.Serializable]
public class FacebookPostPopup : UnityEngine.MonoBehaviour{
    public tk2dUIItem cancelButton;
    public tk2dUIItem postButton;
    public tk2dTextMesh cancelText;
    public tk2dTextMesh postText;
    public SmartTextMesh messageText;
    public tk2dSpriteFromTexture picture;
    public tk2dTextMesh loadingInProgressText;
    public tk2dUITextInput messageInputText;
    
    /// <summary>
    /// Created in the constructor; OnDestroy removes all of its listeners.
    /// </summary>
    readonly Signal2 _dismissed;
    int previousTimeStamp;
    bool isPosting=false;

    public FacebookPostPopup() {
        _dismissed = new Signal2( typeof(bool), typeof(string) );
    }
    
    public virtual Signal2 dismissed
    {
        get { return _dismissed; }
    }
    
    public static FacebookPostPopup create(string message, UnityEngine.Texture2D pic) {
        FacebookPostPopup fpp = (FacebookPostPopup)STUtils.createObject("Components/FacebookPostPopup",typeof(FacebookPostPopup));
        if( message != null ) {
            // A trailing space is added after a given message; a null message leaves the prefab's
            // text.
            fpp.messageInputText.Text = message + " ";
        }
        if( pic ) {
            fpp.picture.texture = pic;
            fpp.picture.spriteCollectionSize = tk2dSpriteCollectionSize.PixelsPerMeter( tk2dSystem.CurrentPlatform=="2x" ? 20 : 40 );
            // Rebuilds the sprite so the new texture and pixels-per-meter size take effect.
            fpp.picture.ForceBuild();
        }

        return fpp;
    }
    
    public virtual void show() {
        this.enabled = true;
        this.start();
    }
    
    public virtual void Awake() {
    }     
    
    public virtual void Update() {
        if( !isPosting ) return;
        
        // fixedTime is cut to whole seconds, and a previousTimeStamp of 0 means no time has been
        // recorded yet. If 5 is recorded, a dot is added at 8, then the next at 11.
        var seconds = (int)UnityEngine.Time.fixedTime;
        if( previousTimeStamp == 0 ) {
            previousTimeStamp = seconds;
        }
        if ( UnityEngine.Mathf.Abs(seconds-previousTimeStamp) > 2 ) {
            loadingInProgressText.text += ".";
            previousTimeStamp = seconds;
        }
    }
    
    private void start () {
        this.postButton.OnClick += this.postClicked;
        this.cancelButton.OnClick += this.cancelClicked;
    }
    
    private void stop () {
        this.postButton.OnClick -= this.postClicked;
        this.cancelButton.OnClick -= this.cancelClicked;
    }
    
    private void postClicked () {
        this.postText.color = UnityEngine.Color.grey;
        this.stop();
        // The reported text is read from messageText; then the loading text is shown and Update
        // starts adding dots.
        this.dismissed.dispatch( true, this.messageText.text );

        this.loadingInProgressText.gameObject.SetActive(true);
        isPosting = true;
    }
    
    private void cancelClicked () {
        this.stop();
        this.dismissed.dispatch( false, null );
    }
    
    public virtual void OnDestroy() {
        this.dismissed.removeAll();
    }
    
    public virtual void dispose() {
        // The picture's material is destroyed immediately, while the GameObject is only queued for
        // destruction.
        UnityEngine.Object.DestroyImmediate( picture.renderer.material );
        UnityEngine.Object.Destroy( this.gameObject );
    }
}
