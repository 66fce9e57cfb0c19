using System.Collections.Generic;
using SimpleJSON;

namespace Jalbelio.Leaderboard
{
	/// <summary>
	/// The tower leaderboard's ranks: its modal shows the first place on its own, so the four places
	/// around the user are taken from the others.
	/// </summary>
	public class TowerLeaderboardRanksServerData : LeaderboardRanksServerData
	{
		public TowerLeaderboardRanksServerData(LeaderboardTypes.Types type, JSONNode json) : base(type, json)
		{
		}

		protected override List<LeaderboardRanksRow> ShownAroundUser()
		{
			return allRanks.FindAll(row => row != leaderboardFirstPlace);
		}
	}
}
