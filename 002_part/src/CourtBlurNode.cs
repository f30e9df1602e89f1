/*
 * Serializable record of a court blur and display; the constructor sets nothing.
 */
using System;

[Serializable]
public class CourtBlurNode {
	
	public CourtBlur court;
	public STDisplay display;
	
	public CourtBlurNode()
	{
		
	}
}
