/*
 * Plans where a player should run to return the incoming ball. When the hitting event fires,
 * Update records the ball and the player. It predicts the ball's first and second bounce from
 * gravity, bounciness, friction and backspin. It then plans a forehand, a backhand and a smash:
 * for each, it finds the times at which the player can reach the ball's ground track, picks a time
 * when the ball is near that shot's sweet-spot height, and scores the timing slack and the height.
 * selectShot picks one plan, whose target is offset, clamped to the player's bounds and passed to
 * the Running component. All plans share scratch fields, so getBallBounces must run before any
 * planShot call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[System.SerializableAttribute()]
public class SetRunTargetHittingSystem : MonoBehaviour
{
    /// <summary>
    /// Fixed delay added to every reach estimate: the reach equations require the player to arrive
    /// this long before the ball does.
    /// </summary>
    private double swingTime;
    private Point3d ballPosition;
    private Vector3d ballVelocity;
    /// <summary>
    /// Ball position flattened to z = 0; together with ballGroundVelocity it gives the pre-bounce
    /// ground track ballGroundPosition + ballGroundVelocity * t.
    /// </summary>
    private Point3d ballGroundPosition;
    /// <summary>
    /// Ground point extrapolated back to time zero, so that ballGroundPosition2 +
    /// ballGroundVelocity2 * t gives the ball's ground position after the first bounce, with the
    /// same t as the first segment.
    /// </summary>
    private Point3d ballGroundPosition2;
    private Vector3d ballGroundVelocity;
    private Vector3d ballGroundVelocity2;
    private Point3d playerPosition;
    /// <summary>
    /// courtSide and handed are used as sign multipliers that mirror offsets; handed is 1 for
    /// right-handed players and -1 for left-handed ones.
    /// </summary>
    private int courtSide;
    private int handed;
    /// <summary>
    /// Earliest intercept time allowed; getMinAndMaxInterceptTime raises any window start below it
    /// to this value.
    /// </summary>
    private double timeToNet;
    private double timeToFirstBounce;
    private Point3d firstBounce;
    private double timeToSecondBounce;
    private double timeFirstToSecondBounce;
    private Point3d secondBounce;
    private Vector3d velocityAfterFirstBounce;
    /// <summary>
    /// Vectors from the current plan's start point to each segment's ground start; planShot
    /// recomputes them for every plan.
    /// </summary>
    private Vector3d relativePosition;
    private Vector3d relativePosition2;
    /// <summary>
    /// range receives the combined intercept window; range1 and range2 hold the pre-bounce and
    /// post-bounce windows before they are merged.
    /// </summary>
    private Range range;
    private Range range1;
    private Range range2;
    /// <summary>
    /// Shared scratch vector used as the output of multiply calls in planShot and getBallBounces.
    /// </summary>
    private Vector3d temp;
    private ShotPlan forehand;
    private ShotPlan backhand;
    private ShotPlan smash;
    private StateTransitionNode node;
    /// <summary>
    /// Order matters: selectShot starts from element 0 (forehand), and on a full tie it keeps the
    /// earlier entry.
    /// </summary>
    private List<ShotPlan> shots;
    /// <summary>
    /// Reused for every event; setRunTarget clamps it in place before copying it to Running.
    /// </summary>
    public Point3d hitTarget;
    public SetRunTargetHittingSystem() : 
            base()
    {
        // Every vector and range is allocated once here and then overwritten in place with assign
        // and reset.
        this.swingTime = GameConfig.racquetSwingTime;
        this.ballPosition = new Point3d();
        this.ballVelocity = new Vector3d();
        this.ballGroundPosition = new Point3d();
        this.ballGroundPosition2 = new Point3d();
        this.ballGroundVelocity = new Vector3d();
        this.ballGroundVelocity2 = new Vector3d();
        this.playerPosition = new Point3d();
        this.firstBounce = new Point3d();
        this.secondBounce = new Point3d();
        this.velocityAfterFirstBounce = new Vector3d();
        this.relativePosition = new Vector3d();
        this.relativePosition2 = new Vector3d();
        this.range = new Range();
        this.range1 = new Range();
        this.range2 = new Range();
        this.temp = new Vector3d();
        this.shots = new List<ShotPlan>(3);
        this.hitTarget = new Point3d();
    }
    
    public void Start()
    {
        // The node is built from components on this same GameObject and is fetched once; a
        // component added later is not picked up.
        this.node = new StateTransitionNode();
        this.node.events = ((PlayerEvents)(this.gameObject.GetComponent<PlayerEvents>()));
        this.node.player = ((Player)(this.gameObject.GetComponent<Player>()));
        this.node.skills = ((PlayerConfig)(((PlayerConfigComponent)(this.gameObject.GetComponent<PlayerConfigComponent>())).playerConfig));
        this.node.racquet = ((Racquet)(((RacquetComponent)(this.gameObject.GetComponent<RacquetComponent>())).racquet));
        this.node.position = ((Position)(this.gameObject.GetComponent<Position>()));
        this.node.animation = ((PlayerAnimation)(this.gameObject.GetComponent<PlayerAnimation>()));
        this.node.pause = ((Pause)(this.gameObject.GetComponent<Pause>()));
        this.node.hitting = ((Hitting)(this.gameObject.GetComponent<Hitting>()));
        this.forehand = new ShotPlan();
        this.backhand = new ShotPlan();
        this.smash = new ShotPlan();
        this.shots.Add(this.forehand);
        this.shots.Add(this.backhand);
        this.shots.Add(this.smash);
    }
    
    public void Update()
    {
        // A reset request triggers the same full re-plan as a fresh hitting event.
        if ((this.node.events.setRunTargetHitting || this.node.events.resetRunTargetHitting))
        {
            this.ballPosition.assign(this.node.player.ball.position);
            this.ballVelocity.assign(this.node.player.ball.state.velocity);
            this.playerPosition.assign(this.node.position.point);
            this.courtSide = this.node.player.courtSide;
            // Right-handed gives 1 and left-handed gives -1, which mirrors the forehand and
            // backhand sweet-spot x offsets.
            this.handed = ((!this.node.player.leftHanded ? 1 : -1));
            this.ballGroundPosition.reset(this.ballPosition.x, this.ballPosition.y, 0);
            this.ballGroundVelocity.reset(this.ballVelocity.x, this.ballVelocity.y, 0);
            // Time for the ball's y to move from its current value to 3 at its current y speed.
            this.timeToNet = (((3 - this.ballPosition.y) / this.ballVelocity.y));
            // Fills timeToFirstBounce, timeToSecondBounce, ballGroundVelocity2 and
            // ballGroundPosition2; every planShot call below reads them.
            this.getBallBounces(this.node);
            // Each plan is re-initialised on every event, so no value carries over from an earlier
            // ball.
            this.forehand.InitShotPlan(GameConfig.forehandSweetSpot, this.node.racquet.optimalReach, this.node.racquet.maximumReach, "prepareForehand");
            this.backhand.InitShotPlan(GameConfig.backhandSweetSpot, this.node.racquet.optimalReach, this.node.racquet.maximumReach, "prepareBackhand");
            this.smash.InitShotPlan(GameConfig.smashSweetSpot, this.node.racquet.optimalReach, this.node.racquet.maximumReach, "prepareSmash");
            this.planShot(this.forehand, this.node);
            this.planShot(this.backhand, this.node);
            this.planShot(this.smash, this.node);
            // If no plan found a time, the plan returned here still has a NaN ballTime, and no run
            // target is set.
            ShotPlan selectedShot = this.selectShot(this.shots, this.node);
            if ((double.IsNaN(selectedShot.ballTime)))
            {
                return;
            }
            // The target is the ball's ground point plus the sweet-spot offset, mirrored per side.
            // For example, with ballTarget (2, 10), offset (1, -0.5), courtSide -1 and handed 1,
            // the target is (2 - 1, 10 + 0.5) = (1, 10.5).
            this.hitTarget.reset((selectedShot.ballTarget.x + ((selectedShot.sweetSpotOffset.x * this.courtSide) * this.handed)), (selectedShot.ballTarget.y + (selectedShot.sweetSpotOffset.y * this.courtSide)), 0);
            // Both sides are multiplied by courtSide, so the same test holds when mirrored for
            // either half of the court.
            if ((this.hitTarget.y * this.courtSide) < ((AIConfig.netPositionY - AIConfig.netPositionVariation) * this.courtSide))
            {
                this.hitTarget.y = (AIConfig.netPositionY - AIConfig.netPositionVariation);
            }
            // setRunTarget clamps hitTarget in place and hands it, together with the plan's
            // preparation label, to Running.
            this.setRunTarget(this.node, this.hitTarget, selectedShot.waitLabel);
        }
    }
    /// <summary>
    /// Picks a plan through a chain of tie-breaks. A valid time beats NaN. A height inside the
    /// plan's absolute range beats one outside it. If either plan is late by more than 0.01, the
    /// larger timeDifference wins. Otherwise, a height more than 0.1 closer to the sweet spot wins.
    /// Last, the larger timeDifference wins.
    /// </summary>
    private ShotPlan selectShot(List<ShotPlan> shots, StateTransitionNode node)
    {
        ShotPlan best = ((ShotPlan)(shots[0]));
        ShotPlan shot = null;
        // Starts at 1 because shots[0] is the first candidate, even if its own time is NaN.
        for (int i = 1; (i < shots.Count); i++)
        {
            shot = ((ShotPlan)(shots[i]));
            if ((double.IsNaN(shot.ballTime)))
            {
                continue;
            }
            // A valid plan always replaces a NaN best, whatever its other scores.
            if ((double.IsNaN(best.ballTime)))
            {
                best = shot;
                continue;
            }
            // Only a difference in this flag decides here; when both share the flag, the later
            // tests decide.
            if ((best.heightInMaxRange != shot.heightInMaxRange))
            {
                if ((shot.heightInMaxRange))
                {
                    best = shot;
                }
                continue;
            }
            // Lateness rule. For example, best at -0.2 and shot at 0.05: the shot arrives earlier
            // relative to the ball, so it wins.
            if (((best.timeDifference < -0.01f) 
                        || (shot.timeDifference < -0.01f)))
            {
                if ((shot.timeDifference <= best.timeDifference))
                {
                    continue;
                }
                best = shot;
                continue;
            }
            // Within 0.1 the heights count as equal and timing decides; otherwise the smaller miss
            // wins.
            if ((STUtils.Abs((best.heightFromSweetSpot - shot.heightFromSweetSpot)) > 0.1f))
            {
                if (shot.heightFromSweetSpot >= best.heightFromSweetSpot)
                {
                    continue;
                }
                best = shot;
                continue;
            }
            // On equal slack the earlier entry stays.
            if (shot.timeDifference <= best.timeDifference)
            {
                continue;
            }
            best = shot;
        }
        // After scoring, a forehand or backhand choice swaps to the other groundstroke if that
        // one's start point is nearer the chosen ball target. A smash is never swapped.
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(best, forehand))
        {
            if ((backhand.playerStart.distance(best.ballTarget) < forehand.playerStart.distance(best.ballTarget)))
            {
                best = backhand;
            }
        }
        else
        {
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(best, backhand))
            {
                if ((forehand.playerStart.distance(best.ballTarget) < backhand.playerStart.distance(best.ballTarget)))
                {
                    best = forehand;
                }
            }
        }
        return ((ShotPlan)(best));
    }
    private void planShot(ShotPlan shot, StateTransitionNode node)
    {
        // A smash is ruled out while the opponent is serving; its ballTarget is set to its start
        // point so that later distance checks stay defined.
        if (((shot.isSmash 
                    && node.player.opponent.state.isServing)))
        {
            shot.ballTime = double.NaN;
            shot.ballTarget.assign(shot.playerStart);
            return;
        }
        // playerStart, read right after this call, is the origin for both relative vectors.
        shot.playerStartPoint(this.playerPosition, this.courtSide, this.handed);
        shot.playerStart.vectorTo(this.ballGroundPosition, this.relativePosition);
        shot.playerStart.vectorTo(this.ballGroundPosition2, this.relativePosition2);
        this.getMinAndMaxInterceptTime(shot, node.skills.runSpeed, this.range);
        // With no reachable window, the fallback time is the one at which the least possible run
        // speed would meet the ball.
        if ((double.IsNaN(this.range.min)))
        {
            shot.ballTime = this.getLazyInterceptTime(shot, node.skills.runSpeed);
        }
        else
        {
            shot.ballTime = this.getBestTimeBetween(shot, this.range.min, this.range.max);
        }
        if ((double.IsNaN(shot.ballTime)))
        {
            shot.ballTarget.assign(shot.playerStart);
            return;
        }
        // After the first bounce, the target follows the pre-bounce track up to the bounce and
        // then follows the post-bounce ground velocity for the remaining time.
        if ((!(double.IsNaN(shot.ballTime)) 
                    && (shot.ballTime > this.timeToFirstBounce)))
        {
            this.ballGroundPosition.add(this.ballGroundVelocity.multiply(this.timeToFirstBounce, this.temp), shot.ballTarget);
            shot.ballTarget.incrementBy(this.ballGroundVelocity2.multiply((shot.ballTime - this.timeToFirstBounce), this.temp));
        }
        else
        {
            this.ballGroundPosition.add(this.ballGroundVelocity.multiply(shot.ballTime, this.temp), shot.ballTarget);
        }
        // For example, with swingTime 0.3, a distance of 4 and runSpeed 8, playerTime is 0.8; with
        // a ballTime of 1.0, timeDifference is +0.2 of slack. A negative value means the player is
        // late.
        shot.playerTime = (((this.swingTime + (shot.playerStart.distance(shot.ballTarget) / node.skills.runSpeed))));
        shot.timeDifference = (shot.ballTime - shot.playerTime);
        shot.ballHeight = this.getHeightAtTime(shot.ballTime);
        // Distance between the sweet-spot height and the ball's predicted height at ballTime;
        // selectShot prefers the smaller value.
        shot.heightFromSweetSpot = STUtils.Abs((shot.sweetSpot.z - shot.ballHeight));
        shot.heightInMaxRange = ((shot.ballHeight >= shot.absMinHeight) 
                    && (shot.ballHeight <= shot.absMaxHeight));
    }
    /// <summary>
    /// Merges the reach windows of both bounce segments into range. It clips the result to
    /// [timeToNet, timeToSecondBounce] and records it on the plan. When neither segment is
    /// reachable, every bound stays NaN.
    /// </summary>
    private void getMinAndMaxInterceptTime(ShotPlan shot, double speed, Range range)
    {
        this.getMinAndMax(this.relativePosition, this.ballGroundVelocity, speed, this.range1);
        this.getMinAndMax(this.relativePosition2, this.ballGroundVelocity2, speed, this.range2);
        if ((double.IsNaN(this.range1.min)))
        {
            if ((double.IsNaN(this.range2.min)))
            {
                range.min = double.NaN;
                range.max = double.NaN;
            }
            else
            {
                range.min = this.range2.min;
                range.max = this.range2.max;
            }
        }
        else
        {
            if ((double.IsNaN(this.range2.min)))
            {
                range.min = this.range1.min;
                range.max = this.range1.max;
            }
            else
            {
                // Both segments reachable: the window starts in the pre-bounce segment unless that
                // segment's start is already past the bounce, and it ends in the post-bounce
                // segment unless that segment ends before the bounce.
                range.min = (((this.range1.min >= this.timeToFirstBounce) 
                            ? this.range2.min : this.range1.min));
                range.max = (((this.range2.max <= this.timeToFirstBounce) 
                            ? this.range1.max : this.range2.max));
            }
        }
        // The caps run in this order, so the net floor is applied last; if timeToNet is later than
        // timeToSecondBounce, both bounds end at timeToNet.
        if (((!(double.IsNaN(range.min)) 
                    && (range.min > this.timeToSecondBounce))))
        {
            range.min = this.timeToSecondBounce;
        }
        if (((!(double.IsNaN(range.max)) 
                    && (range.max > this.timeToSecondBounce))))
        {
            range.max = this.timeToSecondBounce;
        }
        if (((!(double.IsNaN(range.min)) 
                    && (range.min < this.timeToNet))))
        {
            range.min = this.timeToNet;
        }
        if (((!(double.IsNaN(range.max)) 
                    && (range.max < this.timeToNet))))
        {
            range.max = this.timeToNet;
        }
        shot.minTime = range.min;
        shot.maxTime = range.max;
    }
    /// <summary>
    /// Finds the times t at which the player can exactly reach the ball's ground point. The
    /// equation is |relPos + groundVel * t| = speed * (t - swingTime). Squared, it becomes a t² - 2
    /// b2 t - c = 0, with a = speed² - |groundVel|², b2 = relPos·groundVel + swingTime * speed²,
    /// and c = |relPos|² - swingTime² * speed².
    /// </summary>
    private void getMinAndMax(Vector3d relPos, Vector3d groundVel, double speed, Range range)
    {
        double b = relPos.dotProduct(groundVel);
        double a = ((speed * speed) 
                    - groundVel.lengthSquared);
        double b2 = ((b 
                    + ((swingTime * speed) 
                    * speed)));
        double c = ((relPos.lengthSquared 
                    - ((swingTime 
                    * swingTime) 
                    * (speed * speed))));
        // When the run speed equals the ball's ground speed, the equation is linear with the
        // single root -c / (2 b2). That root becomes the window start, and three times it becomes
        // the window end.
        if ((a == 0))
        {
            range.min = (-c / (2 * b2));
            if ((range.min < 0))
            {
                range.min = double.NaN;
                range.max = double.NaN;
            }
            else
            {
                range.max = (range.min * 3);
            }
            return;
        }
        // Quarter discriminant of the quadratic; a negative value means the player can never match
        // the ball's position.
        double sqrtPart = ((b2 * b2) 
                    + (a * c));
        if ((sqrtPart < 0))
        {
            range.min = double.NaN;
            range.max = double.NaN;
            return;
        }
        // The square root is taken in single precision through Mathf.Sqrt, so the roots carry
        // float rounding.
        double sqrt = Mathf.Sqrt(((float)(sqrtPart)));
        // Roots are (b2 ± sqrt) / a; their order depends on the sign of a, so they are sorted
        // below.
        double min = ((b2 + sqrt) 
                    / a);
        double max = ((b2 - sqrt) 
                    / a);
        // If either root is negative, the segment is treated as unreachable, even when the other
        // root is positive.
        if (((min < 0) 
                    || (max < 0)))
        {
            range.min = double.NaN;
            range.max = double.NaN;
            return;
        }
        if ((min < max))
        {
            range.min = min;
            range.max = max;
        }
        else
        {
            range.min = max;
            range.max = min;
        }
    }
    /// <summary>
    /// Uses the pre-bounce lazy time when it falls no later than the first bounce; otherwise uses
    /// the post-bounce segment. A time past the second bounce is replaced by the midpoint between
    /// the two bounces.
    /// </summary>
    private double getLazyInterceptTime(ShotPlan shot, double speed)
    {
        double t = this.getLazy(this.relativePosition, this.ballGroundVelocity);
        if ((t <= this.timeToFirstBounce))
        {
            return t;
        }
        t = this.getLazy(this.relativePosition2, this.ballGroundVelocity2);
        return ((t > this.timeToSecondBounce) 
                    ? ((this.timeToFirstBounce + this.timeToSecondBounce) / 2) : t);
    }
    /// <summary>
    /// k = a / c equals |groundVel × relPos|² / |relPos + groundVel * swingTime|², the smallest
    /// squared run speed that still meets the ball's track. The return value is the double root of
    /// getMinAndMax's quadratic with speed² = k; d takes the place of its a. The d == 0 branch is
    /// that quadratic's linear root.
    /// </summary>
    private double getLazy(Vector3d relPos, Vector3d groundVel)
    {
        double b = relPos.dotProduct(groundVel);
        double a = ((groundVel.lengthSquared 
                    * relPos.lengthSquared) 
                    - (b * b));
        double c = ((((2 * b) * swingTime) 
                    + ((groundVel.lengthSquared * swingTime) * swingTime)) 
                    + relPos.lengthSquared);
        double sinTheta = (a / c);
        double d = (sinTheta - groundVel.lengthSquared);
        return ((d != 0) 
                    ? ((b + (swingTime * sinTheta)) / d) : ((((swingTime 
                        * (swingTime * sinTheta)) 
                        - relPos.lengthSquared) / (2 * (b + (swingTime * sinTheta))))));
    }
    /// <summary>
    /// If the window straddles the first bounce, the post-bounce part is tried first and kept when
    /// its best height is within 0.1 of the sweet spot. Otherwise the pre-bounce part's best time
    /// is used if it is strictly closer. For example, misses of 0.3 after the bounce and 0.2 before
    /// it pick the pre-bounce time.
    /// </summary>
    private double getBestTimeBetween(ShotPlan shot, double min, double max)
    {
        if ((((!(double.IsNaN(min)) 
                        && (!(double.IsNaN(max)))) 
                        && (min < this.timeToFirstBounce)) 
                        && (max > this.timeToFirstBounce)))
        {
            double bestTimeNoBounce = this.getBestTimeBetweenWithNoBounce(shot, this.timeToFirstBounce, max);
            double bestHeightNoBounce = this.getHeightAtTime(bestTimeNoBounce);
            if ((STUtils.Abs((bestHeightNoBounce - shot.sweetSpot.z)) < 0.1f))
            {
                return bestTimeNoBounce;
            }
            double timeBeforeBounce = this.getBestTimeBetweenWithNoBounce(shot, min, this.timeToFirstBounce);
            double heightBeforeBounce = this.getHeightAtTime(timeBeforeBounce);
            return ((STUtils.Abs((heightBeforeBounce - shot.sweetSpot.z)) >= STUtils.Abs((bestHeightNoBounce - shot.sweetSpot.z))) 
                        ? bestTimeNoBounce : timeBeforeBounce);
        }
        return this.getBestTimeBetweenWithNoBounce(shot, min, max);
    }
    /// <summary>
    /// Chooses a time within [min, max] whose height is closest to the sweet spot, assuming a
    /// single parabolic arc: either an endpoint, the apex, or a time where the arc crosses the
    /// sweet-spot height.
    /// </summary>
    private double getBestTimeBetweenWithNoBounce(ShotPlan shot, double min, double max)
    {
        double minHeight = this.getHeightAtTime(min);
        double maxHeight = this.getHeightAtTime(max);
        double verticalSpeed;
        double sqrtPart;
        double sqrt;
        // Ball above the sweet spot at both ends: takes the lower endpoint.
        if (((minHeight > shot.sweetSpot.z) 
                    && (maxHeight > shot.sweetSpot.z)))
        {
            return ((minHeight >= maxHeight) 
                        ? max : min);
        }
        else
        {
            // Ball below the sweet spot at both ends. If even the apex stays at or below it, the
            // apex is the closest point. If the apex rises above it, the time returned is the
            // first upward crossing from min.
            if (((minHeight < shot.sweetSpot.z) 
                        && (maxHeight < shot.sweetSpot.z)))
            {
                double maxTimeGuess = this.getSimpleMaxHeightTimeBetween(min, max);
                double maxHeightGuess = this.getHeightAtTime(maxTimeGuess);
                if ((maxHeightGuess <= shot.sweetSpot.z))
                {
                    return maxTimeGuess;
                }
                verticalSpeed = this.getVerticalSpeedAtTime(min);
                // Solves h(min) + v τ - ½ g τ² = sweetSpot.z for τ. A negative discriminant means
                // that height is never reached from min, so min is returned.
                sqrtPart = ((verticalSpeed * verticalSpeed) 
                            - (((2 * GameConfig.gravity) 
                            * (shot.sweetSpot.z - minHeight))));
                if ((sqrtPart < 0))
                {
                    return min;
                }
                sqrt = ((double)(Math.Sqrt(((float)(sqrtPart)))));
                return (min + ((verticalSpeed - sqrt) 
                            / GameConfig.gravity));
            }
            else
            {
                // The ends lie on opposite sides of the sweet spot (or touch it). Of the two
                // crossings, the earlier is used if it is not before min; otherwise the later is
                // used.
                verticalSpeed = this.getVerticalSpeedAtTime(min);
                sqrtPart = ((verticalSpeed * verticalSpeed) 
                            - (((2 * GameConfig.gravity) 
                            * (shot.sweetSpot.z - minHeight))));
                if ((sqrtPart < 0))
                {
                    return min;
                }
                sqrt = ((double)(Math.Sqrt(((float)(sqrtPart)))));
                double possibleTime1 = (min + ((verticalSpeed - sqrt) 
                            / GameConfig.gravity));
                double possibleTime2 = (min + ((verticalSpeed + sqrt) 
                            / GameConfig.gravity));
                return (((possibleTime1 >= min) 
                            ? possibleTime1 : possibleTime2));
            }
        }
    }
    /// <summary>
    /// Apex time of the arc as seen from min, clamped into [min, max]. For example, with a vertical
    /// speed of 3 at min and gravity 10, the apex comes 0.3 after min; a falling ball gives min
    /// itself.
    /// </summary>
    private double getSimpleMaxHeightTimeBetween(double min, double max)
    {
        double verticalSpeed = this.getVerticalSpeedAtTime(min);
        double maxHeightTime = (min + (verticalSpeed / GameConfig.gravity));
        if ((maxHeightTime < min))
        {
            maxHeightTime = min;
        }
        if ((maxHeightTime > max))
        {
            maxHeightTime = max;
        }
        return maxHeightTime;
    }
    /// <summary>
    /// Parabolic height from the ball's current state before the first bounce. After it, the height
    /// is measured from the ground with the rebound vertical speed and the time elapsed since the
    /// bounce.
    /// </summary>
    private double getHeightAtTime(double time)
    {
        if ((time <= timeToFirstBounce))
        {
            return (((ballPosition.z + (ballVelocity.z * time)) 
                        - (((0.5f * GameConfig.gravity) * time) * time)));
        }
        time -= timeToFirstBounce;
        return ((velocityAfterFirstBounce.z * time) 
                    - (((0.5f * GameConfig.gravity) * time) * time));
    }
    private double getVerticalSpeedAtTime(double time)
    {
        if ((time < timeToFirstBounce))
        {
            return ((ballVelocity.z - (time * GameConfig.gravity)));
        }
        time -= timeToFirstBounce;
        return ((velocityAfterFirstBounce.z - (time * GameConfig.gravity)));
    }
    /// <summary>
    /// Predicts both bounces from the ball's current state. timeToFirstBounce is the positive root
    /// of z + vz t - ½ g t² = 0. For example, with z = 1, vz = 0 and g = 10, it is √20 / 10 ≈
    /// 0.447.
    /// </summary>
    private void getBallBounces(StateTransitionNode node)
    {
        double ballGroundHeight = ballPosition.z;
        double verticalBallVelocity = ballVelocity.z;
        timeToFirstBounce = ((Mathf.Sqrt(((float)(((verticalBallVelocity * verticalBallVelocity) 
                        + ((2 * GameConfig.gravity) * ballGroundHeight))))) + verticalBallVelocity) / GameConfig.gravity);
        ballVelocity.multiply(timeToFirstBounce, temp);
        firstBounce.reset((ballPosition.x + temp.x), (ballPosition.y + temp.y), 0);
        velocityAfterFirstBounce.assign(ballVelocity);
        // The impact vertical speed is vz - g·t; its negation is the upward rebound speed, which
        // is then scaled by bounciness.
        velocityAfterFirstBounce.z = (((GameConfig.gravity * timeToFirstBounce) 
                    - velocityAfterFirstBounce.z) * node.player.ball.state.bounciness);
        // Horizontal speed after the bounce is scaled by friction × backSpin, so a smaller
        // backSpin value shortens the post-bounce track.
        velocityAfterFirstBounce.y *= (node.player.ball.state.friction * node.player.ball.state.backSpin);
        velocityAfterFirstBounce.x *= (node.player.ball.state.friction * node.player.ball.state.backSpin);
        ballGroundVelocity2.reset(velocityAfterFirstBounce.x, velocityAfterFirstBounce.y, 0);
        // A ground-to-ground arc lasts 2·vz / g. For example, with a rebound of 4 and g = 10 it
        // lasts 0.8.
        timeFirstToSecondBounce = (2 * velocityAfterFirstBounce.z / GameConfig.gravity);
        timeToSecondBounce = (timeToFirstBounce + timeFirstToSecondBounce);
        velocityAfterFirstBounce.multiply(timeFirstToSecondBounce, temp);
        secondBounce.reset((firstBounce.x + temp.x), (firstBounce.y + temp.y), 0);
        // The first bounce's ground point minus ballGroundVelocity2 * timeToFirstBounce. This puts
        // the post-bounce track on the same time base as the first segment.
        ballGroundPosition2.reset(((ballGroundPosition.x + (ballVelocity.x * timeToFirstBounce)) 
                        - (velocityAfterFirstBounce.x * timeToFirstBounce)), ((ballGroundPosition.y + (ballVelocity.y * timeToFirstBounce)) 
                        - (velocityAfterFirstBounce.y * timeToFirstBounce)), 0);
    }
    /// <summary>
    /// Clamps target in place into the player's bounds, stores the preparation label as the
    /// animation's waitLabel, and points the Running component at the target.
    /// </summary>
    private void setRunTarget(StateTransitionNode node, Point3d target, string waitLabel)
    {
        Rect bounds = node.player.bounds;
        if ((target.x < bounds.left))
        {
            target.x = bounds.left;
        }
        else
        {
            if ((target.x > bounds.right))
            {
                target.x = bounds.right;
            }
        }
        if ((target.y < bounds.top))
        {
            target.y = bounds.top;
        }
        else
        {
            if ((target.y > bounds.bottom))
            {
                target.y = bounds.bottom;
            }
        }
        node.animation.waitLabel = waitLabel;
        Running running = null;
        // If the player has no Running component, the member access throws. The catch then adds
        // one and sets only its target, leaving isRunning as the new component's default.
        try
        {
            running = ((Running)(node.player.GetComponent<Running>()));
            running.target.assign(target);
            if ((!running.isRunning))
            {
                running.isRunning = true;
            }
        }
        catch (Exception)
        {
            running = ((Running)(node.player.gameObject.AddComponent<Running>()));
            running.target.assign(target);
        }
    }
}
