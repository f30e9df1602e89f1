/*
 * Serializable record of hit, player, racquet and position references plus a GameObject, all left
 * null by the constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class HitAiNode {
	
	public HitAi hit;
	public Hitting hitting;
	public PlayerEvents events;
	public PlayerConfig skills;
	public Racquet racquet;
	public Player player;
	public Position position;
	public Pause pause;
	public GameObject entity;
	
	public HitAiNode()
	{
		
	}
}
