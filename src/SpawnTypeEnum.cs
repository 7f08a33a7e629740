/// <summary>
/// Lists five spawn styles; Rise is 0, so it's the default value.
/// </summary>
public enum SpawnTypeEnum {
	Rise,
	DarkRitualEffect,
	LeftOutside,
	RightOutside,
	DoubleSide
}
