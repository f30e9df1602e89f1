/*
 * Runs a practice drill in which a non-user player feeds balls and each user hit on a ball flagged
 * as flaming adds a point. init must run before Start, because Start reads the engine's entity
 * parent to build a node for every wrapper whose component is a PracticeTiming and that also
 * carries participants, match events and audio. Each frame, Update skips paused or finished nodes,
 * scores the user's hit, spends an attempt and asks for the next delivery when a non-user player
 * hits, then clears the per-frame hit and bounce flags. Once attempts run out or the required
 * score is reached, a user hit or a second bounce starts a countdown that dispatches
 * matchComplete.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
[System.Serializable]
public class PracticeTimingSystem : MonoBehaviour
{
    private MessageBus messageBus;
    private Messenger messenger;
    private Engine engine;


    public List<PracticeTimingNode> nodeList;
   
    public virtual void init(MessageBus messageBus, Messenger messenger, Engine engine)
    {
        this.messageBus = messageBus;
        this.messenger = messenger;
        this.engine = engine;

    }
    
    public void Start ()
    {

        nodeList = new List<PracticeTimingNode>();

        foreach (UnityComponentWrapper nodeGameObject in engine.entityParent.GetComponentsInChildren<UnityComponentWrapper>())
        {
            Participants participants = nodeGameObject.GetComponent<Participants>();
            MatchEvents matchEvents = nodeGameObject.GetComponent<MatchEvents>();
            Audio audio = nodeGameObject.GetComponent<Audio>();
            Pause pause = nodeGameObject.GetComponent<Pause>();

            // The type is tested before the cast on the next line, so the cast cannot fail.
            if (nodeGameObject.component is PracticeTiming && participants && matchEvents && audio)
            {
                nodeList.Add(new PracticeTimingNode((PracticeTiming) nodeGameObject.component, participants, matchEvents, audio, pause));
            }
        }
    }
    
    public void Update() 
    {

        PracticeTimingNode node = null;
        
        for (int i = 0; i < nodeList.Count; i++)
        {
            node = nodeList[i];

            // matchEnded is set only by endMatch, after its countdown runs out, so a finished node
            // is skipped from then on.
            if(node.pause.paused || node.timing.matchEnded )
                continue;
            
            // While the countdown runs, the scoring branch is skipped, so no points, attempts or
            // deliveries are counted.
            if (node.timing.endMatch)
            {
                 endMatch(node, Time.deltaTime);
                                
                
            }
            else{
                updateScore(node);
                updateRemainingAttempts(node);
                updateDelivery(node);

                // Example: with requiredScore 10 and currentScore 10, the drill ends in the first
                // frame where the user has hit or the ball has bounced more than once; zero
                // remaining attempts end it the same way.
                if (node.timing.remainingAttempts <= 0 || node.timing.requiredScore <= node.timing.currentScore)
                {
                    if (!node.timing.endMatch)
                    {
                        
                       
                        if(playerHit(node) || node.participants.ball.state.bounces > 1 )
                        {
                           
                            node.timing.endMatch = true;
                        }
                    }
                }
               
                // Hit and bounce are one-frame flags, cleared only after all three updates have
                // read them, so a single hit is never counted twice.
                node.timing.wasballHit = false;
                node.timing.ballBounced = false;

            }
        }       


    }
    
    /// <summary>
    /// Example: with showMatchEndAfterTime at 1.5 and 0.5 s frames, it reads 1.0, 0.5 and 0.0
    /// without firing, and then -0.5 on the fourth frame; matchComplete is dispatched once, and
    /// matchEnded keeps Update from calling this method again.
    /// </summary>
    private void endMatch(PracticeTimingNode node, double time)
    {
         node.participants.server.events.pointFinished = true;
         node.participants.ball.state.inPlay = false;
         node.timing.showMatchEndAfterTime -= time;
         
         if(node.timing.showMatchEndAfterTime < 0){
             
                
                node.timing.matchEnded = true;   
                messageBus.matchComplete.dispatch();
                
            }

    }
    
    private void updateDelivery(PracticeTimingNode node)
    {	
       
		// A hit by a player that is not user controlled asks the ball machine for the next ball;
		// the same test spends an attempt in updateRemainingAttempts.
		if(node.timing.wasballHit && !node.participants.lastHitBy.config.userControlled)
        {
            node.participants.server.ballMachine.nextDelivery();
		}
        
    }

    /// <summary>
    /// Scores only a user hit while the ball is in play. A flaming ball adds a point; any other hit
    /// reports too late if hitTimingOffset is positive, else too early (zero counts as early), and
    /// in consecutive mode it resets the score to zero. flaming is cleared after every scored hit.
    /// </summary>
    private void updateScore(PracticeTimingNode node){
        
        
        if(node.participants.ball.state.inPlay == true && playerHit(node))
        {
            if(node.timing.flaming == true)
            {   
                node.timing.currentScore++;
                
                messageBus.notifyMessage.dispatch("flaming");
                messageBus.incrementPracticeScore.dispatch();
                
                node.audio.play(Sound.Instance().FlamingBall);

            }
            else
            {   
                if(node.participants.receiver.hitting.hitTimingOffset > 0)
                    messageBus.notifyMessage.dispatch("tooLate");
                else
                    messageBus.notifyMessage.dispatch("tooEarly");
                
                if(node.timing.isConsecutive == true) 
                {
                    node.timing.currentScore = 0;
                    
                    messageBus.resetPracticeScore.dispatch();
                }

            }
            node.timing.flaming = false;
            
        }
    }
    
    /// <summary>
    /// Each hit by the non-user side costs one attempt, and when the count reaches zero the
    /// server's point is marked finished.
    /// </summary>
    private void updateRemainingAttempts(PracticeTimingNode node){
        if(node.timing.wasballHit && !node.participants.lastHitBy.config.userControlled)
        {
            node.timing.wasAttemptDecremented = true;
            node.timing.remainingAttempts--;

            messageBus.decrementPracticeAttempt.dispatch();
            
            if(node.timing.remainingAttempts <= 0)
                disableServer(node);
        }
        
    }

    /// <summary>
    /// True only in a frame where a hit was flagged and the last hitter is user controlled.
    /// </summary>
    private bool playerHit(PracticeTimingNode node){
        return (node.timing.wasballHit && node.participants.lastHitBy.config.userControlled);
    }

    private void disableServer(PracticeTimingNode node)
    {
        node.participants.server.events.pointFinished = true;
       
    }
    
}
