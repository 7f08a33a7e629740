/*
 * Projectile that, on hitting an enemy, resets its attack timer, damages it, calls HitOnGround and
 * destroys itself.
 */
using UnityEngine;

public class ArcaneMissile : BaseProjectile
{
    protected override bool SpecialEffect(BaseEnemy enemy)
    {
        enemy.attackTimer = 0f;
        enemy.ReceiveDamage(effect.CurrentDamage);
        enemy.HitOnGround();
        Destroy(gameObject);

        return true;
    }
}
