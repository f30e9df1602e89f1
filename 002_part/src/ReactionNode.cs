/*
 * Serializable record of reaction, events and pause, left null by the constructor.
 */
using System;

[Serializable]
public class ReactionNode {
	
	public Reaction reaction;
	public PlayerEvents events;
	public Pause pause;
	
	public ReactionNode()
	{
	
	}
}
