using System.Collections.Generic;
using Jalbelio.Base;

namespace Jalbelio.Leaderboard
{
	/// <summary>
	/// Base of the leaderboard managers. Keeps, per leaderboard, the reward the user earned in the
	/// last finished version (week, day...); a leaderboard with none reads 0.
	/// </summary>
	public class LeaderboardBase : MHModel
	{
		protected Dictionary<LeaderboardTypes.Types, int> lastVersionRewardQuantity = new Dictionary<LeaderboardTypes.Types, int>();

		public int GetLastVersionRewardQuantity(LeaderboardTypes.Types type)
		{
			int quantity;
			return lastVersionRewardQuantity.TryGetValue(type, out quantity) ? quantity : 0;
		}
	}
}
