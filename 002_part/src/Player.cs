/*
 * Holds a player's court setup and serving state, and finds the ball and opponent wrappers on the
 * player's own GameObject the first time each is read. Both lookups cache their result, and
 * Unity's null test on a destroyed component makes them look again.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Player : MonoBehaviour {
        public bool leftHanded;
        public Rect bounds;
        public Rect bounceHitArea;
        public int courtSide;

        //state
        public bool isServing;
        public bool secondServe;
        public int serviceSide;
        public bool approachingNet;
        public double serveSpeed;

        PlayerEntityWrapper opponent1;

        BallEntityWrapper _ball;

        public bool hitBall;

        /// <summary>
        /// Clears only the per-shot flags; serving and court fields keep their values.
        /// </summary>
        public virtual void reset()
        {
                this.hitBall = false;
                this.approachingNet = false;
        }

        public virtual PlayerEntityWrapper opponent
        {
                get
                {
                        if (this.opponent1 == null)
                        {
                               // The wrapper is found on this player's own GameObject;
                               // Tutorial.createEntities then sets its entity to the other
                               // player's GameObject.
                               this.opponent1 = base.gameObject.GetComponent(typeof(PlayerEntityWrapper)) as PlayerEntityWrapper;
                        }
                        return this.opponent1;
                }
        }

        public virtual BallEntityWrapper ball
        {
                get
                {
                        if (this._ball == null)
                        {
                                this._ball = (base.gameObject.GetComponent(typeof(BallEntityWrapper)) as BallEntityWrapper);
                        }
                        return this._ball;
                }
        }
}
