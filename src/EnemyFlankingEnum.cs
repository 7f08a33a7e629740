/// <summary>
/// Flanking positions: left and right, top, bottom and range, plus NoWay.
/// </summary>
public enum EnemyFlankingEnum
{
    Left,
    Right,
    LeftTop,
    RightTop,
    LeftBotom,
    RightBotom,
    LeftRange,
    RightRange,
    NoWay
}
