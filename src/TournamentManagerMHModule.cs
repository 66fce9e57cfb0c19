using AlraVex;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;

/// <summary>
/// Knockout tournament settings. At start it provides the UserManager and the ShuffleManager, then
/// creates the TournamentManager and the global weekly LeaderboardManager, which provide themselves,
/// and the balance of tournaments without cooldown that quest rewards grant.
/// </summary>
[System.Serializable]
public class TournamentManagerMHModule : MHModule
{
	public MHModuleProperty number_of_opponents = new MHModuleProperty("number_of_opponents", "7");
	public MHModuleProperty cooldown_time_seconds_to_wait = new MHModuleProperty("cooldown_time_seconds_to_wait", "600");

	public override void AtStartApp()
	{
		EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<UserManager>(new UserManager()));
		EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<ShuffleManager>(new ShuffleManager()));
		new TournamentManager();
		new Jalbelio.Leaderboard.LeaderboardManager();
		new Jalbelio.Currencies.CurrencyBalance<Jalbelio.Currencies.Currency.TournamentWithoutCooldown>(Jalbelio.Currencies.CurrencyName.TournamentWithoutCooldown, 0);
	}
}
