/// <summary>
/// Enemy states, from walking and attacking through hit, dying, dead and rising.
/// </summary>
public enum EnemyStateEnum
{
    Walk,
    CombatRange,
    Attack,
    Hit,
    Dying,
    Dead,
    Rise,
    GetUp,
    HitOnGround,
}
