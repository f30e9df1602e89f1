/*
 * A display sprite whose blockEvents adds listeners that cancel each mouse down, up and click it
 * receives; each call adds another set of these listeners.
 */
using System;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

[Serializable]
public class STSprite : Sprite
{
	public STSprite()
	{
	}
	
	public virtual void blockEvents()
	{
		addEventListener(MouseEvent.MOUSE_DOWN, _event => blockEvent((MouseEvent)_event));
		addEventListener(MouseEvent.MOUSE_UP, _event => blockEvent((MouseEvent)_event));
		addEventListener(MouseEvent.CLICK, _event => blockEvent((MouseEvent)_event));
	}
	
	private void blockEvent(MouseEvent _event)
	{
		_event.cancel();
	}
}
