/*
 * Turns mouse motion into a hit signal and a swipe vector. Update watches the per-frame mouse
 * axes: movement starts a gesture that records start and latest positions, and a still frame ends
 * it. Callers poll isHit or tossBall, which consume the hit flag, and read swipeDirection for the
 * drag.
 */
using UnityEngine;

public class UserMouseControl : MonoBehaviour, UserControl {
	bool hitting = false;
	bool swiping = false;
	Vector2 startPoint;
	Vector2 latestPoint;	
	bool attached = false;
	Vector2 swipePoint = Vector2.zero;
	public bool mouseMoving = false;
	public UserMouseControl () {
		swipePoint = Vector2.zero;
	}
	
	public virtual void Awake() {
		attach();
	}
	
	public virtual void Update () {
		if(!attached) {
			return;
		}
		// Both axis deltas are zero on any frame the mouse did not move, so one still frame ends
		// the gesture.
		float x = Input.GetAxis("Mouse X");
		float y = Input.GetAxis("Mouse Y");
		if(x==0 && y==0) {
			// The final position is captured before endMouse clears swiping, because updateMouse
			// ignores positions once swiping is false.
			if(mouseMoving) { updateMouse(); endMouse(); }
			mouseMoving = false;
		} else {
			if(!mouseMoving) {
				startMouse();
				mouseMoving = true;
			} else updateMouse();
		}
	}
	public virtual object isAttached { get { return attached;} }	
	public virtual void attach() {
		hitting = swiping = false;
		attached = true;
	}
	public virtual void detach() {
		attached = false;
	}
	public virtual void reset() {
		hitting = swiping = mouseMoving = false;
	}
	public virtual void ballIsHittable() {}
	void startMouse() {
		hitting = true;
		swiping = true;
		startPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		latestPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}
	void updateMouse() {
		if(swiping) {
			latestPoint.x = Input.mousePosition.x;
			latestPoint.y = Input.mousePosition.y;
		}
	}
	void endMouse() {
		hitting = swiping = false;
	}
	public virtual bool tossBall() { return isHit();	}
	/// <summary>
	/// Clears the flag as it reads it, so a second call in the same gesture returns false.
	/// </summary>
	public virtual bool isHit ()
	{
		bool ret = hitting;
		hitting = false;
		return ret;
	}	
	public virtual bool wouldHit () {	return hitting;	}
	public virtual bool wouldToss () { return hitting;	}
	/// <summary>
	/// Latest minus start in screen pixels: start (100,50) and latest (160,20) give (60,-30). The
	/// returned vector is the reused swipePoint field.
	/// </summary>
	public virtual Vector2 swipeDirection ()
	{
		swipePoint.x = latestPoint.x-startPoint.x;
		swipePoint.y = latestPoint.y-startPoint.y;
		return swipePoint;
	}
}
