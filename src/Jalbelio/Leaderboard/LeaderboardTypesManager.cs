using Jalbelio.Events;
using Jalbelio.Tower;

namespace Jalbelio.Leaderboard
{
	/// <summary>
	/// Tells which leaderboard the user plays on: the hall of fame once the tower's storage says the
	/// user was moved there, else the program's own board. It provides itself when made.
	/// </summary>
	public class LeaderboardTypesManager
	{
		protected LeaderboardTypes.Types programType;
		protected PlayerStorageTowerBase storage;

		public LeaderboardTypesManager(LeaderboardTypes.Types programType)
		{
			this.programType = programType;
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<PlayerStorageTowerBase>>(this, ev => storage = ev.instance);
			EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<LeaderboardTypesManager>(this));
		}

		public LeaderboardTypes.Types GetLeaderboardType()
		{
			return storage != null && storage.HallOfFameTournament ? LeaderboardTypes.Types.TOWER_HOF : programType;
		}
	}
}
