/// <summary>
/// Enumerates nine menu states, numbered 0 through 8 in declaration order.
/// </summary>
public enum MainMenuStatus
{
	MainMenu,
	SelectCampaign,
	SelectMission,
	Upgrades,
	OneUpgrade,
	BuyPoints,
	Options,
	ExitGame,
	SelectSpecialEffect
}
