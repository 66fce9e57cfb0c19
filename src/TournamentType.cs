/// <summary>
/// Kind of tournament a model runs. PRACTICE_GAME is another name for Practice, so either
/// comparison matches the one-against-one practice match.
/// </summary>
public enum TournamentType
{
	Normal,
	Practice,
	PRACTICE_GAME = Practice
}
