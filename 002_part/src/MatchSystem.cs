/*
 * Runs the step-by-step flow of a match for every entity under the engine's entity parent that has
 * a Match and all of its companion components. Start collects those components into MatchNode
 * bundles. Update then polls one-shot flags on each Match (startMatch, restartMatch, startGame,
 * preparePoint, startPoint), runs the matching private step and clears the flag, so each request
 * is handled once. The private steps read the shared node field, which Update sets just before
 * calling them. init must run before Start, because Start reads engine, and startMatch and
 * startPoint send messages through the bus given to init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MatchSystem : MonoBehaviour {
    private MessageBus messageBus;
    private Engine engine;

    /// <summary>
    /// Node that Update is currently handling; the private step methods read it instead of taking a
    /// parameter.
    /// </summary>
    private MatchNode node;
    public List<MatchNode> nodeList = new List<MatchNode>();

    public virtual void init(MessageBus _messageBus, Engine engine) {
        this.messageBus = _messageBus;
        this.engine = engine;
    }

    public virtual void Start() {
        // Rebuilds the list from scratch, so anything already in it is dropped.
        nodeList = new List<MatchNode>();
        foreach (Match match in engine.entityParent.GetComponentsInChildren<Match>()) {
            var pointState = match.GetComponent<PointState>();
            var participants = match.GetComponent<Participants>();
            var matchEvents = match.GetComponent<MatchEvents>();
            var audio = match.GetComponent<Audio>();
            var matchConfig = match.GetComponent<MatchConfigComponent>();
            var pause = match.GetComponent<Pause>();
            var gameState = match.GetComponent<GameState>();
            // A Match that lacks any of these seven components is skipped without notice and is
            // never updated.
            if (pointState != null
                && participants != null 
                && matchEvents != null 
                && audio != null 
                && matchConfig != null 
                && pause != null
                && gameState != null) {
                // The node stores the MatchConfig held by the component, not the component itself.
                nodeList.Add(new MatchNode(match, pointState, participants, matchEvents, audio , matchConfig.matchConfig, pause, gameState));
            }
        }
    }

    public virtual void Update() {
        for (int i = 0; i < nodeList.Count; i++) {
            node = nodeList[i];
            // A paused node returns from Update as a whole, so nodes after it in the list are also
            // skipped this frame.
            if (node.pause.paused) return;
            // startMatch is handled alone. In that frame resetEvents does not run, and any other
            // flags stay set until the next frame.
            if (node.match.startMatch) {
                startMatch();
                node.match.startMatch = false;
            } else {
                // Serve events are cleared every frame before the flags are read, so the serve
                // flags set by preparePoint and startPoint last only until the next Update.
                resetEvents();
                if (node.match.restartMatch) {
                    restartMatch();
                    node.match.restartMatch = false;
                } 
                // Several flags can fire in the same frame, in this order. If preparePoint and
                // startPoint are both set, prepareServe and startServe end up true together.
                if (node.match.startGame) {
                    startGame();
                    node.match.startGame = false;
                } 
                if (node.match.preparePoint) {
                    preparePoint();
                    node.match.preparePoint = false;
                } 
                if (node.match.startPoint) {
                    startPoint();
                    node.match.startPoint = false;
                }      
            }
        }
    }

    /// <summary>
    /// Starts the venue's ambient loops and, for venues with a crowd, the crowd intro. It then
    /// resets service sides through startGame and dispatches preparePoint before startPoint on the
    /// bus.
    /// </summary>
    private void startMatch() {
        foreach (AudioClip sound in node.config.venue.ambientSounds) {
            node.audio.loop(sound);
        }
        if (node.config.venue.crowd) node.audio.play(Sound.Instance().CrowdIntro);
        startGame();
        messageBus.preparePoint.dispatch();
        messageBus.startPoint.dispatch();
    }

    /// <summary>
    /// Restarts only the ambient loops. Service sides and point state are left unchanged, and no
    /// bus messages are sent.
    /// </summary>
    private void restartMatch() {
        foreach (AudioClip sound in node.config.venue.ambientSounds) {
            node.audio.loop(sound);
        }
    }
    
    /// <summary>
    /// Gives both participants the same serviceSide of -1 at the start of each game, so neither
    /// keeps the value from the game before.
    /// </summary>
    private void startGame() {
        node.participants.server.state.serviceSide = -1;
        node.participants.receiver.state.serviceSide = -1;
    }

    private void resetEvents() {
        node.participants.server.events.prepareServe = false;
        node.participants.server.events.startServe = false;
        node.participants.receiver.events.prepareReceiveServe = false;
    }

    /// <summary>
    /// Puts a point back to its starting state. It resets point state, clears the hit, reaction,
    /// running, hitting and drop-shot flags on both participants, clears approachingNet on the
    /// server only, and zeroes the next action on player1's HitUser and HitAi and on player2's
    /// HitAi. It then raises the prepare-serve events.
    /// </summary>
    private void preparePoint() {
        node.point.reset();
        node.participants.server.state.hitBall = false;
        node.participants.receiver.state.hitBall = false;
        node.participants.server.state.approachingNet = false;

        // Reaction, Running, HitUser and HitAi are optional, so each one is checked for null
        // before it is touched.
        var reaction = node.participants.server.entity.GetComponent<Reaction>();
        if(reaction != null) 
            reaction.isReacting = false;
        var running = node.participants.server.entity.GetComponent<Running>();
        if(running != null) 
            running.isRunning = false;
        
        reaction = node.participants.receiver.entity.GetComponent<Reaction>();
        if(reaction != null) 
            reaction.isReacting = false;
        running = node.participants.receiver.entity.GetComponent<Running>();
        if(running != null) 
            running.isRunning = false;

        var hitUser = node.participants.player1.entity.GetComponent<HitUser>();
        if(hitUser != null) 
            hitUser.nextAction = 0;
        var hitAi = node.participants.player1.entity.GetComponent<HitAi>();
        if (hitAi != null)
            hitAi.nextAction = 0;
        hitAi = node.participants.player2.entity.GetComponent<HitAi>();
        if (hitAi != null)
            hitAi.nextAction = 0;
        // The server hits first, so toHit starts at the server and lastHitBy starts at the
        // receiver.
        node.participants.toHit = node.participants.server;
        node.participants.lastHitBy = node.participants.receiver; 
        // events.reset() runs before the two prepare flags are set, so those flags are not wiped
        // by it.
        node.participants.server.events.reset();
        node.participants.receiver.events.reset();
        node.participants.server.hitting.hitting = false;
        node.participants.receiver.hitting.hitting = false;
        node.participants.server.hitting.dropShot = false;
        node.participants.receiver.hitting.dropShot = false;
        node.participants.server.events.prepareServe = true;
        node.participants.receiver.events.prepareReceiveServe = true;
    }

    private void startPoint() {
        node.participants.server.events.startServe = true;
        // Sends "overlayQuiet" only while the Encourage clip is playing, on a first serve, when
        // both players have 0 points. For example, 0 + 0 == 0 with no second serve sends it.
        // OverlayTextSystem.announceMessage also matches this key.
        if (node.audio.isPlaying(Sound.Instance().Encourage) && node.participants.player1.score.points + node.participants.player2.score.points == 0 && !node.participants.server.state.secondServe) {
            messageBus.notifyMessage.dispatch("overlayQuiet");
        }
    }
}
