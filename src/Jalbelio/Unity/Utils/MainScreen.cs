namespace Jalbelio.Unity.Utils
{
	/// <summary>
	/// The screens ManagerStarter can open at start, numbered as ConfigMain.Default_screen_to_start
	/// names them.
	/// </summary>
	public enum MainScreen
	{
		Tournament,
		ZeroMagicShopModal,
		TournamentCooldownModal,
		TournamentWinModal,
		FacebookExampleModal,
		GameResultsModal,
		TournamentNoTree,
		PracticeGame
	}
}
