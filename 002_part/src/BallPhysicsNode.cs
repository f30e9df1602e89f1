/*
 * Serializable record grouping the position, ball motion, audio and pause references given at
 * construction.
 */
using System;

[Serializable]
public class BallPhysicsNode {
	
	public Position position;
	public Ball motion;
	public Audio audio;
	public Pause pause;
	
	public BallPhysicsNode( Position _position,Ball _motion, Audio _audio, Pause _pause )
	{
		position = _position;
		motion = _motion;
		audio = _audio;
		pause = _pause;
	}
	
}
