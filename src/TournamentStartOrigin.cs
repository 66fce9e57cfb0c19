/// <summary>
/// Where the user started a tournament from. None until an origin is reported.
/// </summary>
public enum TournamentStartOrigin
{
	None,
	MainMenu,
	TournamentWin,
	TournamentCooldownAfterLoss,
	TournamentCooldown,
	AfterPractice,
	TournamentWithoutCooldown,
	GPGQuest,
	QuickMatch
}
