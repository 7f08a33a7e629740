/*
 * Projectile that moves along x toward Direction every frame and damages each BaseEnemy it
 * collides with. Subclasses override SpecialEffect, and returning true skips the default
 * ReceiveDamage with effect.CurrentDamage. The base class never destroys itself on a hit.
 */
using UnityEngine;

public class BaseProjectile : MonoBehaviour
{
    public DirectionEnum Direction;
    public SpecialEffectXML effect;

    protected virtual bool SpecialEffect(BaseEnemy enemy)
    {
        return false;
    }

    public virtual void Prepare()
    {
    }

    void Update()
    {
        var pos = transform.position;

        switch (Direction)
        {
            case DirectionEnum.Left:
                // The movement is frame-rate independent: at 60 fps each frame moves 4.5 / 60 =
                // 0.075 units.
                pos.x -= 4.5f * Time.deltaTime;
                break;
            case DirectionEnum.Right:
                pos.x += 4.5f * Time.deltaTime;
                break;
        }

        transform.position = pos;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponent<BaseEnemy>() == null)
            return;

        var enemy = collision.gameObject.GetComponent<BaseEnemy>();

        // if the special effect still destory the enemy and came to true
        // the default will not fire
        if (SpecialEffect(enemy))
            return;

        // This line is reached only when SpecialEffect returns false, as the base version does.
        enemy.ReceiveDamage(effect.CurrentDamage);
    }
}
