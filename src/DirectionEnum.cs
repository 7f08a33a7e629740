/// <summary>
/// Horizontal facing; projectiles move toward decreasing x when Left.
/// </summary>
public enum DirectionEnum
{
    Left,
    Right,
}
