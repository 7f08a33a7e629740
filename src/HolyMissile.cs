/*
 * Projectile that damages the first enemy it hits, then destroys itself.
 */
using UnityEngine;

public class HolyMissile : BaseProjectile {
	
    protected override bool SpecialEffect(BaseEnemy enemy)
    {
        enemy.ReceiveDamage(effect.CurrentDamage);
        Destroy(gameObject);

        return true;
    }
}
