/*
 * Match event triggers: each method sets exactly one flag to true, and nothing in this class
 * clears any of them, so a raised flag stays raised until other code resets it.
 */
using UnityEngine;

[System.Serializable]
public class Match : MonoBehaviour {
    public int numberOfSets;

    //event trigger
    public bool startMatch;
    public bool restartMatch;
    public bool reallyStartMatch;
    public bool preparePoint;
    public bool startPoint;
    public bool startGame;

    public virtual void setPreparePoint() {
        preparePoint = true;
    }

    public virtual void setStartPoint() {
        startPoint = true;
    }

    public virtual void gameComplete() {
        startGame = true;
    }

    public virtual void startTheMatch() {
        startMatch = true;
    }

    public virtual void restartTheMatch() {
        restartMatch = true;
    }
}
