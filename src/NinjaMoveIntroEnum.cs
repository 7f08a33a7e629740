/// <summary>
/// Orders nine intro steps alternating idle and attack, valued 0 through 8.
/// </summary>
public enum NinjaMoveIntroEnum
{
	Idle11,
	Attack1,
	Idle12,
	Attack2,
	Idle31,
	Attack3,
	Idle21,
	Attack4,
	Idle32
}
