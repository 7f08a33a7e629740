/// <summary>
/// Game screens and phases, from the start menu through the points summary.
/// </summary>
public enum GameStatusEnum
{
    StartMenu,
    Game,
    PauseMenu,
    FailedMission,
    EndMission,
    PointsSummary
}
