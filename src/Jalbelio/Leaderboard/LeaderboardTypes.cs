/*
 * Leaderboard kinds; LeaderboardTypesManager swaps the program's kind for TOWER_HOF.
 */
namespace Jalbelio.Leaderboard
{
	public class LeaderboardTypes
	{
		public enum Types
		{
			GLOBAL_WEEKLY,
			TOWER_DAILY,
			TOWER_HOF
		}
	}
}
