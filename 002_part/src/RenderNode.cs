/*
 * Pairs a display with a position; the constructor takes the display first.
 */
using System;

[Serializable]
public class RenderNode {

	public Position position;
	public STDisplay display;
	
	public RenderNode( STDisplay _display, Position _position )
	{
		position = _position;
		display = _display;
	}
}
