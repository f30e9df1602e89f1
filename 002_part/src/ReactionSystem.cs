/*
 * Counts down a delayed reaction on its own game object and reports it through player events.
 * While isReacting, timeRemaining drops by scaled frame time. The event is set true in the frame
 * the time reaches zero or below, and on the next unpaused frame it is set false and reacting
 * stops.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ReactionSystem : MonoBehaviour
{

    private ReactionNode node;
    
    public virtual void Start ()
    {
        node = new ReactionNode ();

        node.reaction = gameObject.GetComponent<Reaction> ();
        node.events = gameObject.GetComponent<PlayerEvents> ();
        node.pause = gameObject.GetComponent<Pause> ();
    }
 
    public virtual void Update ()
    {
        float time = Time.deltaTime * STCommon.frameRateMulitipler;
        
        if( node.pause.paused ) return;
 
        if( !node.reaction.isReacting )
        {
            return;
        }
 
        if( node.reaction.timeRemaining <= 0 )
        {
            node.events.setEventStatus (node.reaction.eventName, false);
            node.reaction.isReacting = false;
        }
        else
        {
            node.reaction.timeRemaining -= time;
 
            if( node.reaction.timeRemaining <= 0 )
            {
                node.events.setEventStatus ( node.reaction.eventName, true );
            } 
        }        
    }
}
