/*
 * Lets the arrow keys stand in for a swipe. Each frame while attached, Update records which arrow
 * key was released. The hit, toss and direction queries read those sticky flags until reset or
 * attach clears them. The constructor attaches the control when it is created.
 */
using System;

[System.Serializable]
public class UserKeyboardControl : UnityEngine.MonoBehaviour , UserControl
{
	private  bool attached;

	private  bool leftDown;

	private  bool rightDown;

	private  bool upDown;

	private  bool downDown;
	
	private UnityEngine.Vector2 swipePoint;

	public UserKeyboardControl ()
	{
		UnityEngine.Vector2 temp;
		temp = new UnityEngine.Vector2 ();
		this.swipePoint = temp;
		this.attach ();
	}

	public virtual object isAttached {
		[Boo.Lang.DuckTypedAttribute]
		get {
			return (this.attached);
		}
	}

	public virtual void attach ()
	{
		this.leftDown = false;
		this.rightDown = false;
		this.upDown = false;
		this.downDown = false;
		this.attached = true;
	}

	public virtual void Update ()
	{
		if (this.attached) {
			this.keyDown ();
		}
	}

	public virtual void detach ()
	{
		this.attached = false;
	}

	public virtual void reset ()
	{
		this.leftDown = false;
		this.rightDown = false;
		this.upDown = false;
		this.downDown = false;
	}

	public virtual void ballIsHittable ()
	{
	}

	private void keyDown ()
	{
		// The else-if chain records at most one release per frame, checked in the order left,
		// right, up, down. Flags are only ever set here.
		if (UnityEngine.Input.GetKeyUp ("left")) {
			this.leftDown = true;
		} else {
			if (UnityEngine.Input.GetKeyUp ("right")) {
				this.rightDown = true;
			} else {
				if (UnityEngine.Input.GetKeyUp ("up")) {
					this.upDown = true;
				} else {
					if (UnityEngine.Input.GetKeyUp ("down")) {
						this.downDown = true;
					}
				}
			}
		}
	}

	public virtual bool tossBall ()
	{
		return (this.isHit ());
	}

	/// <summary>
	/// True once any arrow key has been released since the last reset or attach; tossBall, wouldHit
	/// and wouldToss return the same answer.
	/// </summary>
	public virtual bool isHit ()
	{
		bool result;
		result = this.leftDown;
		if (!result) {
			result = this.rightDown;
		}
		if (!result) {
			result = this.upDown;
		}
		if (!result) {
			result = this.downDown;
		}
		return result;
	}

	public virtual bool wouldHit ()
	{
		return (this.isHit ());
	}

	public virtual bool wouldToss ()
	{
		return (this.isHit ());
	}

	/// <summary>
	/// Each flag adds 100 on its axis, so opposite keys cancel each other. Left plus up gives
	/// (-100, 100), and left plus right gives an x of 0.
	/// </summary>
	public virtual UnityEngine.Vector2 swipeDirection ()
	{
		this.swipePoint.x = 0;
		if ((bool)this.leftDown) {
			this.swipePoint.x -= 100;
		}
		if ((bool)this.rightDown) {
			this.swipePoint.x += 100;
		}
		this.swipePoint.y = 0;
		if ((bool)this.upDown) {
			this.swipePoint.y += 100;
		}
		if ((bool)this.downDown) {
			this.swipePoint.y -= 100;
		}
		return (this.swipePoint);
	}
}
