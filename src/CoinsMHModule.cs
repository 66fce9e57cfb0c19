using Jalbelio.Coins;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;

/// <summary>
/// Coins: the play cost, the starting balance and the daily free coins. At start it creates the
/// CoinManager and provides it.
/// </summary>
[System.Serializable]
public class CoinsMHModule : MHModule
{
	public MHModuleProperty play_quantity = new MHModuleProperty("play_quantity", "10");
	public MHModuleProperty starting_quantity = new MHModuleProperty("starting_quantity", "100");
	public MHModuleProperty daily_free_quantity = new MHModuleProperty("daily_free_quantity", "50");
	public MHModuleProperty daily_free_cooldown_seconds = new MHModuleProperty("daily_free_cooldown_seconds", "86400");

	public override void AtStartApp()
	{
		CoinManager coinManager = new CoinManager(starting_quantity.AsInt, daily_free_quantity.AsInt, daily_free_cooldown_seconds.AsInt);
		EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<CoinManager>(coinManager));
	}
}
