/*
 * Serializable record whose empty constructor leaves all four references null.
 */
using System;

[Serializable]
public class PositionInFiveNode {

	public Position position;
	public Ball motion;
	public PositionInFive positionInFive;
	public Pause pause;
	
	public PositionInFiveNode()
	{
		
	}
}
