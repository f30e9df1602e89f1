/*
 * Makes each hit a delivery from the hitter's ball machine. The target is a random point inside
 * the region of a Delivery from that machine. Start collects HitAiSystem entities and their
 * components into StateTransitionNodes. With isAutoUpdateTarget on, each hit advances the machine
 * to its next delivery; otherwise the hit reuses currentDelivery, and moveToNextTarget advances
 * every machine by hand. A shot that passes base.calculateMaxPower becomes a perfect drop shot at
 * the player's serve speed, with flaming as configured.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerDeliverySystem : HitSystem {
    public int shot;
    public Point3d deliveryTarget = new Point3d();
    public BallMachine ballMachine;
    public MatchConfig matchConfig;
    private bool isFlaming;
    public bool isAutoUpdateTarget = true;

    /// <summary>
    /// The four-argument form turns flaming off and automatic target advance on. The six-argument
    /// form lets the caller set both.
    /// </summary>
    public override void init(string eventAfterHitBall, string eventAfterMissBall, MessageBus _messageBus, Engine engine) {
        isFlaming = false;
        isAutoUpdateTarget = true;
        base.init(eventAfterHitBall, eventAfterMissBall, _messageBus, engine);
    }

    public override void init(string eventAfterHitBall, string eventAfterMissBall, MessageBus _messageBus, Engine engine, bool flaming, bool isAutoUpdateTarget) {
        this.isFlaming = flaming;
        this.isAutoUpdateTarget = isAutoUpdateTarget;
        base.init(eventAfterHitBall, eventAfterMissBall, _messageBus, engine);
    }

    public override void Start() {
        random = new System.Random();
        nodeList = new List<StateTransitionNode>();
        foreach (HitAiSystem hitAi in engine.entityParent.GetComponentsInChildren<HitAiSystem>()) {
            var events = hitAi.GetComponent<PlayerEvents>();
            var player = hitAi.GetComponent<Player>();
            var playerConfig = hitAi.GetComponent<PlayerConfigComponent>();
            var raquet = hitAi.GetComponent<RacquetComponent>();
            var position = hitAi.GetComponent<Position>();
            var animation = hitAi.GetComponent<PlayerAnimation>();
            var pause = hitAi.GetComponent<Pause>();
            var hitting = hitAi.GetComponent<Hitting>();
            var audio = hitAi.GetComponent<Audio>();
            // hitting is the one component not required here, so a node may hold a null Hitting.
            if (events != null
                && player != null
                && playerConfig != null
                && raquet != null
                && position != null
                && animation != null
                && pause != null
                && audio != null) {
                nodeList.Add(new StateTransitionNode(events, player, playerConfig.playerConfig,
                                                             raquet.racquet, position,
                                                             animation, pause, hitting, audio));
            }
        }
    }

    protected override void calculateHitTarget(Player player, Hitting hitting) {
        if (isAutoUpdateTarget)
            nextTarget(player, hitting);
        else
            currentTarget(player, hitting);
    }

    protected override void calculateAccuracy(PlayerConfig skills, Racquet racquet, Hitting hitting) {
        // Accuracy is rounded up. For example, accuracy 7 with a factor of 1.1 gives 7.7, which
        // becomes 8.
        hitAccuracy = (int)Mathf.Ceil((float)(skills.accuracy * racquet.accuracyFactor));
    }

    protected override double getWeightedRandom(int weight) {
        return WeightedRandom.Get(weight);
    }

    private void nextTarget(Player player, Hitting hitting) {
        // Stores the hitter's machine in the shared ballMachine field. reset later acts on
        // whichever machine was stored last, or on none before any hit.
        ballMachine = player.GetComponent<BallMachine>();
        Delivery delivery = ballMachine.nextDelivery();
        hitting.target.assign(getRandomPoint(BallDeliveryConfig.region(delivery)));
    }
    
    private void currentTarget(Player player, Hitting hitting) {
        ballMachine = player.GetComponent<BallMachine>();
        Delivery delivery = ballMachine.currentDelivery;
        hitting.target.assign(getRandomPoint(BallDeliveryConfig.region(delivery)));
    }

    /// <summary>
    /// Each axis uses a uniform t in [0, 1), so the point lies inside the rect. For example, x 2
    /// with width 4 and t 0.25 gives 3. The same deliveryTarget object is reused on every call.
    /// </summary>
    private Point3d getRandomPoint(Rect rect) {
        deliveryTarget.x = Mathf.Lerp(rect.x, rect.x + rect.size.x, (float) random.NextDouble());
        deliveryTarget.y = Mathf.Lerp(rect.y, rect.y + rect.size.y, (float) random.NextDouble());
        deliveryTarget.z = 0;
        return deliveryTarget; 
    }

    protected override bool calculateMaxPower(PlayerConfig skills, Racquet racquet, Hitting hitting, Player player) {
        // The overrides apply only when base returns true; otherwise the result of base stands.
        if (base.calculateMaxPower(skills, racquet, hitting, player)) {
            hitting.dropShot = true;
            this.flaming = isFlaming;
            this.perfect = true;
            maxSpeed = skills.serveSpeed;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets only the most recently stored machine and does not call base.
    /// </summary>
    public override void reset() {
        if(ballMachine != null)
            ballMachine.reset();
    }

    /// <summary>
    /// Moves every node's ball machine one delivery forward, leaving the last one stored in
    /// ballMachine.
    /// </summary>
    public override void moveToNextTarget() {
        StateTransitionNode node = null;
        for (int i = 0; i < nodeList.Count; i++) {
            node = nodeList[i];
            ballMachine = node.player.GetComponent<BallMachine>();
            ballMachine.nextDelivery();
        }
    }
}
