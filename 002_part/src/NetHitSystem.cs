/*
 * Changes HitSystem aiming when the opponent is user-controlled. Serves become perfect. A
 * non-serving hitter with hitting.forceHitNet has its speed capped at 70, and its target is moved
 * onto y = 0 so the ball is aimed into the net. Every other case uses the base behavior unchanged.
 */
using System;

[Serializable]
public class NetHitSystem : HitSystem {
    protected override bool calculateMaxPower(PlayerConfig skills, Racquet racquet, Hitting hitting, Player player) {
        bool calculated = base.calculateMaxPower(skills, racquet, hitting, player);

        // The cap is applied after base has set maxSpeed, so it overrides the computed value.
        if (player.opponent.config.userControlled && !player.isServing && !player.isServing && hitting.forceHitNet)
            maxSpeed = 70;
        return calculated;
    }
    protected override void calculateHitTarget(Player player, Hitting hitting) {
        if (!player.opponent.config.userControlled) {
            base.calculateHitTarget(player, hitting);
        } else if (stroke == serve || stroke == secondServe) {
            perfect = true;
            base.calculateHitTarget(player, hitting);
        } else if (!player.isServing && hitting.forceHitNet) {
            base.calculateHitTarget(player, hitting);
            double x1, x2, weight;
            x1 = player.ball.position.x;
            x2 = hitting.target.x;
            // weight is |ball.y| / (|ball.y| + |target.y|). For example, a ball at y -6 and a
            // target at y 12 give 6/18 = 1/3, so x moves a third of the way from the ball toward
            // the target. That is where the straight line between them crosses y = 0.
            weight = STUtils.Abs(player.ball.position.y) / (STUtils.Abs(player.ball.position.y) + STUtils.Abs(hitting.target.y));
            hitting.target.x = UnityEngine.Mathf.Lerp((float)x1, (float)x2, (float)weight);
            hitting.target.y = 0;
        } else {
            base.calculateHitTarget(player, hitting);
        }
    }
}
