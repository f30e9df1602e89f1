/*
 * Drives the same hit and swipe signals from presses on a tk2dUIItem. Awake caches the item and
 * turns off multi-touch. OnEnable and OnDisable add and remove the down and up handlers. A press
 * starts a gesture at the touch position and a release ends it. While attached, Update refreshes
 * the latest point on frames where a touch moves. Callers consume the hit flag through isHit or
 * tossBall.
 */
using UnityEngine;

public class UserTouchControl : MonoBehaviour, UserControl {
	tk2dUIItem uiItem;
	bool attached = false;
	
	bool hitting = false;
	
	bool swiping = false;
	Vector2 startPoint = new Vector2(0f, 0f);
	Vector2 latestPoint = new Vector2(0f, 0f);
	
	Vector2 swipePoint = new Vector2(0f, 0f);
	
	public virtual void Awake() {
		uiItem = gameObject.GetComponent<tk2dUIItem>();
		
		// With multi-touch off, Input.touches reports one finger, so Update's loop follows a
		// single touch.
		Input.multiTouchEnabled = false;
		attach();
	}
	
	public virtual void OnEnable() { 
		// Relies on Awake having set uiItem, since Unity runs Awake before OnEnable.
		uiItem.OnDown += OnButtonDown;
		uiItem.OnUp += OnButtonUp;
	}
	
	public virtual void OnDisable() { 
		uiItem.OnDown -= OnButtonDown;
		uiItem.OnUp -= OnButtonUp;
	}
	
	public virtual void Update () {
		if(attached) {
			foreach(Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Moved) {
					updateMouse();
				}
			}
		}
	}
	
	public virtual void attach() {
		attached = true;
		swiping = hitting = false;
	}
	public virtual void detach() { attached = false; }
	public virtual void reset() { swiping = hitting = false; }
	public virtual void ballIsHittable() {}

	public virtual bool isHit() {
		bool ret = hitting;
		hitting = false;
		return ret;
	}	
	public virtual bool tossBall() { return isHit(); }
	public virtual bool wouldHit() { return hitting; }
	public virtual bool wouldToss() {return hitting ; }
	
	public virtual Vector2 swipeDirection() {
		swipePoint.x = latestPoint.x-startPoint.x;
		swipePoint.y = latestPoint.y-startPoint.y;
		
		return swipePoint;
	}
	
	public virtual object isAttached { get { return attached;} }
	
	void OnButtonDown() {
		// Presses while detached are ignored, so no gesture starts and hitting stays false.
		if(!attached) return;
	
		startMouse();
	}
	
	void OnButtonUp() {
		if(!attached) return;
		
		endMouse();
	}
	
	void startMouse() {
		hitting = true;
		swiping = true;
		
		startPoint = uiItem.Touch.position;
		latestPoint = uiItem.Touch.position;
	}
	
	void updateMouse() {
		if(swiping) {
			latestPoint.x = Input.mousePosition.x;
			latestPoint.y = Input.mousePosition.y;
		}
	}
	
	void endMouse() {
		hitting = false;
		swiping = false;
	}
}
