/*
 * Holds the tutorial's step flags, its countdown, the instruction panel and the swipe animation;
 * pointComplete starts the end step with a countdown of 1.
 */
using UnityEngine;

[System.Serializable]
public class TutorialState : MonoBehaviour {
        public GameObject overlay;
    public Animation swipe;
    public TutorialInstruction panel;

    public bool showToss;
    public bool testToss;
    public bool shouldServe;
    public bool testServe;
    public bool preHit;
    public bool shouldHit;
    public bool testHit;
    public bool preDrop;
    public bool shouldDrop;
    public bool testDrop;
    public bool showEnd;
    public bool testExit;

    public double countdown;

    /// <summary>
    /// The overlay is a separate object, so it is destroyed along with this component rather than
    /// left in the scene.
    /// </summary>
    public virtual void OnDestroy() {
        if(overlay) {
            Destroy(overlay);
            overlay = null;
        }
    }
    
    public virtual void pointComplete() {
        countdown = 1;
        showEnd = true;
    }
}
