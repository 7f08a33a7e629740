/// <summary>
/// Names leave conditions; None is explicitly 0, so a default-initialized value means None.
/// </summary>
public enum LeaveConditionEnum {
	None = 0,
	KillAllEnemies,
	OneEnemy,
	TwoEnemy,
	ThreeEnemy
}
