/*
 * Serializable record of user hit and player references, all left null by the constructor.
 */
using System;

[Serializable]
public class HitUserNode {
	
	public HitUser hit;
	public Hitting hitting;
	public PlayerEvents events;
	public PlayerConfig skills;
	public Player player;
	public Position position;
	public Pause pause;
	
	public HitUserNode()
	{
		
	}
}
