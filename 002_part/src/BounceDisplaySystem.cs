/*
 * Shows a bounce marker on its own GameObject. When the bounce flag is set, it moves the marker to
 * the bounce location, restarts its timer at the full duration, shows it and clears the flag.
 * While the timer runs, the sprite's alpha fades linearly to zero, and at the end the marker is
 * hidden.
 */
using System;
using UnityEngine;

[Serializable]
public class BounceDisplaySystem : MonoBehaviour
{
  private BounceDisplayNode node;

  public BounceDisplaySystem() : base()
  {

  }

  //UNITY FUNCTIONS

  public virtual void Start()
  {
    this.node = new BounceDisplayNode();
    this.node.bounce = this.gameObject.GetComponent(typeof(BounceDisplay)) as BounceDisplay;
    this.node.display = this.gameObject.GetComponent(typeof(STDisplay)) as STDisplay;
    this.node.position = this.gameObject.GetComponent(typeof(Position)) as Position;
    this.node.pause = this.gameObject.GetComponent(typeof(Pause)) as Pause;
  }

  public virtual void Update()
  {
    double time = Time.deltaTime * STCommon.frameRateMulitipler;
    // While paused, new bounces are not picked up and the fade does not advance.
    if (this.node.pause.paused) return;

    if (this.node.bounce.bounce)
    {
      this.node.position.point.assign(this.node.bounce.bounceLocation);
      this.node.bounce.timeRemaining = this.node.bounce.duration;
      this.node.display.visible = true;
      this.node.bounce.bounce = false;
    }

    if (this.node.bounce.timeRemaining > 0)
    {
      tk2dSprite sprite = this.node.display.displayObject.GetComponent(typeof(tk2dSprite)) as tk2dSprite;
      this.node.bounce.timeRemaining -= time;
      if (this.node.bounce.timeRemaining <= 0)
      {
        // Without a tk2dSprite, the timer still counts down but the alpha and visibility are left
        // as they are.
        if (sprite == null) return;
        Color color = sprite.color;
        color.a = 0;
        sprite.color = color;
        this.node.display.visible = false;
      }
      else
      {
        if (sprite == null) return;
        // Alpha is the remaining time over the duration, so 0.25 remaining out of 0.5 gives an
        // alpha of 0.5.
        float color = (float)(this.node.bounce.timeRemaining / this.node.bounce.duration);
        Color alpha = sprite.color;
        alpha.a = color;
        sprite.color = alpha;
      }
    }
  }
}
