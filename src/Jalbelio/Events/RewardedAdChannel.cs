namespace Jalbelio.Events
{
	/// <summary>
	/// Rewarded ads: a watch starting and ending, the watch button shown, and a watch limit reached.
	/// </summary>
	public class RewardedAdChannel : GameEvent
	{
		public enum LimitType
		{
			Session,
			Daily
		}

		public class WatchStart : RewardedAdChannel
		{
		}

		public class WatchEnd : RewardedAdChannel
		{
		}

		public class WatchButtonVisible : RewardedAdChannel
		{
		}

		public class RewardedAdLimitReached : RewardedAdChannel
		{
			public LimitType limitType;
		}
	}
}
