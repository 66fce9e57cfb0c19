namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal: the user has been moved to a new leaderboard (the tower's hall of
	/// fame).
	/// </summary>
	public class NewLeaderboardMenuNode : Node
	{
	}
}
