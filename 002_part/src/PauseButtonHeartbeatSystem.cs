/*
 * While the game is paused, shows the pause indicator on this GameObject and pulses its sprite
 * alpha in a triangle wave that repeats every 1 time unit. When play resumes, it hides the
 * indicator. Start must run first, since Update reads the components it stores.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseButtonHeartbeatSystem : MonoBehaviour {
    public PauseButtonHeartbeatNode node;

    public virtual void Start() {
        node = new PauseButtonHeartbeatNode();
        node.heartbeat = gameObject.GetComponent<PauseButtonHeartbeat>();
        node.display = gameObject.GetComponent<STDisplay>();
    }

    public virtual void Update() {
        double time = Time.deltaTime * STCommon.frameRateMulitipler;
        if (node.heartbeat.gamePaused) {
            if (!node.display.visible) {
                node.display.visible = true;
                node.heartbeat.countdown = 1;
            }
            // countdown wraps into the range 0 to 1. For example, countdown 0.75 gives pulse 1.5
            // and alpha 0.5, countdown 0.5 gives alpha 1, and countdown 0.25 gives alpha 0.5.
            node.heartbeat.countdown = node.heartbeat.countdown - time;
            while (node.heartbeat.countdown < 0)
                node.heartbeat.countdown = node.heartbeat.countdown + 1;
            double pulse = node.heartbeat.countdown * 2;
            double pulseAlpha = pulse <= 1 ? pulse : 2 - pulse;
            Color color = ((tk2dBaseSprite)node.heartbeat.image).color;
            color.a = (float) pulseAlpha;
            ((tk2dBaseSprite)node.heartbeat.image).color = color;
        } else if (node.display.visible) {
            node.display.visible = false;
        }
    }
}
