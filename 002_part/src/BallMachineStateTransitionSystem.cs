/*
 * Drives a ball machine's turn-by-turn behaviour from the flags on its PlayerEvents. Start makes
 * nodes only for Player entities that also have a BallMachine and every other needed component.
 * Update checks four flags in a fixed order each frame. A serve request resets the ball off-court
 * and hidden, while a hit request resets it in play and visible. Both paths arm the player's
 * Reaction with a delay and the event name hitBall. An opponent hit re-arms that Reaction, and a
 * finished point stops running and reacting.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class BallMachineStateTransitionSystem : MonoBehaviour
{
  private StateTransitionNode node;
  private Engine engine;
  public List<StateTransitionNode> nodeList;
  private MessageBus messageBus;

  public BallMachineStateTransitionSystem() : base()
  {
    this.nodeList = new List<StateTransitionNode>();
  }

  //UNITY FUNCTIONS

  public virtual void init(MessageBus messageBus, Engine engine)
  {
    this.messageBus = messageBus;
    this.engine = engine;
  }

  public virtual void Start()
  {
    Player[] playerList = (engine.entityParent as Component).GetComponentsInChildren<Player>();
    for (int i = 0; i < playerList.Length; i++)
    {
      Player room = playerList[i];
      PlayerEvents events = room.GetComponent(typeof(PlayerEvents)) as PlayerEvents;
      // The config is taken from the PlayerConfigComponent before any presence check on that
      // component.
      PlayerConfig config = (room.GetComponent(typeof(PlayerConfigComponent)) as PlayerConfigComponent).playerConfig as PlayerConfig;
      Position position = room.GetComponent(typeof(Position)) as Position;
      Pause pause = room.GetComponent(typeof(Pause)) as Pause;
      Hitting hitting = room.GetComponent(typeof(Hitting)) as Hitting;
      Audio audio = room.GetComponent(typeof(Audio)) as Audio;
      BallMachine machine = room.GetComponent(typeof(BallMachine)) as BallMachine;
      // Requiring BallMachine means ordinary players are skipped.
      if (machine && events && config != null && position && pause && hitting && audio) nodeList.Add(new StateTransitionNode(events, room, config, null, position, null, pause, hitting, audio));
    }
  }

  public virtual void Update()
  {
    for (int i = 0; i < nodeList.Count; i++)
    {
      this.node = nodeList[i];
      // Returning here also stops processing of every later node in the list for this frame.
      if (this.node.pause.paused) return;

      // Several of these can fire in one frame, and they run in this order. For example, a serve
      // request followed by a delivery ends with the ball active and visible.
      if (this.node.events.prepareServe) positionPlayerForServe();
      if (this.node.events.hitBall) deliverBall();

      if (this.node.player.opponent.state.hitBall) opponentHit();
      if (this.node.events.pointFinished) pointFinished();
    }
  }


  private void positionPlayerForServe()
  {
    this.node.player.isServing = true;
    this.messageBus.stopPoint.dispatch();

    // The ball is placed at x -1.06 and z 5, with y offset from the machine's y by courtSide. A
    // machine at y 12 with courtSide 1 puts the ball at y 11.
    this.node.player.ball.position.reset(-1.06f, this.node.position.point.y - node.player.courtSide, 5);



    // The ball waits hidden and out of play until a delivery makes it active again.
    this.node.player.ball.state.inPlay = false;
    this.node.player.ball.state.isActive = false;
    this.node.player.ball.display.visible = false;

    // This reuses the opponent-hit path to arm the Reaction with the reaction time and hitBall.
    opponentHit();
  }

  private void deliverBall()
  {
    // The opponent's event flags are cleared so stale flags from the last ball do not carry into
    // the new one.
    this.node.player.opponent.events.reset();
    this.node.player.isServing = true;    
    this.messageBus.stopPoint.dispatch();

    this.node.player.ball.position.reset(-1.06f, this.node.position.point.y - this.node.player.courtSide, 5);

    // The ball state is reset before the active, in-play and visible flags are set, so the reset
    // cannot undo them.
    this.node.player.ball.state.reset();
    this.node.player.ball.state.isActive = true;
    this.node.player.ball.state.inPlay = true;
    this.node.player.ball.display.visible = true;

    Reaction delivery = this.node.player.GetComponent(typeof(Reaction)) as Reaction;
    // Here the delay is the follow-through time rather than the reaction time used by opponentHit.
    delivery.timeRemaining = this.node.skills.followThroughTime;
    delivery.eventName = "hitBall";
    delivery.isReacting = true;
  }

  private void opponentHit()
  {
    Reaction reaction = this.node.player.GetComponent(typeof(Reaction)) as Reaction;
    // If a reaction is already pending, its event flag is cleared before the Reaction is re-armed,
    // which cancels the earlier pending event.
    if (reaction && reaction.isReacting) this.node.events.setEventStatus(reaction.eventName, false);
    reaction.timeRemaining = this.node.skills.reactionTime;
    reaction.eventName = "hitBall";
    reaction.isReacting = true;
  }

  private void pointFinished()
  {
    // Running is optional on the player, but Reaction is used without a check.
    if(this.node.player.GetComponent(typeof(Running)) != null) 
    	(this.node.player.GetComponent(typeof(Running)) as Running).isRunning = false;
    (this.node.player.GetComponent(typeof(Reaction)) as Reaction).isReacting = false;
  }
}
