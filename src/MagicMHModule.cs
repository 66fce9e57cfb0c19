using Jalbelio.Events;
using Jalbelio.Framework.Modules;

/// <summary>
/// Magic: whether the shop offers a daily free magic package, of how much magic, how often. At start it creates the MagicManager
/// and provides it.
/// </summary>
[System.Serializable]
public class MagicMHModule : MHModule
{
	public MHModuleProperty free_daily_active = new MHModuleProperty("free_daily_active", "false");
	public MHModuleProperty free_daily_quantity = new MHModuleProperty("free_daily_quantity", "1");
	public MHModuleProperty free_daily_cooldown_seconds = new MHModuleProperty("free_daily_cooldown_seconds", "86400");

	public bool IsFreeDailyActive()
	{
		return free_daily_active.AsBool;
	}

	public override void AtStartApp()
	{
		EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<MagicManager>(new MagicManager()));
	}
}
