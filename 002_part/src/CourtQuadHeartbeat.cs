/*
 * Tracks a pulsing sprite's beat. startBeat unpauses it with hideTime set to beatTime and showTime
 * set to zero, and stopBeat returns it to the paused starting state. stopBeat also restores the
 * sprite's alpha to 1 and dispatches beatStoped, but only when a beat was running, so listeners
 * hear one stop per beat.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CourtQuadHeartbeat : MonoBehaviour, Disposable
{
        public tk2dSprite image;
        public double countdown;
        public bool beatPaused;

        [NonSerialized]
        public static double beatTime = 1;
        public double hideTime;
        public double showTime;
        public bool startBeatTransition;

        /// <summary>
        /// Starts paused, so a stopBeat before any startBeat returns early and dispatches nothing.
        /// </summary>
        public CourtQuadHeartbeat()
        {
                countdown = 1;
                beatPaused = true;
                beatStoped = new Signal0();
        }

        public virtual void startBeat()
        {
            beatPaused = false;
            startBeatTransition = true;
            hideTime = beatTime;
            showTime = 0;
        }

        public virtual void stopBeat()
        {
                if (beatPaused) {
                        return;
                }
                beatPaused = true;
                startBeatTransition = false;
                countdown = 1;
                if (image != null) {
                        // Color is a struct, so the copy is changed and then written back to the
                        // sprite.
                        Color color = image.color;
                        color.a = 1;
                        image.color = color;
                }
                hideTime = 0;
                showTime = 0;
                beatStoped.dispatch();
        }

        public Signal0 beatStoped;

        public virtual void dispose()
        {
        }
}
