/*
 * Serializable holder for the ball machine's list of Delivery entries, kept by reference.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BallMachineConfig {
	public List<Delivery> deliveries;

	public BallMachineConfig(List<Delivery> deliveries) {
		this.deliveries = deliveries;
	}
}
