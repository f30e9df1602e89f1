/*
 * Holds a player's shot: the target point, timing values, swipe direction and flags. hitNet sets
 * forceHitNet, and reset clears only that flag while the other fields keep their values.
 */
using UnityEngine;

[System.Serializable]
public class Hitting : MonoBehaviour {
    public Point3d target;
    public double hitTimingY;
    public bool hitting;
    public bool dropShot;

    public Vector2 swipeDirection;
    public double hitTimingOffset;
    public bool forceHitNet;

    public Hitting() {
        target = new Point3d();
        swipeDirection = new Vector2();
    }

    public virtual void hitNet() {
        forceHitNet = true;
    }

    public virtual void reset() {
        forceHitNet = false;
    }
}
