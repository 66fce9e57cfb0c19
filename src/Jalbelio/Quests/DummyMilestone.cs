/*
 * A settable quest milestone for tests. The constructor accepts counts as int and stores them as
 * ulong, and it stores the reward payload string as its UTF-8 bytes in CompletionRewardData.
 */
using System.Text;
using GooglePlayGames.BasicApi.Quests;

namespace Jalbelio.Quests
{
	/// <summary>
	/// For testing purpose only!
	/// </summary>
	public class DummyMilestone : IQuestMilestone
	{
		/// <summary>
		/// The casts run unchecked, so a negative count wraps to a very large ulong; for example,
		/// -1 becomes 18446744073709551615. A null rewardPayload makes Encoding.UTF8.GetBytes throw
		/// ArgumentNullException.
		/// </summary>
		public DummyMilestone(string id, string eventId, string questId, int currentCount, int targetCount, MilestoneState state, string rewardPayload)
		{
			Id = id;
			EventId = eventId;
			QuestId = questId;
			CurrentCount = (ulong)currentCount;
			TargetCount = (ulong)targetCount;
			State = state;
			CompletionRewardData = Encoding.UTF8.GetBytes(rewardPayload);
		}

		public string Id { get; set; }

		public string EventId { get; set; }

		public string QuestId { get; set; }

		public ulong CurrentCount { get; set; }

		public ulong TargetCount { get; set; }

		public byte[] CompletionRewardData { get; set; }

		public MilestoneState State { get; set; }
	}
}
