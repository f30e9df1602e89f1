/*
 * Pulses the court heartbeat image. While hideTime counts down, the image fades out with alpha
 * hideTime over beatTime. When hideTime runs out, showTime restarts at beatTime and the image
 * fades back in. When showTime runs out, alpha is fixed at 1 and stopBeat is called. The hide
 * field remembers that a fade-out was under way, so the fade-in starts once per fade-out and
 * stopBeat waits until that fade-out has ended.
 */
using System;
using UnityEngine;

[Serializable]
public class CourtQuadHeartBeatSystem : MonoBehaviour
{
  public CourtQuadHeartbeatNode node;
  public bool hide;
  public CourtQuadHeartBeatSystem() : base()
  {
  }

  //UNITY FUNCTIONS

  public virtual void Start()
  {
    this.node = new CourtQuadHeartbeatNode();
    this.node.heartbeat = this.gameObject.GetComponent(typeof(CourtQuadHeartbeat)) as CourtQuadHeartbeat;
    this.node.display = this.gameObject.GetComponent(typeof(STDisplay)) as STDisplay;
  }

  public virtual void Update()
  {
    // doNotUse is always true, so comparing hide with it is the same as testing hide.
    bool doNotUse = true;
    double delta = Time.deltaTime;
    if (!this.node.heartbeat.beatPaused)
    {
      if (this.node.heartbeat.hideTime > 0)
      {
        this.node.heartbeat.hideTime -= delta;
        hide = true;
      }

      //logic for hiding or showing the heartbeat image
      if (this.node.heartbeat.hideTime > 0)
      {
        // With a beatTime of 0.5 and 0.25 left, alpha is 0.5.
        double alpha = this.node.heartbeat.hideTime / CourtQuadHeartbeat.beatTime;
        Color color = this.node.heartbeat.image.color;
        color.a = (float)alpha;
        this.node.heartbeat.image.color = color;
      }
      else if (this.hide == doNotUse)
      {
        this.hide = false;
        this.node.heartbeat.hideTime = 0;
        this.node.heartbeat.showTime = CourtQuadHeartbeat.beatTime;
      }

      if (this.node.heartbeat.showTime > 0) this.node.heartbeat.showTime -= delta;
      if (this.node.heartbeat.showTime > 0)
      {
        // Alpha rises as 1 minus the remaining show time over beatTime.
        double alpha = 1 - this.node.heartbeat.showTime / CourtQuadHeartbeat.beatTime;
        Color color = this.node.heartbeat.image.color;
        color.a = (float)alpha;
        this.node.heartbeat.image.color = color;
      }
      else if (!this.hide)
      {
        this.node.heartbeat.showTime = 0;
        int alpha = 1;
        Color color = this.node.heartbeat.image.color;
        color.a = alpha;
        this.node.heartbeat.image.color = color;
        this.node.heartbeat.stopBeat();
      }
    }
  }
}
