/*
 * Chooses where a player waits between shots: near the baseline or at the net. Net approach
 * depends on how far forward the player already is, on chance against the player's
 * netApproachProbability, and, when serving, on whether the serve was aimed centrally or an AI is
 * hitting. The chosen spot is pulled toward the centre line by a random amount and sent to the
 * player's Running component with the "wait" label.
 */
using UnityEngine;
using System;
[System.SerializableAttribute()]
public class SetRunTargetWaitingSystem : MonoBehaviour
{
    private StateTransitionNode node;
    /// <summary>
    /// Created in Start and shared by the net-approach rolls and both position variations.
    /// </summary>
    public System.Random random;
    public SetRunTargetWaitingSystem() : 
            base()
    {
    }
    
    public void Start()
    {
        this.node = new StateTransitionNode();
        this.node.events = ((PlayerEvents)(this.gameObject.GetComponent<PlayerEvents>()));
        this.node.player = ((Player)(this.gameObject.GetComponent<Player>()));
        this.node.skills = ((PlayerConfig)(((PlayerConfigComponent)(this.gameObject.GetComponent<PlayerConfigComponent>())).playerConfig));
        this.node.racquet = ((Racquet)(((RacquetComponent)(this.gameObject.GetComponent<RacquetComponent>())).racquet));
        this.node.position = ((Position)(this.gameObject.GetComponent<Position>()));
        this.node.animation = ((PlayerAnimation)(this.gameObject.GetComponent<PlayerAnimation>()));
        this.node.pause = ((Pause)(this.gameObject.GetComponent<Pause>()));
        this.node.hitting = ((Hitting)(this.gameObject.GetComponent<Hitting>()));
        this.random = new System.Random();
    }
    
    public void Update()
    {
        if ((this.node.events.setRunTargetWaiting))
        {
            Point3d position = this.node.position.point;
            Player player = this.node.player;
            bool goToNet = false;
            // Already past atNetY toward the net: the player stays at the net, and the approach
            // flag is cleared because the approach is complete.
            if ((position.y * this.node.player.courtSide) < AIConfig.atNetY)
            {
                player.approachingNet = false;
                goToNet = true;
            }
            else
            {
                // In the zone between atNetY and nearNetY, the player keeps going if already
                // approaching, or else rolls against netApproachProbability.
                if ((position.y * player.courtSide) < AIConfig.nearNetY)
                {
                    if (((player.approachingNet) || (this.random.NextDouble() < this.node.skills.netApproachProbability)))
                    {
                        goToNet = true;
                    }
                }
                else
                {
                    if ((player.isServing))
                    {
                        bool aiEnabled = false;
                        if ((this.gameObject.GetComponent<HitAi>() != null))
                        {
                            aiEnabled = this.gameObject.GetComponent<HitAi>().enabled;
                        }
                        // A server approaches only when an enabled HitAi is present or the serve
                        // target lies within the central half of the court's width.
                        if ((aiEnabled 
                                    || (STUtils.Abs(this.node.hitting.target.x) < (GameSize.courtWidthHalf / 2))))
                        {
                            // On a second serve the roll is scaled by 5, so a probability p ≤ 1
                            // succeeds only p/5 of the time. For example, 0.5 becomes 0.1.
                            double probability = ((!(player.secondServe) 
                                        ? random.NextDouble() : ((random.NextDouble() * 5))));
                            if ((probability < node.skills.netApproachProbability))
                            {
                                goToNet = true;
                                player.approachingNet = true;
                            }
                        }
                    }
                }
            }
            double xTarget = 0;
            double yTarget = ((!(goToNet) 
                        ? (AIConfig.baselinePositionY * player.courtSide) : (AIConfig.netPositionY * player.courtSide)));
            double yMaxVariation = (((!(goToNet) 
                        ? AIConfig.baselinePositionVariation : AIConfig.netPositionVariation)));
            double xMaxVariation = (((!(goToNet) 
                        ? AIConfig.baselinePositionVariation : AIConfig.netPositionVariation)));
            // Each offset is a random fraction in [0, 1) of the allowed variation.
            yMaxVariation *= random.NextDouble();
            xMaxVariation *= random.NextDouble();
            // The player moves toward the centre point only until within the variation; a player
            // already inside it stays put. For example, x = -3 with a variation of 1 gives -1,
            // while x = -0.5 stays -0.5.
            if ((position.x < xTarget))
            {
                xTarget = STUtils.Max(position.x, (xTarget - xMaxVariation));
            }
            else
            {
                xTarget = STUtils.Min(position.x, (xTarget + xMaxVariation));
            }
            if ((position.y < yTarget))
            {
                yTarget = STUtils.Max(position.y, (yTarget - yMaxVariation));
            }
            else
            {
                yTarget = STUtils.Min(position.y, (yTarget + yMaxVariation));
            }
            this.node.animation.waitLabel = "wait";
            Running running = null;
            // A missing Running component shows up as an exception; the catch adds one. The target
            // is set after either path.
            try
            {
                running = ((Running)(this.gameObject.GetComponent<Running>()));
                running.isRunning = true;
            }
            catch (Exception)
            {
                running = ((Running)(this.gameObject.AddComponent<Running>()));
            }
            running.target.reset(xTarget, yTarget, 0);
        }
    }
}
