/// <summary>
/// Enumerates fifteen player states; WalkForward is 0, so it's the default value.
/// </summary>
public enum PlayerGameStateEnum
{
	WalkForward,
	WalkLeft,
	StrafeLeft,
	StrafeRight,
	WalkBack,
	Idle,
	Idle2,
	Idle3,
	Jump,
	Attack,
	StrongAttack,
	Magic,
	Combo,
	Hit,
	Dying,
}
