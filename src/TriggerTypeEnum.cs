/// <summary>
/// Lists four trigger kinds; SpawnEnemy is 0, so it's the default value.
/// </summary>
public enum TriggerTypeEnum {
	SpawnEnemy,
	AddXP,
	AddLive,
	SpawnDecoration
}
