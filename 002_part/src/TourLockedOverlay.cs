/*
 * A popup overlay created from a prefab. Awake adds or reuses a PopUp. The buttons are wired only
 * after showing completes and unwired when hiding begins, and the object is destroyed once hiding
 * completes. The OK button both hides the popup and dispatches onShowTrainingMenu.
 */
using UnityEngine;

[System.Serializable]
public class TourLockedOverlay: MonoBehaviour
{
	public readonly Signal0 onShowTrainingMenu = new Signal0();
	public PopUp popUp;
	public tk2dTextMesh message;
	public tk2dUIItem okButton, closeButton;
	
	public static TourLockedOverlay create()
	{
		return (TourLockedOverlay) STUtils.createObject("Components/TourLockedOverlay",typeof(TourLockedOverlay));
	}

	public virtual void Awake()
	{
		popUp = (PopUp)STUtils.AddComponentIfNotAdded(this.gameObject,typeof(PopUp)) ;
		popUp.intensity = 3;
		popUp.hideBegin.add(()=>{
			okButton.OnClick -= popUp.hide;
			okButton.OnClick -= onShowTrainingMenu.dispatch;
			closeButton.OnClick -= popUp.hide;
			
		});	
		popUp.hideComplete.add(()=>{
			Destroy(this.gameObject);
		});
		
		popUp.showComplete.add(()=>{
			okButton.OnClick += popUp.hide;
			okButton.OnClick += onShowTrainingMenu.dispatch;
			closeButton.OnClick += popUp.hide;
		});
				
		// A touch on the background also hides the popup, which then runs the same
		// unwire-and-destroy sequence.
		popUp.backgroundTouched.add(popUp.hide);
	}

	
	/// <summary>
	/// Clears all subscribers when the object is destroyed so they no longer hold a reference to
	/// it.
	/// </summary>
	public virtual void OnDestroy()
	{
		onShowTrainingMenu.removeAll();
	}
}
