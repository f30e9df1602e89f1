/*
 * Flags for how a point or serve ended; reset clears all five together.
 */
using UnityEngine;

[System.Serializable]
public class MatchEvents : MonoBehaviour {

    public bool pointWonServer;
    public bool pointWonReceiver;
    public bool serveOut;
    public bool serveNetCord;
    public bool serveNoSwing;

    public virtual void reset() {
        pointWonServer = false;
        pointWonReceiver = false;
        serveOut = false;
        serveNetCord = false;
        serveNoSwing = false;
    }

}
