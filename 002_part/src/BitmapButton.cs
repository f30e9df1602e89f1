/*
 * Makes a movie clip behave as a button with up, down and hit-test symbols and two signals. A
 * mouse down records the stage position and shows the hit-test symbol. A mouse up close to that
 * point, or a click, fires downAndUp, and a click also fires click first. Both routes go through
 * guardedDispatchDownAndUp, which lets downAndUp fire at most once per frame and toggles between
 * the up and down symbols each time it fires.
 */
using System;
using Boo.Lang;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;

[Serializable]
public class BitmapButton : MovieClip, Disposable
{
	public Signal0 click;
	public Signal0 downAndUp;
	
	public double scale = 1;
	protected String pathStr;
	protected String upStateStr;
	protected String downStateStr;
	protected String hitTestStateStr;
	protected String currentStr;
	
	public bool downAndUpEnabled;

	private double downX;
	private double downY;

	/// <summary>
	/// Squared distance a press may drift before release and still count as a press; it grows with
	/// ScreenSize.dpi squared.
	/// </summary>
	private double distanceLimitSq = 50 * ScreenSize.dpi * ScreenSize.dpi / 40000;

	public bool dispatchedThisFrame;

	/// <summary>
	/// The base symbol is path + up. An empty state name leaves its field null, and the state
	/// setters then skip that state.
	/// </summary>
	public BitmapButton(String path, String up, String down, String hitTest) : base(path + up)
	{
		pathStr = path;
		
		if (!(String.IsNullOrEmpty(up)))
			upStateStr = up;
		
		if (!(String.IsNullOrEmpty(down)))
			downStateStr = down;
		
		if (!(String.IsNullOrEmpty(hitTest)))
			hitTestStateStr = hitTest;

		currentStr = up;

		click = new Signal0();
		downAndUp = new Signal0();

		mouseChildrenEnabled = false;
		
		addEventListener(MouseEvent.CLICK, _event => dispatchClick((MouseEvent)_event));
		addEventListener(MouseEvent.MOUSE_DOWN, _event => enableDownAndUp((MouseEvent)_event));
		addEventListener(MouseEvent.MOUSE_UP, _event => dispatchDownAndUp((MouseEvent)_event));
		
		addEventListener(MouseEvent.MOUSE_ENTER, _event => mouseOver((MouseEvent)_event));
		addEventListener(MouseEvent.MOUSE_LEAVE, _event => mouseOut((MouseEvent)_event));
	}
	public BitmapButton()
	{
		pathStr = String.Empty;
		upStateStr = String.Empty;
		downStateStr = String.Empty;
		hitTestStateStr = null;
		currentStr = null;

		click = new Signal0();
		downAndUp = new Signal0();

		mouseChildrenEnabled = false;
		
		addEventListener(MouseEvent.CLICK, _event => dispatchClick((MouseEvent)_event));
		addEventListener(MouseEvent.MOUSE_DOWN, _event => enableDownAndUp((MouseEvent)_event));
		addEventListener(MouseEvent.MOUSE_UP, _event => dispatchDownAndUp((MouseEvent)_event));
		
		addEventListener(MouseEvent.MOUSE_ENTER, _event => mouseOver((MouseEvent)_event));
		addEventListener(MouseEvent.MOUSE_LEAVE, _event => mouseOut((MouseEvent)_event));
	}

	public virtual void blockEvents()
	{
		addEventListener(MouseEvent.MOUSE_DOWN, _event => blockEvent((MouseEvent)_event));
		addEventListener(MouseEvent.MOUSE_UP, _event => blockEvent((MouseEvent)_event));
		addEventListener(MouseEvent.CLICK, _event => blockEvent((MouseEvent)_event));
	}

	private void mouseOver(MouseEvent _event)
	{
		hit = true;
	}
	
	private void mouseOut(MouseEvent _event)
	{
		hit = false;
		
		// If the last downAndUp toggled the button to its down symbol, leaving it flips the button
		// back to up and cancels this leave event.
		if (currentStr == downStateStr)
		{
			setUpState();
			_event.cancel();
		}
	}
	
