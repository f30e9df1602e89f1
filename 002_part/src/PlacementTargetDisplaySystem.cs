/*
 * Animates the target panels of placement practice. Start pairs each PlacementTargetDisplay with
 * its practice and target components and resets it. Update watches for the target to change,
 * cross-fades the old panel out and the new one in over changingTargetTime, and writes the next
 * count on the new panel. Once currentScore reaches requiredScore, the current panel is no longer
 * forced to be visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlacementTargetDisplaySystem : MonoBehaviour {
    private Engine engine;
    public List<PlacementTargetDisplayNode> nodes = new List<PlacementTargetDisplayNode>();

    public virtual void init(Engine engine) {
        this.engine = engine;
    }
    
    public virtual void Start() {
        foreach (PlacementTargetDisplay placementTargetDisplay in engine.entityParent.GetComponentsInChildren<PlacementTargetDisplay>()) {
            PracticeComponent practice = null;
            PlacementTargetComponent target = null;
            // Expects two UnityComponentWrapper components, one holding a PracticeComponent and
            // the other a PlacementTargetComponent, in either order. With fewer than two, the
            // indexing throws.
            var wrappers = placementTargetDisplay.GetComponents<UnityComponentWrapper>();
            if (wrappers[0].component is PracticeComponent) {
                practice = (wrappers[0].component as PracticeComponent);
                target = (wrappers[1].component as PlacementTargetComponent);
            } else {
                practice = (wrappers[1].component as PracticeComponent);
                target = (wrappers[0].component as PlacementTargetComponent);
            }
            placementTargetDisplay.reset();
            nodes.Add(new PlacementTargetDisplayNode(placementTargetDisplay, practice, target));
        }
    }

    public virtual void Update() {
        var time = Time.deltaTime * STCommon.frameRateMulitipler;
        for (int i = 0; i < nodes.Count; i++) {
            var node = nodes[i];
            var display = node.display;
            if (node.target.currentTarget != display.currentTarget) {
                display.changingTarget = true;
                display.timeRemaining = node.display.changingTargetTime;
                display.lastTarget = display.currentTarget;
                display.currentTarget = node.target.currentTarget;
                // Shows currentScore plus one. For example, a score of 2 shows "3".
                display.count(display.currentTarget).Text = (node.practice.currentScore+1).ToString();
            }
            if (display.timeRemaining > 0) {
                // The fade counts down by raw Time.deltaTime, not by the scaled time.
                display.timeRemaining = display.timeRemaining - Time.deltaTime;
                // alpha is the fraction of the fade that is left. For example, with
                // changingTargetTime 0.5 and 0.2 remaining, the old panel sits at 0.4 and the new
                // one at 0.6.
                var alpha = display.timeRemaining/node.display.changingTargetTime;
                if (alpha <= 0) {
                    display.changingTarget = false;
                    display.timeRemaining = 0;
                    display.panel(display.lastTarget).alpha = 0;
                    if(node.practice.currentScore < node.practice.requiredScore)
                        display.panel(display.currentTarget).alpha = 1;
                } else {
                    display.panel(display.lastTarget).alpha = alpha;
                    if(node.practice.currentScore < node.practice.requiredScore)
                        display.panel(display.currentTarget).alpha = 1-alpha;
                }
            } else if(node.practice.currentScore < node.practice.requiredScore)
                display.panel(display.currentTarget).alpha = 1;
        }
    }
}
