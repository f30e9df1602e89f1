/*
 * Stores the message and scores an overlay shows: notifyMessage replaces the message, and
 * notifyScore replaces both scores and the tie-break flag at once.
 */
using UnityEngine;
using System;

[System.Serializable]
public class OverlayText : MonoBehaviour {
        public int score1;
        public int score2;
        public bool tieBreak;
        public string message;

        public OverlayBitmap bitmap;

        public double timeRemaining;
        public virtual void notifyMessage(string message) 
        {
                this.message = message;
        }

        public virtual void notifyScore(int score1, int score2, bool tieBreak) 
        {
                this.score1 = score1;
                this.score2 = score2;
                this.tieBreak = tieBreak;
        }
}
