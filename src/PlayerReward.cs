/// <summary>
/// Holds a victory flag, a reward amount and a first-run flag.
/// </summary>
public class PlayerReward
{
 
    public bool IsVictory;
    public int Reward;
    public bool IsFirstRun;
}
