/*
 * Plays frame-timed bitmap animations for a player and turns their timing into one-frame ball
 * events. Update switches clip when animation.label changes, advances animationTime by scaled
 * frame time, and finds the frame whose start time brackets it. Looping clips wrap at the end, and
 * hit clips hand back to "wait". A "toss" clip raises releaseBall once past
 * GameConfig.tossTimeOffset, and forehand, backhand or smash raise hitBall once past
 * GameConfig.hitTimeOffset. Pausing stops the movie clip, and dispose disables the component.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAnimationSystem : MonoBehaviour, Disposable {
    /// <summary>
    /// Clips that wrap back to frame 0 at the end instead of stopping.
    /// </summary>
    private string[] loopAnimations = new []{"wait","runLeft","runRight","runForward","runBackward","runRightDiagonal","runLeftDiagonal"};
    /// <summary>
    /// Clips that play once, fire hitBall, and then switch the label to "wait".
    /// </summary>
    private string[] hitAnimations = new []{"forehand","backhand","smash"};
    private PlayerAnimationNode node;

    private float frameRate = 30f;
    public virtual void Start() {
        node = new PlayerAnimationNode();
        node.player = gameObject.GetComponent<Player>();
        node.animation = gameObject.GetComponent<PlayerAnimation>();
        node.events = gameObject.GetComponent<PlayerEvents>();
        node.pause = gameObject.GetComponent<Pause>();
    }

    public virtual void Update() {
        var time = Time.deltaTime * STCommon.frameRateMulitipler;
        var animation = node.animation;
        if (node.pause.paused) {
            if(animation.currentAnimation != null && animation.currentAnimation.movieClip != null)
                animation.currentAnimation.movieClip.stopAll();
        } else {
            bool frameChange = false;
            // Both events are cleared on every unpaused frame, so other systems see each one for a
            // single frame.
            node.events.releaseBall = false;
            node.events.hitBall = false;

            // A new label resets time, frame and the hit guard. It replaces the container's stage
            // contents with the new clip and sets frameChange so the first frame is drawn.
            if (animation.label != animation.currentLabel) {
                animation.currentAnimation = animation.animations[animation.label] as BitmapFrames;
                animation.currentLabel = animation.label;
                animation.animationTime = 0;
                animation.animationFrame = 0;
                animation.totalFrames = animation.currentAnimation.frames.Count;
                frameChange = true;
                animation.hitDispatched = false;
                animation.container.movieClip.stage.removeAllChildren();
                animation.currentAnimation.movieClip.gotoAndStop(-1);
                animation.container.movieClip.stage.addChild(animation.currentAnimation.movieClip);
                // displayObject2 points at the clip just added, which is the last child of the
                // stage.
                animation.container.displayObject2 = (pumpkin.display.MovieClip)animation.container.movieClip.stage.getChildAt(animation.container.movieClip.stage.numChildren - 1);
            }
            // Single-frame clips never advance; they are drawn once, when the clip is switched in.
            if (animation.totalFrames > 1) {
                if (animation.animationFrame <= animation.totalFrames) {
                    animation.animationTime += time;
                    var oldFrame = animation.animationFrame;
                    int frame;
                    // Scans forward from the current frame to the first frame whose start time is
                    // later than animationTime; the frame before that one is shown. For example,
                    // with frame times 0, 0.1 and 0.2 and a time of 0.15, the scan stops at 2, so
                    // frame 1 is shown. If no frame is later, the last frame is shown.
                    for (frame = animation.animationFrame; frame < animation.totalFrames; frame++) {
                        if (frame >= 0 && animation.currentAnimation.frames[frame].time > animation.animationTime) {
                            break;
                        }
                    }
                    animation.animationFrame = frame-1;
                    // Reaching the last frame with time past duration ends the clip.
                    if (animation.animationFrame == animation.totalFrames-1 && animation.animationTime >= animation.currentAnimation.duration) {
                        // A looping clip carries its overshoot over. For example, with duration
                        // 1.0 and a time of 1.05, the clip restarts at 0.05 and rescans from frame
                        // 0. A hit clip instead sets the label to "wait", which takes effect on
                        // the next frame through the label check.
                        if(Array.IndexOf(loopAnimations,animation.currentLabel) != -1) {
                            animation.animationTime -= animation.currentAnimation.duration;
                            if(animation.animationTime < 0) 
                                animation.animationTime = 0;
                            animation.animationFrame = 0;
                            frameChange = true;
                            for (frame = animation.animationFrame; frame < animation.totalFrames; frame++) {
                                if (animation.currentAnimation.frames[frame].time > animation.animationTime) {
                                    break;
                                }
                            }
                            animation.animationFrame = frame-1;
                        } else if (Array.IndexOf(hitAnimations,animation.currentLabel) != -1)
                            animation.label = "wait";
                    }
                    // Redraws only when the frame index moved or the clip was switched or wrapped,
                    // so the events below are checked only then.
                    if (animation.animationFrame != oldFrame || frameChange) {
                        animation.currentAnimation.movieClip.gotoAndStop(animation.currentAnimation.frames[animation.animationFrame].bitmapData);
                        if (animation.currentLabel == "toss") {
                            // hitDispatched lets releaseBall or hitBall fire at most once per clip
                            // start. Only a label change clears it.
                            if (!animation.hitDispatched && !(animation.animationTime < GameConfig.tossTimeOffset)) {
                                animation.hitDispatched = true;
                                node.events.releaseBall = true;
                            }
                        }
                        if (!animation.hitDispatched && animation.animationTime >= GameConfig.hitTimeOffset && Array.IndexOf(hitAnimations,animation.currentLabel) != -1) {
                            animation.hitDispatched = true;
                            node.events.hitBall = true;
                        }
                    }
                }
            } else if (frameChange) {
                animation.currentAnimation.movieClip.gotoAndStop(animation.currentAnimation.frames[animation.animationFrame].bitmapData);
            }
        }
    }

    public virtual void dispose() {
        this.enabled = false;
    }
}
