/*
 * Deals area damage once. DealDamage lets a subclass set AOERange in Prepare, and falls back to 3
 * when the range is still 0. It then handles each current mission enemy closer than that range.
 * When SpecialEffect returns true, it replaces the default ReceiveDamage for that enemy.
 * Afterwards the explosion's GameObject is destroyed.
 */
using UnityEngine;

public class BaseExplosion : MonoBehaviour
{
    public SpecialEffectXML effect;
    public Mission mission;
    public float AOERange;

    protected virtual bool SpecialEffect(BaseEnemy enemy)
    {
        return false;
    }

    protected virtual void Prepare()
    {

    }

    public void DealDamage()
    {
        Prepare();

        // default size
        if (AOERange == 0)
            AOERange = 3f;

        foreach (var enemy in mission.CurrentEnemies)
        {
            // The distance check is strict, so an enemy exactly AOERange away is skipped.
            if (Vector3.Distance(enemy.transform.position, transform.position) < AOERange)
            {
                if (SpecialEffect(enemy))
                    continue;

                enemy.ReceiveDamage(effect.CurrentDamage);
            }
        }

        // destroy itself
        Destroy(gameObject);
    }
}
