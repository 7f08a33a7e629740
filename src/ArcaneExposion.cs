/*
 * Explosion with radius 5 that resets each hit enemy's attack timer, damages it and calls
 * HitOnGround.
 */
using UnityEngine;

public class ArcaneExposion : BaseExplosion
{
    protected override bool SpecialEffect(BaseEnemy enemy)
    {
        enemy.attackTimer = 0f;
        enemy.ReceiveDamage(effect.CurrentDamage);
        enemy.HitOnGround();
        return true;
    }

    protected override void Prepare()
    {
        AOERange = 5f;
    }
}
