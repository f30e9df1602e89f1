/*
 * Serializable record whose empty constructor leaves all four references null.
 */
using System;

[Serializable]
public class BounceDisplayNode {

	public BounceDisplay bounce;
	public STDisplay display;
	public Position position;
	public Pause pause;
	
	public BounceDisplayNode()
	{
		
	}
}
