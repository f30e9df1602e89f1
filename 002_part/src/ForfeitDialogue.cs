/// <summary>
/// Yes/no dialogue, loaded from a prefab, that turns button clicks into the yes and no signals.
/// Awake looks up the Message, YesButton and NoButton children by name. OnEnable subscribes the
/// click handlers and OnDisable removes them. Because show and hide toggle the GameObject, they
/// also attach and detach the buttons.
/// </summary>
[System.Serializable]
public class ForfeitDialogue : UnityEngine.MonoBehaviour{
    public tk2dTextMesh message;
    public Signal0 yes;
    public Signal0 no;
    public tk2dUIItem yesButton;
    public tk2dUIItem noButton;
    
    public ForfeitDialogue():base() {
        this.yes = new Signal0();
        this.no = new Signal0();
    }
    
    public static ForfeitDialogue create() {
        // GetComponent with as returns null if the instance has no ForfeitDialogue component.
        var obj = UnityEngine.Object.Instantiate( UnityEngine.Resources.Load("Components/ForfeitDialogue", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject ) as UnityEngine.GameObject;
        return obj.GetComponent( typeof(ForfeitDialogue) ) as ForfeitDialogue;
    }
    
    public virtual void Awake() {
        // These lookups overwrite any inspector references; a missing child makes the GetComponent
        // call fail with a NullReferenceException.
        this.message = this.gameObject.transform.FindChild("Message").GetComponent( typeof(tk2dTextMesh) ) as tk2dTextMesh;
        this.yesButton = this.gameObject.transform.FindChild("YesButton").GetComponent( typeof(tk2dUIItem) ) as tk2dUIItem;
        this.noButton = this.gameObject.transform.FindChild("NoButton").GetComponent( typeof(tk2dUIItem) ) as tk2dUIItem;
    }        
    
    public virtual void OnEnable () {
        this.start();
    }
    
    public virtual void OnDisable () {
        this.stop();
    }
    
    public virtual void start () {
        this.yesButton.OnClick += this.yesButtonClicked;
        this.noButton.OnClick += this.noButtonClicked;
    }
    
    public virtual void stop () {
        this.yesButton.OnClick -= this.yesButtonClicked;
        this.noButton.OnClick -= this.noButtonClicked;
    }
    
    private void yesButtonClicked () {
        this.yes.dispatch();
    }
    
    private void noButtonClicked () {
        this.no.dispatch();
    }
    
    public virtual void show() {
        this.gameObject.SetActive( true );
    }
    
    public virtual void hide() {
        this.gameObject.SetActive( false );
    }
}
