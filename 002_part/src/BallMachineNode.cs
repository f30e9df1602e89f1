/*
 * Serializable record whose empty constructor leaves all three references null.
 */
using System;

[Serializable]
public class BallMachineNode {
	
	public BallMachine ballMachine;
	public PlayerEvents events;
	public Pause pause;
	
	public BallMachineNode()
	{
		
	}
}
