/*
 * Keeps the paused flag for the pause button's pulsing sprite; pause and resume do nothing but set
 * it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PauseButtonHeartbeat : MonoBehaviour {
        public tk2dSprite image;
        public double countdown;
        public bool gamePaused;

        public virtual void pause() {
                gamePaused = true;
        }

        public virtual void resume() {
                gamePaused = false;
        }

        public virtual void dispose()
        {
        }
}
