/*
 * Wraps one GameObject and reads its components on first use. Each property calls GetComponent
 * once and caches the result in a field.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PlayerEntityWrapper : IEntityWrapper {
	GameObject _entity;
	Player _state;
	Hitting _hitting;
	Score _score;
	PlayerEvents _events;
	Point3d _position;
	PlayerConfig _config;
	ScoreConfig _scoreConfig;
	BallMachine _ballMachine;

	/// <summary>
	/// Setting a new entity does not clear the cached components, so values already fetched still
	/// come from the previous object.
	/// </summary>
	public override GameObject entity {
		get {
			return _entity;
		}
		set {
			_entity = value;
		}
	}

	public override Player state {
		get {
			// The ! test uses Unity's object truth check, so the component is fetched again both
			// when it is missing and when it has been destroyed.
			if (!_state) _state = entity.GetComponent(typeof(Player)) as Player;
			return _state;
		}
	}

	public override Hitting hitting {
		get {
			if (!_hitting) _hitting = entity.GetComponent(typeof(Hitting)) as Hitting;
			return _hitting;
		}
	}

	public override Score score {
		get {
			if (!_score) _score = entity.GetComponent(typeof(Score)) as Score;
			return _score;
		}
	}

	public override PlayerEvents events {
		get {
			if (!_events) _events = entity.GetComponent(typeof(PlayerEvents)) as PlayerEvents;
			return _events;
		}
	}

	public override Point3d position {
		get {
			// Uses == null instead of the Unity truth check and reads _entity directly. The
			// Position component's point is cached as it is returned.
			if (_position == null) _position = _entity.GetComponent<Position>().point as Point3d;
			return _position;
		}
	}

	public override PlayerConfig config {
		get	{
			// A null result from the cast is not cached as found, so the next read tries
			// GetComponent again.
			if ( _config == null ) _config = _entity.GetComponent<PlayerConfigComponent>().playerConfig as PlayerConfig;
			return _config;
		}
	}

	public override ScoreConfig scoreConfig {
		get {
			if ( !_scoreConfig ) _scoreConfig = entity.GetComponent(typeof(ScoreConfig)) as ScoreConfig;
			return _scoreConfig;
		}
	}

	public override BallMachine ballMachine {
		get {
			// If the entity has no BallMachine, every read calls GetComponent again and returns
			// null.
			if ( !_ballMachine ) _ballMachine = entity.GetComponent(typeof(BallMachine)) as BallMachine;
			return _ballMachine;
		}
	}
}
