/*
 * Serializable record of a pracometer and hitting, left null by the constructor.
 */
using System;

[Serializable]
public class PracometerNode {
	
	public Pracometer pracometer;
	public Hitting hitting;
	 
	public PracometerNode()
	{
		
	}
	
}
