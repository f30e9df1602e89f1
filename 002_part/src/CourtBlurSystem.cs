/*
 * Fades the court overlay through three timed phases kept on CourtBlur, and each frame handles
 * only the first active phase in this order. First a blur fade-in, then a cross-fade to the second
 * overlay for a change of ends, then an unblur fade-out. At the end of a change of ends the two
 * overlays swap roles and changeEndsNow is dispatched, so setMessageBus must be called before
 * then. blurInstantaneously jumps straight to the fully blurred state.
 */
using System;
using UnityEngine;

[Serializable]
public class CourtBlurSystem : MonoBehaviour
{
  private MessageBus messageBus;
  private CourtBlurNode node;

  public CourtBlurSystem() : base()
  {
  }

  //**********************************************************************
  //UNITY FUNCTIONS
  //**********************************************************************

  public virtual void setMessageBus(MessageBus messageBus)
  {
    this.messageBus = messageBus;
  }

  public virtual void Awake()
  {
    this.node = new CourtBlurNode();
    this.node.court = this.gameObject.GetComponent(typeof(CourtBlur)) as CourtBlur;
    this.node.display = this.gameObject.GetComponent(typeof(STDisplay)) as STDisplay;
  }

  public virtual void blurInstantaneously()
  {
    CourtBlur court = this.node.court;
    this.node.display.visible = true;
    court.blurTime = 0;
    court.blurred = true;
    int alpha = 1;
    // sharedMaterial is the material asset, so this alpha change shows on every renderer that uses
    // that material.
    Color color = court.overlay.sharedMaterial.color;
    color.a = alpha;
    court.overlay.sharedMaterial.color = color;
  }

  public virtual void Update()
  {
    double time = Time.deltaTime * STCommon.frameRateMulitipler;

    CourtBlur court = this.node.court;
    if (court.blurTime > 0)
    {
      if (!node.display.visible) node.display.visible = true;
      court.blurTime -= time;
      if (court.blurTime > 0)
      {
        // Alpha rises from 0 to 1 as blurTime counts down from the scorecard transition time. With
        // a transition time of 1 and 0.25 left, alpha is 0.75.
        double blur = (Scorecard.scorecardTransitionTime - court.blurTime) / Scorecard.scorecardTransitionTime;
        Color color = court.overlay.sharedMaterial.color;
        color.a = (float)blur;
        court.overlay.sharedMaterial.color = color;
      }
      else
      {
        // blurTime is set to 0 so this branch stops and the later phases can run.
        court.blurTime = 0;
        int alpha = 1;
        Color color = court.overlay.sharedMaterial.color;
        color.a = alpha;
        court.overlay.sharedMaterial.color = color;
      }
    }
    else if (court.changeEndsTime != 0 && node.display.visible)
    {
      // On its first frame the change activates the second overlay and swaps the two overlays'
      // depths.
      if (!court.overlay2.gameObject.activeSelf) createOtherEnd(court);
      court.changeEndsTime -= time;
      if (court.changeEndsTime > 0)
      {
        // The incoming overlay fades in from 0 to 1 as changeEndsTime runs down.
        double alpha = 1 - court.changeEndsTime / CourtBlur.changeEndsTransitionTime;
        Color color = court.overlay2.sharedMaterial.color;
        color.a = (float)alpha;
        court.overlay2.sharedMaterial.color = color;
      }
      else
      {
        court.changeEndsTime = 0;
        int alpha = 1;
        Color color = court.overlay2.sharedMaterial.color;
        color.a = alpha;
        court.overlay2.sharedMaterial.color = color;
        // The renderers swap roles so overlay names the new end. The old one is deactivated, which
        // lets the next change of ends call createOtherEnd again.
        Renderer overlay = court.overlay;
        court.overlay = court.overlay2;
        court.overlay2 = overlay;
        court.overlay2.gameObject.SetActive(false);
        messageBus.changeEndsNow.dispatch();
      }
    }
    else if (court.unBlurTime > 0)
    {
      court.unBlurTime -= time;
      if (court.unBlurTime > 0)
      {
        // Alpha falls from 1 to 0 with the remaining time. 0.3 left out of 1 gives an alpha of
        // 0.3.
        double unBlur = court.unBlurTime / Scorecard.scorecardTransitionTime;
        Color color = court.overlay.sharedMaterial.color;
        color.a = (float)unBlur;
        court.overlay.sharedMaterial.color = color;
      }
      else
      {
        court.unBlurTime = 0;
        node.display.visible = false;
        int alpha = 0;
        Color color = court.overlay.sharedMaterial.color;
        color.a = alpha;
        court.overlay.sharedMaterial.color = color;
      }
    }
  }
  /// <summary>
  /// Swaps the z positions of the two overlay objects.
  /// </summary>
  private void createOtherEnd(CourtBlur court)
  {
    court.overlay2.gameObject.SetActive(true);
    float court1Position = court.overlay.gameObject.transform.position.z;
    float court2Position = court.overlay2.gameObject.transform.position.z;
    Vector3 position = court.overlay.gameObject.transform.position;
    position.z = court2Position;
    court.overlay.gameObject.transform.position = position;
    float position1 = court1Position;
    Vector3 position2 = court.overlay2.gameObject.transform.position;
    position2.z = position1;
    court.overlay2.gameObject.transform.position = position2;
  }
}
