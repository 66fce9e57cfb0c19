namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal, the leaderboard with the time left of the cooldown that a lost
	/// tournament started; it opens only while that cooldown runs.
	/// </summary>
	public class LeaderboardLoseNode : TournamentCooldownNode
	{
		public override bool IsValid(object args)
		{
			return tournamentManager != null && tournamentManager.GetCooldownSecondsRemained() > 0;
		}
	}
}
