/*
 * Holds references to both players and the ball, and to the players in each role: server,
 * receiver, last hitter and next to hit. ParticipantsComponent attaches one Participants to a
 * GameObject.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Participants : MonoBehaviour {
    public PlayerEntityWrapper player1;
    public PlayerEntityWrapper player2;
    public BallEntityWrapper ball;
    public PlayerEntityWrapper server;
    public PlayerEntityWrapper receiver;
    public PlayerEntityWrapper lastHitBy;
    public PlayerEntityWrapper toHit;
    public bool playerOpponent05Score;
}

[System.Serializable]
public class ParticipantsComponent : MonoBehaviour {
    public Participants participants;
}
