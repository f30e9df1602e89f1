/*
 * Holds the deuce count for a game, starting at 1.
 */
using UnityEngine;

[System.Serializable]
public class GameState : MonoBehaviour {
        public int numDeuces ;
        public GameState()
        {
                numDeuces = 1;
        }
}
