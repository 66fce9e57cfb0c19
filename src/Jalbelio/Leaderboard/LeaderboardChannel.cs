using Jalbelio.Events;

namespace Jalbelio.Leaderboard
{
	/// <summary>
	/// Leaderboard events: new ranks came for a leaderboard.
	/// </summary>
	public class LeaderboardChannel : GameEvent
	{
		public class RankUpdate : LeaderboardChannel
		{
			public LeaderboardTypes.Types type;
			public LeaderboardRanksServerData rankData;

			public RankUpdate(LeaderboardTypes.Types type, LeaderboardRanksServerData rankData)
			{
				this.type = type;
				this.rankData = rankData;
			}
		}
	}
}
