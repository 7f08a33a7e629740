/// <summary>
/// Ways a special effect is cast: self, projectile, area or target.
/// </summary>
public enum CastTypeEnum
{
    Self,
    Projectile,
    AOE,
    Target
}
