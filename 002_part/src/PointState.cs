/*
 * Collects what happened during a point, from bounce, net, out-of-bounds and swing messages, as
 * flags for later reading; reset clears them for the next point.
 */
using UnityEngine;

[System.Serializable]
public class PointState : MonoBehaviour {
    public bool serveHitNetAndOver;

    //point status
    public int pointCompleteState;
    public double pointCompleteCountdown;
    public bool pointCompleteAnimated;

    public bool bounce;
    public Point3d bounceLocation;
    public int bounceCount;
    public bool hitNet;
    public bool hitNetAndOver;
    public bool outOfBounds;
    public bool winner;

    public bool playerSwungAtBall;

    public PointState() {
        bounceLocation = new Point3d();
    }

    /// <summary>
    /// Unlike BounceDisplay, bounce follows inPlay alone and the count is stored, so later bounces
    /// are recorded too.
    /// </summary>
    public virtual void bounceMessage(Point3d location, int count, bool inPlay) {
        bounce = inPlay;
        bounceCount = count;
        bounceLocation.assign(location);
    }

    public virtual void hitNetMessage() {
        hitNet = true;
    }

    public virtual void hitNetAndOverMessage() {
        hitNetAndOver = true;
    }

    public virtual void outOfBoundsMessage() {
        outOfBounds = true;
    }

    public virtual void swingAtBall() {
        playerSwungAtBall = true;
    }

    public virtual void swingAtBall(bool flaming) {
        playerSwungAtBall = true;
    }

    /// <summary>
    /// bounceLocation, pointCompleteCountdown and pointCompleteAnimated are not cleared here, so
    /// they keep the last point's values until overwritten.
    /// </summary>
    public virtual void reset() {
        serveHitNetAndOver = false;

        bounce = false;
        bounceCount = 0;
        hitNet = false;
        hitNetAndOver = false;
        outOfBounds = false;
        pointCompleteState = 0;

        winner = false;
        playerSwungAtBall = false;
    }
}
