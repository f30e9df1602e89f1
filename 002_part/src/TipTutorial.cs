/*
 * Instantiates the tip tutorial prefab from Resources and fills its texts from StringsStore. Awake
 * looks up the tap item and child text meshes by path, overwriting any references assigned in the
 * inspector. Start puts the "introLoading" string on the tap label until setTapToContinue replaces
 * it with the "tipTap" string.
 */
using UnityEngine;

public class TipTutorial : MonoBehaviour
{
	
	public tk2dUIItem tapListener;
	
	public tk2dTextMesh welcomeMessage;
	public tk2dTextMesh message; 
	
	public CCText tapToContinue;
		
	public static TipTutorial create()
	{
		return ((GameObject)Instantiate( Resources.Load( "Components/TipTutorial", typeof(GameObject) ) )).GetComponent<TipTutorial>();
	}
	
	public virtual void Awake()
	{
		tapListener = gameObject.GetComponent<tk2dUIItem>();
		welcomeMessage = gameObject.transform.Find( "Welcome" ).GetComponent<tk2dTextMesh>();
		message = gameObject.transform.Find( "Message" ).GetComponent<tk2dTextMesh>();
		tapToContinue = gameObject.transform.FindChild( "Tap/graphic/TapText" ).GetComponent<CCText>();
	}
	
	public virtual void Start()
	{
		welcomeMessage.text = StringsStore.Get( "tipTutorialTitle" );
		message.text = StringsStore.Get( "tipTutorialMessage" );
		tapToContinue.Text = StringsStore.Get( "introLoading" );
	}

	public virtual void setTapToContinue()
	{
		tapToContinue.Text = StringsStore.Get( "tipTap" );
	}
	
	
}
