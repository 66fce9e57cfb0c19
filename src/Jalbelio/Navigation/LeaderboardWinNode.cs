namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal, the leaderboard after a tournament win.
	/// </summary>
	public class LeaderboardWinNode : Node
	{
	}
}
