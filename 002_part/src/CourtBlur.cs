/*
 * Holds blur state and countdowns for the court overlays; blur and unBlur start a transition of
 * Scorecard.scorecardTransitionTime only when the state actually changes, so repeated calls do not
 * restart the timer.
 */
using UnityEngine;

[System.Serializable]
public class CourtBlur : MonoBehaviour {
    public Renderer overlay;
    public Renderer overlay2;
    public double blurTime;
    public double unBlurTime;

    [System.NonSerialized]
    public static double changeEndsTransitionTime = 0.2f;
    public double changeEndsTime;

    public bool blurred;

    public virtual void blur() {
        if(!blurred) {
            blurred = true;
            blurTime = Scorecard.scorecardTransitionTime;
        }
    }

    public virtual void unBlur() {
        if(blurred) {
            blurred = false;
            unBlurTime = Scorecard.scorecardTransitionTime;
        }
    }

    public virtual void changeEnds(bool withBlur)
    {
        changeEndsTime = changeEndsTransitionTime;
        // With blur, both timers are set together whatever blurred was before, unlike blur, which
        // skips an overlay that is already blurred.
        if(withBlur) {
            blurred = true;
            blurTime = Scorecard.scorecardTransitionTime;
            unBlurTime = Scorecard.scorecardTransitionTime;
        }
    }
}
