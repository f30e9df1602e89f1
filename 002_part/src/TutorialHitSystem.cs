/*
 * Replaces the hit calculation with a fixed six-step script. Each calculateMaxPower call advances
 * shot and sets the power, drop-shot and flag values for that step. calculateHitTarget places the
 * target for the step left by the latest calculateMaxPower call, and getWeightedRandom returns 0
 * on step 6. From the seventh call on, calculateMaxPower returns false and the target is left
 * unchanged.
 */
using UnityEngine;
using System;
[System.SerializableAttribute()]
public class TutorialHitSystem : HitSystem
{
    /// <summary>
    /// Counts calculateMaxPower calls; it starts at 0, so the first call plays step 1.
    /// </summary>
    public int shot;
    public TutorialHitSystem() : 
            base()
    {
    }
    
    protected override bool calculateMaxPower(PlayerConfig skills, Racquet racquet, Hitting hitting, Player player)
    {
        // Incremented before the switch, so every call advances the script even when it returns
        // false.
        shot++;
        switch (shot)
        {
            case 1:
                {
                    hitting.dropShot = false;
                    flaming = true;
                    perfect = true;
                    maxSpeed = 222.87851f;
                    return true;
                }
            case 2:
                {
                    hitting.dropShot = false;
                    flaming = false;
                    perfect = true;
                    maxSpeed = 130.59204f;
                    return true;
                }
            case 3:
                {
                    hitting.dropShot = false;
                    flaming = true;
                    perfect = true;
                    maxSpeed = 150.0339f;
                    return true;
                }
            case 4:
                {
                    hitting.dropShot = false;
                    flaming = false;
                    perfect = true;
                    maxSpeed = 130.59204f;
                    return true;
                }
            case 5:
                {
                    // A backSpin of 0.6 scales post-bounce horizontal speed by friction × 0.6 in
                    // SetRunTargetHittingSystem's bounce prediction.
                    hitting.dropShot = true;
                    player.ball.state.backSpin = 0.6f;
                    flaming = false;
                    perfect = true;
                    maxSpeed = 130;
                    return true;
                }
            case 6:
                {
                    hitting.dropShot = false;
                    flaming = false;
                    // Step 6 is the only step that is not perfect, and getWeightedRandom returns 0
                    // for this step.
                    perfect = false;
                    maxSpeed = 130;
                    return true;
                }
        }
        // Past step 6 the script has ended, and false is returned with no fields changed.
        return false;
    }
    
    protected override void calculateHitTarget(Player player, Hitting hitting)
    {
        // The switch has no default, so after step 6 hitting.target keeps its last value.
        switch (shot)
        {
            case 1:
                {
                    hitting.target.reset(-12, 19, 0);
                    break;
                }
            case 2:
                {
                    hitting.target.reset(-8, -30, 0);
                    break;
                }
            case 3:
                {
                    hitting.target.reset(12, 30, 0);
                    break;
                }
            case 4:
                {
                    hitting.target.reset(6, -12, 0);
                    break;
                }
            case 5:
                {
                    hitting.target.reset(-6, 7, 0);
                    break;
                }
            case 6:
                {
                    hitting.target.reset(-12, -30, 0);
                    break;
                }
        }
    }
    
    protected override void calculateAccuracy(PlayerConfig skills, Racquet racquet, Hitting hitting)
    {
        // Product of skill and racquet accuracy, rounded up. For example, 7 × 1.2 = 8.4 becomes 9.
        hitAccuracy = ((int)(Math.Ceiling(((float)((skills.accuracy * racquet.accuracyFactor)))))); 
    }
    
    protected override double getWeightedRandom(int weight)
    {
        // Step 6 returns 0 instead of drawing from WeightedRandom.
        if ((this.shot == 6))
        {
            return 0;
        } else return ((double)(WeightedRandom.Get(weight)));
    }
}
