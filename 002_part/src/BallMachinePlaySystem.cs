/*
 * Keeps point bookkeeping for ball machine matches. Start wraps each Match under the engine's
 * entity parent that has every needed component in a MatchNode. Each frame Update clears the
 * one-frame event flags, swaps which participant is due to hit once the player due to hit has
 * struck the ball, and counts down any pending point outcome. The private handlers dispatch
 * stopPoint and then call delay, which stops the ball and stores an outcome code with a one-second
 * countdown. updateCompleteState later turns that code into the matching match event flag. init
 * must be called before Start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class BallMachinePlaySystem : MonoBehaviour
{
  /// <summary>
  /// These are the outcome codes held in pointCompleteState. Zero means nothing is pending, and
  /// each of 1 to 5 maps to exactly one event flag in updateCompleteState.
  /// </summary>
  [NonSerialized]
  private static int processServeLost = 1;
  [NonSerialized]
  private static int processServeNetCord = 2;
  [NonSerialized]
  private static int processServeNoSwing = 3;
  [NonSerialized]
  private static int pointWonServer = 4;
  [NonSerialized]
  private static int pointWonReceiver = 5;

  private MessageBus messageBus;
  private MatchNode node;
  private Engine engine;
  private List<MatchNode> nodeList;

  public BallMachinePlaySystem() : base()
  {
    this.nodeList = new List<MatchNode>();
  }

  //UNITY FUNCTIONS

  public virtual void init(MessageBus _messageBus, Engine gameEngine)
  {
    this.messageBus = _messageBus;
    this.engine = gameEngine;
  }

  public virtual void Start()
  {
    Match[] matchList = (engine.entityParent as Component).GetComponentsInChildren<Match>();
    for (int i = 0; i < matchList.Length; i++)
    {
      Match match = matchList[i];

      PointState point = match.GetComponent(typeof(PointState)) as PointState;
      Participants participants = match.GetComponent(typeof(Participants)) as Participants;

      MatchEvents events = match.GetComponent(typeof(MatchEvents)) as MatchEvents;
      MatchConfigComponent config = match.GetComponent(typeof(MatchConfigComponent)) as MatchConfigComponent;
      Pause pause = match.GetComponent(typeof(Pause)) as Pause;
      Audio audio = match.GetComponent(typeof(Audio)) as Audio;
      GameState gameState = match.GetComponent(typeof(GameState)) as GameState;

      if (point && participants && events && config && pause && audio && gameState) nodeList.Add(new MatchNode(match, point, participants, events, audio, config.matchConfig, pause, gameState));
    }
  }

  public virtual void Update()
  {
    // The unscaled frame time is used here, so the outcome countdown runs in real seconds.
    double time = Time.deltaTime;
    for (int i = 0; i < nodeList.Count; i++)
    {
      this.node = nodeList[i];
      // Flags are cleared before this frame's update, so a flag raised by updateCompleteState
      // stays set until this system's next Update.
      resetEvents(this.node);
      updateMatch(this.node);
      // The countdown only moves while an outcome is pending and the match is not paused.
      if (this.node.point.pointCompleteState != 0 && !this.node.pause.paused) updateCompleteState(this.node, time);
    }
  }

  public static void resetEvents(MatchNode node)
  {
    node.participants.player1.events.pointWon = false;
    node.participants.player1.events.pointLost = false;
    node.participants.player1.events.pointFinished = false;
    node.participants.player1.events.resetRunTargetHitting = false;

    node.participants.player2.events.pointWon = false;
    node.participants.player2.events.pointLost = false;
    node.participants.player2.events.pointFinished = false;
    node.participants.player2.events.resetRunTargetHitting = false;

    node.events.serveOut = false;
    node.events.serveNetCord = false;
    node.events.serveNoSwing = false;
    node.events.pointWonServer = false;
    node.events.pointWonReceiver = false;
  }

  private void updateMatch(MatchNode node)
  {
    Ball ball = (node.participants.ball.state as Ball);
    // Once delay has taken the ball out of play, the hitting roles stop swapping.
    if (!ball.inPlay) return;

    Player toHit = (node.participants.toHit.state as Player);
    Player lastHit = (node.participants.lastHitBy.state as Player);

    // When the player due to hit has hit the ball, the two wrappers trade places so the other side
    // becomes the one to hit.
    if (toHit.hitBall)
    {
      PlayerEntityWrapper swap = node.participants.toHit;
      node.participants.toHit = node.participants.lastHitBy;
      node.participants.lastHitBy = swap;
    }
  }

  public static void updateCompleteState(MatchNode node, double time)
  {
    // Example with 0.25-second frames from a countdown of 1: the countdown goes 0.75, then 0.5
    // (finish flags raised), then 0.25, then 0 (outcome event raised).
    node.point.pointCompleteCountdown -= time;
    if (node.point.pointCompleteCountdown <= 0)
    {
      int state = node.point.pointCompleteState;
      // The code is read and cleared before its flag is set, so each outcome fires only once.
      node.point.pointCompleteState = 0;

      if (state == BallMachinePlaySystem.processServeLost) node.events.serveOut = true;
      else if (state == BallMachinePlaySystem.processServeNetCord) node.events.serveNetCord = true;
      else if (state == BallMachinePlaySystem.processServeNoSwing) node.events.serveNoSwing = true;
      else if (state == BallMachinePlaySystem.pointWonServer) node.events.pointWonServer = true;
      else if (state == BallMachinePlaySystem.pointWonReceiver) node.events.pointWonReceiver = true;
    }
    else if (!node.point.pointCompleteAnimated && (node.point.pointCompleteCountdown <= 0.5f))
    {
      node.point.pointCompleteAnimated = true;
      node.participants.server.events.pointFinished = true;
      node.participants.receiver.events.pointFinished = true;
      // pointCompleteState still holds the outcome code here, since it is only cleared in the
      // branch above.
      if (node.point.winner)
      {
        if (node.point.pointCompleteState == BallMachinePlaySystem.pointWonServer)
        {
          node.participants.server.events.pointWon = true;
          node.participants.receiver.events.pointLost = true;
        }
        else
        {
          node.participants.server.events.pointLost = true;
          node.participants.receiver.events.pointWon = true;
        }
      }
    }
  }

  private void delay(MatchNode node, int _event)
  {
    node.participants.ball.state.inPlay = false;

    node.point.pointCompleteState = _event;
    node.point.pointCompleteCountdown = 1;
    // Serve faults start out marked as animated, so only the two point results (codes 4 and 5)
    // ever raise pointFinished and win/loss flags.
    node.point.pointCompleteAnimated = _event != BallMachinePlaySystem.pointWonReceiver && _event != BallMachinePlaySystem.pointWonServer;
    // The crowd sound plays only at venues with a crowd, and only for point results.
    if (node.config.venue.crowd)
      if (_event == BallMachinePlaySystem.pointWonServer || _event == BallMachinePlaySystem.pointWonReceiver)
        node.audio.play(Sound.Instance().PointOver);
  }
  
  private void pointLost(MatchNode node, PlayerEntityWrapper player) 
  {
    this.messageBus.stopPoint.dispatch();
    
    // If the losing player is not the server, the server wins the point; otherwise the receiver
    // wins. pointWon mirrors this.
    this.delay(node, player != node.participants.server ? BallMachinePlaySystem.pointWonServer : BallMachinePlaySystem.pointWonReceiver);
  }

  private void pointWon(MatchNode node, PlayerEntityWrapper player)
  {
    this.messageBus.stopPoint.dispatch();
    this.delay(node, player != node.participants.server ? BallMachinePlaySystem.pointWonReceiver : BallMachinePlaySystem.pointWonServer);
  }

  private void serveLost(MatchNode node)
  {
    // The crowd groan plays only at crowd venues and only when the fault happens on a second
    // serve.
    if (node.config.venue.crowd && node.participants.server.state.secondServe)
      node.audio.play(Sound.Instance().Ohhh);
    this.messageBus.stopPoint.dispatch();
    this.delay(node, BallMachinePlaySystem.processServeLost);
  }
  
  private void serveNetCord(MatchNode node)
  {
    this.messageBus.stopPoint.dispatch();    
    this.delay(node, BallMachinePlaySystem.processServeNetCord);
  }

  private void serveNoSwing(MatchNode node)
  {
    this.messageBus.stopPoint.dispatch();
    this.delay(node, BallMachinePlaySystem.processServeNoSwing);
  }
}
