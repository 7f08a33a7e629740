/*
 * Self effect that adds CurrentDamage to HP, capped at MaximumHp: for example, 90 + 20 with a
 * maximum of 100 gives 100.
 */
using UnityEngine;

public class Healing : BaseSelfEffect {

    protected override void Effect()
    {
        player.CurrentHp += effect.CurrentDamage;
        if (player.CurrentHp > player.MaximumHp)
            player.CurrentHp = player.MaximumHp;
    }
}
