/*
 * Holds the data components for the ball, its bounce and flame displays, audio requests, pausing
 * and position, plus wrappers that reach a GameObject's components through cached lookups. Most
 * methods only set flags, copy values or queue clips, and nothing in this file acts on them.
 * BallEntityWrapper needs its entity assigned before any getter is read, because each getter
 * fetches from that entity on first use and keeps the result. Audio collects play, loop and stop
 * requests in lists and answers isPlaying from its playing and looping lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Ball : MonoBehaviour {
    public bool isActive;
    public bool inPlay;
    public Vector3d velocity;            //velocity
    public double radius;
    public double bounciness;
    public double friction;
    public double backSpin;
    public bool runningAlongGround;
    public int bounces;

    /// <summary>
    /// Starts with a zero velocity object, the shared ball radius and a backSpin of 1; reset later
    /// zeroes this same velocity object instead of replacing it.
    /// </summary>
    public Ball() {
        velocity = new Vector3d();
        radius = GameSize.ballRadius;
        backSpin = 1;
    }

    /// <summary>
    /// Assigns radius again when Unity awakes the component, so any radius stored on the component
    /// is replaced by GameSize.ballRadius.
    /// </summary>
    public virtual void Awake() {
        radius = GameSize.ballRadius;
    }

    /// <summary>
    /// Returns the ball to an idle state: flags and bounce count are cleared and velocity is zeroed
    /// in place, while radius, bounciness, friction and backSpin keep their values.
    /// </summary>
    public virtual void reset() {
        isActive = false;
        inPlay = false;
        runningAlongGround = false;
        bounces = 0;
        velocity.reset(0,0,0);
    }
}

[System.Serializable]
public class BallEntityWrapper : IEntityWrapper {
    GameObject _entity;
    Ball _state;
    Point3d _position;
    PositionInFive _positionInFive;
    STDisplay _display;

    public override GameObject entity {
        get { return _entity; } 
        set { _entity = value; }
    }
    
    /// <summary>
    /// Fetches the Ball component from entity on first read and caches it; Unity's bool test treats
    /// a destroyed component as missing, so it is then fetched again.
    /// </summary>
    public virtual Ball state {
        get {
            if(!_state) _state = entity.GetComponent(typeof(Ball)) as Ball;
            return _state;
        }
    }

    public virtual Point3d position {
        get {
            // Requires a Position component on entity; the reference to its point is cached, so if
            // Position.point is later replaced, this getter keeps returning the old point.
            if(_position == null) _position = (entity.GetComponent(typeof(Position)) as Position).point as Point3d;
            return _position;
        }
    }

    public virtual PositionInFive positionInFive {
        get {
            if(!_positionInFive) _positionInFive = entity.GetComponent(typeof(PositionInFive)) as PositionInFive;
            return _positionInFive;
        }
    }

    public virtual STDisplay display {
        get {
            if(!_display) _display = entity.GetComponent(typeof(STDisplay)) as STDisplay;
            return _display;
        }
    }
}

[System.Serializable]
public class BounceDisplay : MonoBehaviour {
    public double duration;
    public double timeRemaining;
    public bool bounce;
    public Point3d bounceLocation;

    public BounceDisplay() {
        bounceLocation = new Point3d();
    }

    public virtual void bounceMessage(Point3d location, int count, bool inPlay) {
        // Only the first bounce of a ball in play raises the flag: count 1 with inPlay true gives
        // true, while count 2, or count 1 out of play, gives false.
        bounce = count == 1 && inPlay;
        // Hands location to assign on the Point3d made in the constructor, so the field keeps its
        // own instance.
        bounceLocation.assign(location);
    }
}

[System.Serializable]
public class FlameTrail : MonoBehaviour {
    public bool trailOn;
    public bool flameOn;
    public bool reEnable;
    public bool locationSet;
    public TrailRenderer currentFlameOff;
    public TrailRenderer currentFlameOn;
    public TrailRenderer lastFlameOff;
    public TrailRenderer lastFlameOn;

    /// <summary>
    /// A hit always turns the trail on; the flame is on only for a max-power hit.
    /// </summary>
    public virtual void hitBallMessage(bool maxPower) {
        flameOn = maxPower;
        trailOn = true;
    }

    public virtual void flameOff() {
        flameOn = false;
    }

    /// <summary>
    /// Also clears locationSet, so the trail's location counts as unset until it is set again.
    /// </summary>
    public virtual void trailOff() {
        trailOn = false;
        locationSet = false;
    }

    public virtual void reset() {
        reEnable = true;
    }
}

[System.Serializable]
public class PositionInFive : MonoBehaviour {
    public Point3d point;
    public Vector3d velocity;

    public PositionInFive() {
        point = new Point3d();
        velocity = new Vector3d();
    }
}

[System.Serializable]
public class Audio : MonoBehaviour {
    public double volume;
    /// <summary>
    /// Request queues: play, loop and stop take clips, playSequence takes clip arrays, and
    /// soundComplete takes finished sources.
    /// </summary>
    public List<AudioClip> toPlay;
    public List<AudioClip> toLoop;
    public List<AudioClip> toStop;
    public List<UnityScript.Lang.Array> toPlaySequence;
    public List<AudioSource> toStopChannels;
    public double currentVolume;

    public List<SoundWrapper> playing;
    public List<SoundWrapper> looping;

    public Audio() {
        volume = 1;
        toPlay = new List<AudioClip>();
        toLoop = new List<AudioClip>();
        toStop = new List<AudioClip>();
        toPlaySequence = new List<UnityScript.Lang.Array>();
        toStopChannels = new List<AudioSource>();
        currentVolume = 1;

        playing = new List<SoundWrapper>();
        looping = new List<SoundWrapper>();
    }

    /// <summary>
    /// Ignores null and skips a clip already waiting in toPlay, so a clip queued twice while still
    /// in the list is kept once.
    /// </summary>
    public virtual void play(AudioClip sound) {
        if(sound == null) return;
        if(toPlay.Count == 0 || !toPlay.Contains(sound))
                toPlay.Add(sound);
    }

    /// <summary>
    /// Unlike play, every sequence is added, with no null or duplicate check.
    /// </summary>
    public virtual void playSequence(UnityScript.Lang.Array sounds) {
        toPlaySequence.Add(sounds);
    }

    public virtual void loop(AudioClip sound) {
        if(sound == null) return;
        if(toLoop.Count == 0 || !toLoop.Contains(sound))
                toLoop.Add(sound);
    }

    /// <summary>
    /// Keeps each clip once like play, but has no null check, so a null clip is queued.
    /// </summary>
    public virtual void stop(AudioClip sound) {
        if(toStop.Count == 0 || !toStop.Contains(sound))
                toStop.Add(sound);
    }

    public virtual void soundComplete(AudioSource target) {
        toStopChannels.Add(target);
    }

    /// <summary>
    /// Searches looping first, then playing, and returns true on the first entry whose clip
    /// matches; if both lists are empty, it returns false.
    /// </summary>
    public virtual bool isPlaying(AudioClip clip) {
        for(var i = 0; i < looping.Count; i++) if(looping[i].audioClip == clip) return true;
        for(var i = 0; i < playing.Count; i++) if(playing[i].audioClip == clip) return true;
        return false;
    }
}

[System.Serializable]
public class IEntityWrapper : MonoBehaviour {
    public virtual GameObject entity {
        get { return null; } 
        set {}
    }

    // The entity's components, for wrappers that have them.
    public virtual Player state { get { return null; } }
    public virtual Hitting hitting { get { return null; } }
    public virtual Score score { get { return null; } }
    public virtual PlayerEvents events { get { return null; } }
    public virtual Point3d position { get { return null; } }
    public virtual PlayerConfig config { get { return null; } }
    public virtual ScoreConfig scoreConfig { get { return null; } }
    public virtual BallMachine ballMachine { get { return null; } }
}

[System.Serializable]
public class Pause : MonoBehaviour {
    public bool paused;

    public virtual void pause() {
        paused = true;
    }

    public virtual void resume() {
        paused = false;
    }
}

[System.Serializable]
public class Position : MonoBehaviour {
    public Point3d point;
}
