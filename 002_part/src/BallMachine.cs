/*
 * Steps through config.deliveries in a loop. nextDelivery advances the index modulo the list count
 * before reading, so the first call after reset returns entry 1, not entry 0. An empty list makes
 * the modulo throw.
 */
using System;
using UnityEngine;

[Serializable]
public partial class BallMachine : MonoBehaviour {
	private PlayerEntityWrapper opponent;
	public BallMachineConfig config;

	public int _currentDelivery;

	public virtual Delivery nextDelivery() {
		_currentDelivery = (_currentDelivery+1) % config.deliveries.Count;
		return config.deliveries[_currentDelivery];
	}

	public virtual Delivery currentDelivery {
		get {
			return config.deliveries[_currentDelivery];
		}
	}

	public virtual void reset() {
		_currentDelivery = 0;
	}
}
