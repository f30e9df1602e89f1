/*
 * Instantiates the ForceLogoutPopup prefab and returns its component. Awake then looks up the
 * children named "Message" and "OkButton" and assigns them to the message and okButton fields.
 */
using UnityEngine;

[System.Serializable]
public class ForceLogoutPopup : MonoBehaviour {
	
	public tk2dTextMesh message;
	public tk2dUIItem okButton;
	
	public static ForceLogoutPopup create() {
		return ((GameObject) Object.Instantiate(
		Resources.Load("Components/ForceLogoutPopup", typeof(GameObject)))).GetComponent<ForceLogoutPopup>() ;
	}
	
	public virtual void Awake() {
		message 	= this.gameObject.transform.FindChild("Message").GetComponent<tk2dTextMesh>();
		okButton 	= this.gameObject.transform.FindChild("OkButton").GetComponent<tk2dUIItem>();
	}
}
