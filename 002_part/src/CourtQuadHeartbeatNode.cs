/*
 * Serializable record of a heartbeat and display; the constructor sets nothing.
 */
using System;

[Serializable]
public class CourtQuadHeartbeatNode {
	
	public CourtQuadHeartbeat heartbeat;
	public STDisplay display;
	
	public CourtQuadHeartbeatNode()
	{
		
	}
}
