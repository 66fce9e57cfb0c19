using SimpleJSON;

namespace Jalbelio.Leaderboard
{
	/// <summary>
	/// One place on a leaderboard as the server answered it: the player, the place and points now and
	/// at the player's previous answer, the place's reward, and what a rank animation shows before
	/// and after it runs.
	/// </summary>
	public class LeaderboardRanksRow
	{
		public int rank;
		public int oldRank;
		public int points;
		public int oldPoints;
		public string name;
		public string fbid;
		public bool isUser;
		public int rewardAmount;
		public int oldRewardAmount;

		public int visibleRankBeforeAnim;
		public int visibleRankAfterAnim;
		public int visiblePointsBeforeAnim;
		public int visiblePointsAfterAnim;
		public int visibleRewardAmountBeforeAnim;
		public int visibleRewardAmountAfterAnim;

		public LeaderboardRanksRow(JSONNode json)
		{
			rank = LeaderboardRanksServerData.Int(json, "rank");
			oldRank = LeaderboardRanksServerData.Int(json, "old_rank");
			points = LeaderboardRanksServerData.Int(json, "points");
			oldPoints = LeaderboardRanksServerData.Int(json, "old_points");
			name = json["name"] != null ? json["name"].Value : "";
			fbid = json["fbid"] != null ? json["fbid"].Value : "";
			isUser = json["me"] != null && json["me"].Value == "true";
			rewardAmount = oldRewardAmount = visibleRewardAmountBeforeAnim = visibleRewardAmountAfterAnim = LeaderboardRanksServerData.Int(json, "reward");
			visibleRankBeforeAnim = HasOldRank() ? oldRank : rank;
			visibleRankAfterAnim = rank;
			visiblePointsBeforeAnim = HasOldRank() ? oldPoints : points;
			visiblePointsAfterAnim = points;
		}

		public bool HasOldRank()
		{
			return oldRank > 0;
		}
	}
}
