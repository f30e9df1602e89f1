/*
 * Serializable record of player, animation, events, pause and a GameObject, all left null by the
 * constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAnimationNode {
	
	public Player player;
	public PlayerAnimation animation;
	public PlayerEvents events;
	public Pause pause;
	public GameObject entity;
	
	public PlayerAnimationNode()
	{
		
	}
}
