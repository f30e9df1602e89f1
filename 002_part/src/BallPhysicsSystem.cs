/*
 * Steps each active ball's flight per frame under gravity, using frame time scaled by the
 * frame-rate multiplier. After a trial step it checks whether the ball went below the ground or
 * crossed the net plane at y 0. If so, it rewinds to the start of the step and replays it, split
 * at the crossing time, so bounce and net handling happen at that instant. It then clamps the ball
 * to the court's outer walls, reflects that velocity component scaled by wall bounciness, and
 * dispatches outOfBounds. The current node, position, velocity and radius live in fields so the
 * private helpers can work on them without parameters.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class BallPhysicsSystem : MonoBehaviour
{
  private MessageBus messageBus;
  private Engine engine;

  private Vector3d previousVelocity;
  private Point3d previousPosition;
  private Vector3d movement;
  public List<BallPhysicsNode> nodeList;          //all balls

  private BallPhysicsNode node;                 //current node
  private Point3d position;                     //current position
  private Vector3d velocity;                    //current velocity
  private double radius;

  public BallPhysicsSystem() : base()
  {
    this.previousVelocity = new Vector3d();
    this.previousPosition = new Point3d();
    this.movement = new Vector3d();
    this.nodeList = new List<BallPhysicsNode>();
  }
  //**********************************************************************
  //UNITY FUNCTIONS   
  //**********************************************************************

  public virtual void init(MessageBus _messageBus, Engine engine)
  {
    this.messageBus = _messageBus;
    this.engine = engine;
  }

  public virtual void Start()
  {
    Ball[] ballList = (engine.entityParent as Component).GetComponentsInChildren<Ball>();
    for (int i = 0; i < ballList.Length; i++)
    {
      Ball ball = ballList[i];
      Position position = ball.GetComponent(typeof(Position)) as Position;
      Audio Audio = ball.GetComponent(typeof(Audio)) as Audio;
      Pause pause = ball.GetComponent(typeof(Pause)) as Pause;
      if (position && pause && Audio) nodeList.Add(new BallPhysicsNode(position, ball, Audio, pause));
    }
  }

  public virtual void Update()
  {
    double time = Time.deltaTime * STCommon.frameRateMulitipler;

    for (int j = 0; j < nodeList.Count; j++)
    {
      this.node = nodeList[j];

      // This is a return rather than a skip, so the first paused or inactive ball ends the update
      // for every ball after it.
      if (node.pause.paused) return;
      if (!node.motion.isActive) return;

      this.position = node.position.point;
      this.velocity = node.motion.velocity;
      this.radius = node.motion.radius;

      // A rolling ball whose squared speed is under 1 is stopped, and break also ends this frame's
      // loop for any later balls.
      if (node.motion.runningAlongGround && this.velocity.lengthSquared < 1)
      {
        this.velocity.reset(0, 0, 0);
        break;
      }

      // The step's starting state is saved so a crossing step can be rewound and replayed.
      this.previousVelocity.assign(this.velocity);
      this.previousPosition.assign(this.position);
      moveForTime(time);

      bool crossingGround = this.position.z < 0;
      // The product is zero or negative when y changed sign or touched 0, so a ball resting
      // exactly on the net plane also counts as crossing.
      bool crossingNet = !((this.previousPosition.y * this.position.y) > 0);

      if (crossingGround || crossingNet)
      {
        double groundMoveTime = 0;
        double netMoveTime = 0;
        // This is the positive root of z0 + vz t - g t^2/2 = 0, which is the time the ball reaches
        // the ground. With vz 0, z0 4.9 and g 9.8, the root is (0 + 9.8) / 9.8 = 1.
        if (crossingGround) groundMoveTime = (this.previousVelocity.z + (float)Mathf.Sqrt((float)(this.previousVelocity.z * this.previousVelocity.z + 2 * GameConfig.gravity * this.previousPosition.z))) / GameConfig.gravity;
        // The net time is found by straight-line interpolation on y. Going from y 2 to y -2 over
        // the step puts the crossing at half the step.
        if (crossingNet) netMoveTime = time * this.previousPosition.y / (this.previousPosition.y - this.position.y);

        // Rewinding here means the trial step is thrown away and the step is replayed piece by
        // piece.
        this.velocity.assign( this.previousVelocity );
        this.position.assign(this.previousPosition);
        if (crossingGround && crossingNet)
        {
          // When both crossings happen, the net hit and the bounce are both applied at the earlier
          // of the two times.
          netMoveTime = (netMoveTime >= groundMoveTime) ? groundMoveTime : netMoveTime;

          moveForTime(netMoveTime);
          hitNet();
          bounce();
          moveForTime(time-netMoveTime);
        }
        else if (crossingGround)
        {
          moveForTime(groundMoveTime);
          bounce();
          moveForTime(time-groundMoveTime);
        }
        else if (crossingNet)
        {
          moveForTime(netMoveTime);
          hitNet();
          moveForTime(time-netMoveTime);
        }
      }

      // Each wall axis is checked separately, so a ball that overshoots a corner dispatches
      // outOfBounds twice.
      if (this.position.y > GameSize.fullCourtLengthHalf)
      {
        this.position.y = GameSize.fullCourtLengthHalf;
        this.velocity.y = -this.velocity.y * GameConfig.wallBounciness;
        this.messageBus.outOfBounds.dispatch();
      }

      if (this.position.y < -GameSize.fullCourtLengthHalf)
      {
        this.position.y = -GameSize.fullCourtLengthHalf;
        this.velocity.y = -this.velocity.y * GameConfig.wallBounciness;
        this.messageBus.outOfBounds.dispatch();
      }

      if (this.position.x > GameSize.fullCourtWidthHalf)
      {
        this.position.x = GameSize.fullCourtWidthHalf;
        this.velocity.x = -this.velocity.x * GameConfig.wallBounciness;
        this.messageBus.outOfBounds.dispatch();
      }

      if (this.position.x < -GameSize.fullCourtWidthHalf)
      {
        this.position.x = -GameSize.fullCourtWidthHalf;
        this.velocity.x = -this.velocity.x * GameConfig.wallBounciness;
        this.messageBus.outOfBounds.dispatch();
      }
    }
  }


  //**********************************************************************
  //PRIVATE FUNCTIONS
  //**********************************************************************

  private void moveForTime(double time)
  {
    this.movement.assign(this.velocity);
    // Gravity is not applied while the ball is rolling along the ground.
    if(!node.motion.runningAlongGround) this.velocity.z = this.velocity.z - GameConfig.gravity * time;
    // The displacement is the average of the old and new velocity times the time, which is exact
    // for constant gravity.
    this.movement.incrementBy(this.velocity).scaleBy(0.5f * time);
    this.position.incrementBy(this.movement);
  }

  private void bounce()
  {
    // bounces is raised again when the ball settles below, so settling counts as two bounces.
    node.motion.bounces ++;

    // The bounce sound plays only when the ball comes down faster than 10.
    if (!(velocity.z >= -10)) node.audio.play(Sound.Instance().Bounce);

    double vertical = STUtils.Abs(velocity.z);

    // A vertical speed under 1 ends bouncing, and the ball is pinned to the ground to roll.
    // Otherwise it rebounds upward at its speed times bounciness.
    if (vertical < 1)
    {
      velocity.z = 0;
      position.z = 0;
      node.motion.runningAlongGround = true;
      node.motion.bounces ++;
    }
    else velocity.z = vertical * node.motion.bounciness;
    
    // Horizontal speed is scaled by friction times backSpin, and backSpin is then reset to 1 so
    // the spin only affects this one bounce.
    this.velocity.y = this.velocity.y * (node.motion.friction * node.motion.backSpin);
    this.velocity.x = this.velocity.x * (node.motion.friction * node.motion.backSpin);

    this.node.motion.backSpin = 1;
    this.messageBus.bounce.dispatch(this.position, this.node.motion.bounces, this.node.motion.inPlay);
  }

  private void hitNet()
  {
    // The tape height is interpolated from the centre height at x 0 to the edge height at x equal
    // to courtWidthHalf.
    double tapeHeight = GameSize.netHeightCentre + (GameSize.netHeightEdge - GameSize.netHeightCentre) * STUtils.Abs(position.x)/GameSize.courtWidthHalf;

    // Below the tape the net bounce is applied. Within one ball radius above the tape, the
    // over-the-net bounce is applied with a sound. Any higher, the velocity is left unchanged.
    if(!(position.z >= tapeHeight))
    {
      velocity.x = velocity.x * GameConfig.netBounce.x;
      velocity.y = velocity.y * GameConfig.netBounce.y;
      velocity.z = velocity.z * GameConfig.netBounce.z;    
      this.messageBus.hitNet.dispatch();
    }
    else if(!(position.z >= tapeHeight + GameSize.ballRadius))
    {
      velocity.x = velocity.x * GameConfig.netOverBounce.x;
      velocity.y = velocity.y * GameConfig.netOverBounce.y;
      velocity.z = velocity.z * GameConfig.netOverBounce.z;
      node.audio.play(Sound.Instance().HitNet);
      this.messageBus.hitNetAndOver.dispatch();
    }
  }
}
