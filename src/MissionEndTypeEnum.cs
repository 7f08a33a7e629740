/// <summary>
/// Distinguishes two mission end types; ReachEnd is 0, so it's the default.
/// </summary>
public enum MissionEndTypeEnum {
	ReachEnd,
	KillEnemies
}
