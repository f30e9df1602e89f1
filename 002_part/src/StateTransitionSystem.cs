/*
 * Applies each player's scripted state changes from per-frame event flags. Start gathers every
 * Player under the engine's entity parent that has all the required components into
 * StateTransitionNode records, so init must have supplied the engine beforehand. Update walks
 * those records, stores the current one in the node field, and calls a handler for each raised
 * flag: serve setup, toss, release, swing animation and sounds, point and match results, and
 * arming the reaction to an opponent's hit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[System.SerializableAttribute()]
public class StateTransitionSystem : MonoBehaviour
{
    /// <summary>
    /// Current record for the handler methods; Update sets it before calling them, and each handler
    /// reads only this field.
    /// </summary>
    private StateTransitionNode node;
    private Engine engine;
    /// <summary>
    /// One record per player that had every component Start checks for.
    /// </summary>
    public List<StateTransitionNode> nodeList;
    public StateTransitionSystem() : 
            base()
    {
        this.nodeList = new List<StateTransitionNode>();
    }
    
    /// <summary>
    /// Must run before Start, which reads engine.entityParent.
    /// </summary>
    public virtual void init(Engine engine)
    {
        this.engine = engine;
    }

    public void Start()
    {
        // GetComponentsInChildren without an argument skips inactive GameObjects, so inactive
        // players get no record.
        Player[] players = ((Player[])(((Transform)(this.engine.entityParent)).GetComponentsInChildren<Player>()));
        for (int i = 0; (i < UnityScript.Lang.Extensions.get_length(((Array)(players)))); i++)
        {
            Player player = players[i];
            PlayerEvents events = ((PlayerEvents)(player.GetComponent<PlayerEvents>()));
            PlayerConfig skills = ((PlayerConfig)(((PlayerConfigComponent)(player.GetComponent<PlayerConfigComponent>())).playerConfig));
            RacquetComponent racquet = ((RacquetComponent)(player.GetComponent<RacquetComponent>()));
            Position position = ((Position)(player.GetComponent<Position>()));
            PlayerAnimation animation = ((PlayerAnimation)(player.GetComponent<PlayerAnimation>()));
            Pause pause = ((Pause)(player.GetComponent<Pause>()));
            Hitting hitting = ((Hitting)(player.GetComponent<Hitting>()));
            Audio audio = ((Audio)(player.GetComponent<Audio>()));
            // A player missing any one of these components is skipped and never receives
            // transitions from this system.
            if ((((((((events != null) 
                        && (skills != null)) 
                        && (racquet != null)) 
                        && (position != null)) 
                        && (animation != null)) 
                        && (pause != null)) 
                        && (hitting != null)) 
                        && (null != audio))
            {
                nodeList.Add(new StateTransitionNode(events, player, skills, racquet.racquet, position, animation, pause, hitting, audio));
            }
        }
    }

    public void Update()
    {
        for (int i = 0; (i < nodeList.Count); i++)
        {
            node = ((StateTransitionNode)(nodeList[i]));
            // return ends the whole Update, so records after a paused one are also skipped this
            // frame.
            if (((bool)(node.pause.paused)))
            {
                return;
            }
            // Several flags may be set in the same frame; their handlers then run in the order
            // written here.
            if (((bool)(node.events.prepareServe)))
            {
                positionPlayerForServe();
            }
            if (((bool)(node.events.prepareReceiveServe)))
            {
                positionPlayerToReceiveServe();
            }
            if (((bool)(node.events.tossBall)))
            {
                tossBall();
            }
            if (((bool)(node.events.releaseBall)))
            {
                releaseBall();
            }
            if (((bool)(node.events.swingRacquet)))
            {
                swingRacquet();
            }
            if (((bool)(node.events.setRunTargetHitting)))
            {
                node.player.isServing = false;
            }
            // pointWon takes precedence over pointLost, and pointFinished runs only when neither
            // is set; the event flags are reset afterward.
            if (((bool)(node.events.pointFinished)))
            {
                if (((bool)(node.events.pointWon)))
                {
                    pointWon();
                }
                else
                {
                    if (((bool)(node.events.pointLost)))
                    {
                        pointLost();
                    }
                    else
                    {
                        pointFinished();
                    }
                }
                node.events.reset();
            }
            if (((bool)(node.events.matchWon)))
            {
                matchWon();
                node.events.reset();
            }
            if (((bool)(node.events.matchLost)))
            {
                matchLost();
                node.events.reset();
            }
            // Runs on every frame in which the opponent's hitBall flag is set.
            if (((bool)(node.player.opponent.state.hitBall)))
            {
                opponentHit();
            }
        }
    }
    
    /// <summary>
    /// Stand x is mirrored by both court side and service side, and y by court side only. For
    /// example, serveStand.x = 2, courtSide -1 and serviceSide 1 give x = -2.
    /// </summary>
    private void positionPlayerForServe()
    {
        node.position.point.reset((((GameConfig.serveStand.x * node.player.courtSide) 
                        * node.player.serviceSide)), ((GameConfig.serveStand.y * node.player.courtSide)), 0);
        node.animation.label = "prepareServe";
        node.player.isServing = true;
        // The ball stays inactive and hidden until releaseBall.
        node.player.ball.state.inPlay = false;
        node.player.ball.state.isActive = false;
        node.player.ball.display.visible = false;
    }
    
    private void positionPlayerToReceiveServe()
    {
        if ((((bool)(node.player.opponent.state.secondServe))))
        {
            node.position.point.reset((((GameConfig.receiveSecondStand.x * node.player.courtSide) 
                            * node.player.serviceSide)), ((GameConfig.receiveSecondStand.y * node.player.courtSide)), 0);
        }
        else
        {
            node.position.point.reset((((GameConfig.receiveStand.x * node.player.courtSide) 
                            * node.player.serviceSide)), ((GameConfig.receiveStand.y * node.player.courtSide)), 0);
        }
        // Adds a random x offset in [-1, 1) so the receiver's stance varies.
        System.Random r = new System.Random();
        node.position.point.x += ((r.NextDouble() * 2) - 1);
        node.animation.label = "wait";
    }
    
    private void tossBall()
    {
        node.animation.label = "toss";
        // swingRacquet checks this waitLabel when choosing a smash.
        node.animation.waitLabel = "prepareSmash";
    }
    
    private void releaseBall()
    {
        if ((((bool)(node.player.leftHanded))))
        {
            // Places the ball half a unit sideways, mirrored by handedness and court side, and one
            // unit along y against courtSide, at height 5, moving straight up at ballTossSpeed.
            node.player.ball.position.reset((node.position.point.x + (node.player.courtSide * 0.5f)), (node.position.point.y - node.player.courtSide), 5);
        }
        else
        {
            node.player.ball.position.reset((node.position.point.x - (node.player.courtSide * 0.5f)), (node.position.point.y - node.player.courtSide), 5);
        }
        node.player.ball.state.velocity.reset(0, 0, GameConfig.ballTossSpeed);
        node.player.ball.state.isActive = true;
        node.player.ball.state.inPlay = true;
        node.player.ball.display.visible = true;
    }
    
    private void swingRacquet()
    {
        node.audio.play(Sound.Instance().Whoosh);
        // A serve always uses the smash animation, and any grunt setting other than "none" plays
        // the serve grunt.
        if ((((bool)(node.player.isServing))))
        {
            node.animation.label = "smash";
            if ((node.skills.grunt != "none"))
            {
                node.audio.play((!(node.skills.female) 
                            ? Sound.Instance().MaleGruntServe : Sound.Instance().FemaleGruntServe));
            }
        }
        else
        {
            // Outside a serve, a smash is chosen only when the smash was being prepared and the
            // ball's positionInFive height is above the smash sweet spot minus the racquet's
            // maximum reach.
            if ((((bool)((node.animation.waitLabel == "prepareSmash" 
                        && (node.player.ball.positionInFive.point.z > (GameConfig.smashSweetSpot.z - node.racquet.maximumReach)))))))
            {
                node.animation.label = "smash";
            }
            else
            {
                // Compares the ball's positionInFive x with the player's x, mirrored by court
                // side. For example, with courtSide 1, a ball at x 2 and a player at 0 fail the
                // test, so a right-handed player plays a backhand.
                if ((node.player.ball.positionInFive.point.x * node.player.courtSide) <= (node.position.point.x * node.player.courtSide))
                {
                    if ((((bool)(node.player.leftHanded))))
                    {
                        node.animation.label = "backhand";
                    }
                    else
                    {
                        node.animation.label = "forehand";
                    }
                }
                else
                {
                    if ((((bool)(node.player.leftHanded))))
                    {
                        node.animation.label = "forehand";
                    }
                    else
                    {
                        node.animation.label = "backhand";
                    }
                }
            }
            // The grunt setting selects a long or short grunt; any other value stays silent on
            // groundstrokes.
            if ((((bool)((node.skills.grunt == AnimationNames.@long)))))
            {
                node.audio.play((!(node.skills.female) 
                            ? Sound.Instance().MaleGruntLong : Sound.Instance().FemaleGruntLong));
            }
            else
            {
                if ((((bool)((node.skills.grunt == "short")))))
                {
                    node.audio.play((!(node.skills.female) 
                                ? Sound.Instance().MaleGruntShort : Sound.Instance().FemaleGruntShort));
                }
            }
        }
    }
    
    /// <summary>
    /// An earlier pending reaction's event is switched off first. The Reaction component is then
    /// re-armed with the player's reactionTime and the setRunTargetHitting event.
    /// </summary>
    private void opponentHit()
    {
        Reaction reaction = ((Reaction)(node.player.GetComponent<Reaction>()));
        if (((reaction != null) 
                    && ((bool)(reaction.isReacting))))
        {
            node.events.setEventStatus(reaction.eventName, false);
        }
        reaction.timeRemaining = ((double)(node.skills.reactionTime));
        reaction.eventName = "setRunTargetHitting";
        reaction.isReacting = true;
    }
    
    /// <summary>
    /// The won, lost and finished handlers each set their animation label and stop both running and
    /// reacting.
    /// </summary>
    private void pointWon()
    {
        node.animation.label = "won";
        ((Running)(node.player.GetComponent<Running>())).isRunning = false;
        ((Reaction)(node.player.GetComponent<Reaction>())).isReacting = false;
    }
    
    private void pointLost()
    {
        node.animation.label = "lost";
        ((Running)(node.player.GetComponent<Running>())).isRunning = false;
        ((Reaction)(node.player.GetComponent<Reaction>())).isReacting = false;
    }
    
    private void pointFinished()
    {
        node.animation.label = "wait";
        ((Running)(node.player.GetComponent<Running>())).isRunning = false;
        ((Reaction)(node.player.GetComponent<Reaction>())).isReacting = false;
    }
    
    private void matchWon()
    {
        node.animation.label = "matchWon";
    }
    
    private void matchLost()
    {
        node.animation.label = "matchLost";
    }
}
