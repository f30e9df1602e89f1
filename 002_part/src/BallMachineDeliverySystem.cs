/*
 * Turns a ball machine's current delivery into a shot by overriding the HitSystem hooks for power,
 * accuracy and target. Every shot is a perfect, non-flaming drop shot at the machine's serve
 * speed. It is aimed at a random point in the delivery's region, and its speed is reduced
 * according to the y part of the vector from that target to the opponent's position. Start builds
 * state-transition nodes only for ball machines under the engine's entity parent that carry the
 * needed components.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class BallMachineDeliverySystem : HitSystem
{
  private Point3d deliveryTarget;
  private string deliveryName;
  private bool updateDeliveryName;
  private BallMachine ballMachine;
  private double maxSpeedFactor;
  private string maxSpeedFactorString;
  private Vector3d directionToTarget;

  public BallMachineDeliverySystem() : base()
  {
    this.deliveryTarget = new Point3d();
    this.deliveryName = string.Empty;
    this.maxSpeedFactor = 1;
    this.maxSpeedFactorString = string.Empty;
    this.directionToTarget = new Vector3d();
  }

  //UNITY FUNCTIONS

  public override void Start()
  {
    this.random = new System.Random();
    this.nodeList = new List<StateTransitionNode>();
    // A hit and a miss both raise the same "hitBall" event name.
    this.eventAfterHitBall = "hitBall";
    this.eventAfterMissBall = "hitBall";

    BallMachine[] ballMachineList = (engine.entityParent as Component).GetComponentsInChildren<BallMachine>();
    for (int i = 0; i < ballMachineList.Length; i++)
    {
      BallMachine ballMachine = ballMachineList[i];
      PlayerEvents events = ballMachine.GetComponent(typeof(PlayerEvents)) as PlayerEvents;
      Player player = ballMachine.GetComponent(typeof(Player)) as Player;
      PlayerConfigComponent config = ballMachine.GetComponent(typeof(PlayerConfigComponent)) as PlayerConfigComponent;
      Position position = ballMachine.GetComponent(typeof(Position)) as Position;
      Pause pause = ballMachine.GetComponent(typeof(Pause)) as Pause;
      Hitting hitting = ballMachine.GetComponent(typeof(Hitting)) as Hitting;
      Audio Audio = ballMachine.GetComponent(typeof(Audio)) as Audio;

      if (events && player && config && position && pause && Audio) nodeList.Add(new StateTransitionNode(events, player, config.playerConfig, null, position, null, pause, hitting, Audio));
    }
  }

  //VIRTUAL FUNCTIONS IMPLEMENTATION

  protected override bool calculateMaxPower(PlayerConfig skills, Racquet racquet, Hitting hitting, Player player)
  {
    hitting.dropShot = true;
    this.flaming = false;
    this.perfect = true;
    this.maxSpeed = skills.serveSpeed;
    return true;
  }

  protected override void calculateAccuracy(PlayerConfig skills, Racquet racquet, Hitting hitting)
  {
    // Accuracy is the accuracy skill rounded up to a whole number, so 3.2 becomes 4.
    this.hitAccuracy = (int)Mathf.Ceil((float)skills.accuracy);
  }  

  protected override void calculateHitTarget(Player player, Hitting hitting)
  {
    nextTarget(player, hitting);
  }

  private void nextTarget(Player player, Hitting hitting)
  {
    this.ballMachine = player.GetComponent(typeof(BallMachine)) as BallMachine;
    Delivery delivery = ( ballMachine.currentDelivery );
    // The target takes a random ground point inside the region that BallDeliveryConfig gives for
    // the machine's current delivery.
    hitting.target.assign(getRandomPoint(BallDeliveryConfig.region(delivery)));
    float delayAtMaxDistance = 10;
    // vectorTo fills directionToTarget with the vector between the new target and the opponent's
    // position, and only its y part is used below.
    hitting.target.vectorTo(player.opponent.position, this.directionToTarget);
    // Mathf.Lerp clamps its fraction to 0..1, so the factor is 1 when y is 0 or below and falls to
    // 0.5 once y reaches 10. For example, y 4 gives a factor of 0.8.
    this.maxSpeedFactor = Mathf.Lerp(1, 0.5f, (float)(directionToTarget.y/delayAtMaxDistance));
    // This scales whatever maxSpeed holds at that moment, so it expects calculateMaxPower to have
    // just set it to the serve speed.
    this.maxSpeed *= this.maxSpeedFactor;
    this.updateDeliveryName = true;
  }

  private Point3d getRandomPoint(Rect rect)
  {
    // A NextDouble value in [0,1) picks a point across the rect's width. With x 2, width 3 and a
    // draw of 0.5, the point lands at 3.5.
    this.deliveryTarget.x = Mathf.Lerp(rect.x,rect.x + rect.size.x, (float)random.NextDouble());
    this.deliveryTarget.y = Mathf.Lerp(rect.y,rect.y + rect.size.y, (float)random.NextDouble());
    this.deliveryTarget.z = 0;
    // The same deliveryTarget object is returned on every call, so each call overwrites the point
    // from the previous one.
    return this.deliveryTarget;
  }
}
