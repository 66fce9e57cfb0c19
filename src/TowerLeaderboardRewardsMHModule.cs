using AlraVex;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;
using Jalbelio.Leaderboard;

/// <summary>
/// The tower leaderboard's rewards by place, on the daily board (regular) and in the hall of fame
/// (hof). At start it provides the user and the leaderboard type (the daily board until the user
/// is moved to the hall of fame), and creates the TowerLeaderboardManager.
/// </summary>
[System.Serializable]
public class TowerLeaderboardRewardsMHModule : MHModule
{
	public MHModuleProperty reward_place_1_regular = new MHModuleProperty("reward_place_1_regular", "10");
	public MHModuleProperty reward_place_2_regular = new MHModuleProperty("reward_place_2_regular", "5");
	public MHModuleProperty reward_place_3_regular = new MHModuleProperty("reward_place_3_regular", "3");
	public MHModuleProperty reward_place_other_regular = new MHModuleProperty("reward_place_other_regular", "1");
	public MHModuleProperty reward_place_1_hof = new MHModuleProperty("reward_place_1_hof", "30");
	public MHModuleProperty reward_place_2_hof = new MHModuleProperty("reward_place_2_hof", "15");
	public MHModuleProperty reward_place_3_hof = new MHModuleProperty("reward_place_3_hof", "10");
	public MHModuleProperty reward_place_other_hof = new MHModuleProperty("reward_place_other_hof", "2");

	public override void AtStartApp()
	{
		EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<UserManager>(new UserManager()));
		new LeaderboardTypesManager(LeaderboardTypes.Types.TOWER_DAILY);
		new TowerLeaderboardManager();
	}
}
