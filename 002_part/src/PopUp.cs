/*
 * A modal layer that fades in and out over a full-screen touch blocker and stacked vignette
 * overlays. Awake builds a 100×100 collider area with a tk2dUIItem and one overlay. OnEnable adds
 * a FadeTransition, snaps it to transparent and disables every child collider. show and hide
 * attach one-shot handlers to the transition's begin and complete signals. These turn the
 * colliders and the background-touch handler on and off and relay progress through the public
 * signals. The shown flag changes as soon as show or hide is called, not when the fade completes,
 * so toggle follows the latest request.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PopUp : MonoBehaviour
{
	private FadeTransition transition;
	private tk2dUIItem backgroudTouch;
	private List<GameObject> bgOverlays = new List<GameObject>();
	private BoxCollider[] colliders;
	public readonly Signal0 backgroundTouched = new Signal0();
	public readonly Signal0 showBegin = new Signal0();
	public readonly Signal0 showComplete = new Signal0();
	public readonly Signal0 hideBegin = new Signal0();
	public Signal0 hideComplete = new Signal0();
	private bool shown;

	public virtual void Awake() {
		GameObject blockingArea = new GameObject("blockingArea");
		STUtils.AddChild(gameObject, blockingArea);
		BoxCollider box = blockingArea.AddComponent<BoxCollider>();
		int xSize = 100;
		int ySize = 100;
		float zSize = 0.1f;

		blockingArea.transform.localPosition = new Vector3(
			blockingArea.transform.localPosition.x,
			blockingArea.transform.localPosition.y,
			0.2f);
		box.size = new Vector3(
			xSize, 
			ySize, 
			zSize);
		box.center = Vector3.zero;

		backgroudTouch = blockingArea.AddComponent<tk2dUIItem>();
		// This handler is added again in showCompleteFunc, which first removes any existing one so
		// it stays attached once until hideBeginFunc removes it.
		backgroudTouch.OnClick += handleTouchOnBackground;
		// One vignette overlay is added by default. transition is still null here, so the setter
		// skips the refresh.
		intensity = 1;
	}
	
	/// <summary>
	/// The getter is private, so the value is readable only inside the class. The count of overlays
	/// is the intensity.
	/// </summary>
	public virtual int intensity {
		private get {
			return bgOverlays.Count;
		}
		set {
			// Adds or removes the difference. For example, going from 1 to 3 gives 2 and adds two
			// overlays. Going from 3 to 1 gives -2, and the second loop runs for i = -2 and -1,
			// removing two. Keep the value at zero or above, because removal always indexes the
			// last overlay.
			int overlaysToAdd = value - intensity;
			for(int i = 0; i < overlaysToAdd; ++i)
				addOverlay();
			for(int i = overlaysToAdd; i < 0; ++i)
				removeOverlay();
			if(overlaysToAdd != 0 && transition) transition.refresh();
		}
	}

	private void addOverlay() {
		GameObject bg = new GameObject("background");
		BitmapSprite.AddSprite("SpriteCollections/Vignette", "vignette", bg, 1);
		STUtils.AddChild(gameObject, bg);
		bg.transform.localPosition = new Vector3(
			bg.transform.localPosition.x,
			bg.transform.localPosition.y,
			0.2f
		);
		bgOverlays.Add(bg);
	}

	private void removeOverlay() {
		UnityEngine.Object.Destroy(bgOverlays[bgOverlays.Count - 1]);
		bgOverlays.RemoveAt(bgOverlays.Count - 1);
	}

	public virtual void OnEnable() {
		// Colliders are collected once per enable. Children added afterwards are not switched on
		// or off by show and hide.
		colliders = gameObject.GetComponentsInChildren<BoxCollider>();
		transition = (FadeTransition)STUtils.AddComponentIfNotAdded(gameObject, typeof(FadeTransition));
		// A 0→0 transit keeps a newly enabled popup transparent.
		StartCoroutine(transition.transit(0, 0, 0.1f, false));
		foreach (BoxCollider box in colliders)
			box.enabled = false;
	}
	
	public void toggle() {
		if(shown)
			hide();
		else
			show();
	}
	
	public void show() {
		show(0.1f);
	}

	public void show(float duration) {
		// Enabling runs OnEnable when the component was disabled. OnEnable creates the transition
		// that the following lines use.
		if(!enabled) enabled = true;
		shown = true;
		transition.begin.addOnce(showBeginFunc);
		transition.complete.addOnce(showCompleteFunc);
		StartCoroutine(transition.transit(0, 1, duration, false));
	}

	private void showBeginFunc() {
		showBegin.dispatch();
		foreach(BoxCollider box in colliders)
			box.enabled = true;
	}

	private void showCompleteFunc() {
		showComplete.dispatch();
		backgroudTouch.OnClick -= handleTouchOnBackground;
		backgroudTouch.OnClick += handleTouchOnBackground;
	}

	public void hide() {
		if(!enabled) enabled = true;
		shown = false;
		// The background handler is removed when hiding begins, but the colliders stay enabled
		// until the fade completes. The popup therefore keeps blocking input during the fade-out
		// without reporting background touches.
		transition.begin.addOnce(hideBeginFunc);
		transition.complete.addOnce(hideCompleteFunc);
		// Hiding always takes 0.1 seconds, whatever duration was used to show.
		StartCoroutine(transition.transit(1, 0, 0.1f, false));
	}

	private void hideBeginFunc() {
		hideBegin.dispatch();
		backgroudTouch.OnClick -= handleTouchOnBackground;
	}

	private void hideCompleteFunc() {
		hideComplete.dispatch();
		foreach (BoxCollider box in colliders)
			box.enabled = false;
	}

	public virtual void showInstantaneously() {
		show(0f);
	}

	private void handleTouchOnBackground() {
		backgroundTouched.dispatch();
	}

	// Hooks for subclasses: stop unhooks their buttons, onPopupHidden follows a hide, dispose
	// releases what they hold.
	public virtual void stop() {}

	public virtual void onPopupHidden() {}

	public virtual void dispose() {}

	public virtual void OnDestroy() {
		// Clears the listeners of the four show and hide signals when the object is destroyed.
		showBegin.removeAll();
		showComplete.removeAll();
		hideBegin.removeAll();
		hideComplete.removeAll();
	}
}
