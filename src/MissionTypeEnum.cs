/// <summary>
/// Distinguishes two mission types; ReachEnd is 0, so it's the default value.
/// </summary>
public enum MissionTypeEnum {
	ReachEnd,
	KillBoss
}