	private void blockEvent(MouseEvent _event)
	{
		_event.cancel();
	}
	
	public bool hit;
	public bool clickdispatched;
	public String disabledStr;

	/// <summary>
	/// Fires click before trying downAndUp. In a frame where the mouse-up already fired downAndUp,
	/// a click still raises click but not a second downAndUp.
	/// </summary>
	public virtual void dispatchClick(MouseEvent _event)
	{
		clickdispatched = true;
		click.dispatch();
		guardedDispatchDownAndUp();
	}
	
	public virtual void enableDownAndUp(MouseEvent _event)
	{
		downX = _event.stageX;
		downY = _event.stageY;

		downAndUpEnabled = true;
		hit = true;
		
		if (!(String.IsNullOrEmpty(hitTestStateStr)))
			setSymbolName(hitTestStateStr);
	}

	/// <summary>
	/// The flag is cleared first, so each press is tested once. Example: a press at (100, 100) and
	/// a release at (103, 104) give dx 3, dy 4 and distanceSq 25, which fires only if 25 is below
	/// distanceLimitSq.
	/// </summary>
	public virtual void dispatchDownAndUp(MouseEvent _event)
	{
		if (downAndUpEnabled) 
		{
			downAndUpEnabled = false;

			double dx = _event.stageX - downX;
			double dy = _event.stageY - downY;

			double distanceSq = dx * dx + dy * dy;

            if (distanceSq < distanceLimitSq) {
			    guardedDispatchDownAndUp();
			} 
		}
	}

	private void guardedDispatchDownAndUp()
	{
		if (!dispatchedThisFrame)
        {
			dispatchedThisFrame = true;
			downAndUp.dispatch();
			setCurrentState();
			// This listener removes itself on the next frame in resetDownAndUp and clears
			// dispatchedThisFrame, so downAndUp can fire again from then on.
			addEventListener(CEvent.ENTER_FRAME, resetDownAndUp);
			clickdispatched = false;
		}
	}

	private void resetDownAndUp(CEvent _event)
	{
		removeEventListener(CEvent.ENTER_FRAME, resetDownAndUp);
		dispatchedThisFrame = false;
	}

	/// <summary>
	/// Nothing changes when currentStr matches neither state or when the target state's name is
	/// empty.
	/// </summary>
	public virtual void setCurrentState()
	{
		if (currentStr == upStateStr && !(String.IsNullOrEmpty(downStateStr)))
		{
			setSymbolName(downStateStr);
			currentStr = downStateStr;
		}
		else if (currentStr == downStateStr && !(String.IsNullOrEmpty(upStateStr)))
		{
			setSymbolName(upStateStr);
			currentStr = upStateStr;
		}
	}

	public virtual void setUpState()
	{
		if (!(String.IsNullOrEmpty(upStateStr)))
		{
			setSymbolName(upStateStr);
			currentStr = upStateStr;
		}
	}
	
	public virtual void setDownState()
	{
		if (!(String.IsNullOrEmpty(downStateStr)))
		{
			setSymbolName(downStateStr);
			currentStr = downStateStr;
		}
	}
	
	public virtual void disable()
	{
		// Without a disabledStr the button stays mouse-enabled and its symbol is left unchanged.
		if (disabledStr == null) return;
		
		mouseEnabled = false;
		
		if (currentStr != disabledStr)
		{
			setSymbolName (disabledStr);
			currentStr = downStateStr;
		}
	}
	
	public virtual void enable()
	{
		mouseEnabled = true;
		
		if (currentStr != upStateStr)
		{
			setSymbolName (upStateStr);
			currentStr = upStateStr;
		}
	}
	
	public virtual void dispose()
	{
		click.removeAll();
		downAndUp.removeAll();

		// The clip is detached from its parent only while it is on stage; listeners on both
		// signals are removed either way.
		if (stage != null && parent != null)
			parent.removeChild(this);

		clearContextCache();
	}

}
