/*
 * Timing data for a computer-controlled hit; hitOffset starts as NaN, so comparisons with it are
 * false until a value is set.
 */
using UnityEngine;

[System.Serializable]
public class HitAi : MonoBehaviour {
    public int nextAction;
    public double timeRemaining;
    public double hitOffset;

    public HitAi() {
        timeRemaining = 2;
        hitOffset = double.NaN;
    }
}
