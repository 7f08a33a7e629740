/*
 * Explosion with base behavior: radius 3 and plain damage to each enemy in range.
 */
using UnityEngine;

public class DeathExplosion : BaseExplosion {
}
