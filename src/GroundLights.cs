/*
 * Projectile whose Prepare drops it to y = 0; collisions use the base default damage.
 */
using UnityEngine;

public class GroundLights : BaseProjectile
{
    public override void Prepare()
    {
        var pos = transform.position;
        pos.y = 0;
        transform.position = pos;
    }
}
