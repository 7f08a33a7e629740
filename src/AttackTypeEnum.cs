/// <summary>
/// Lists the attack, combo, strong, hit, death and special-effect animation kinds.
/// </summary>
public enum AttackTypeEnum
{
    Attack1,
    Attack2,
    Attack3,
    Attack4,
    Attack5,
    Combo1,
    Combo2,
    Strong1,
    Strong2,
    Strong3,
    HitLeft,
    HitFront,
    HitBack,
    HitFall,
    Dead1,
    Dead2,
    SpecialEffect,
}
