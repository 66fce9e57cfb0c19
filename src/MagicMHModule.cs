using Jalbelio.Events;
using Jalbelio.Framework.Modules;

/// <summary>
/// Magic: whether the shop offers a daily free magic package. At start it creates the MagicManager
/// and provides it.
/// </summary>
[System.Serializable]
public class MagicMHModule : MHModule
{
	public MHModuleProperty free_daily_active = new MHModuleProperty("free_daily_active", "false");

	public bool IsFreeDailyActive()
	{
		return free_daily_active.AsBool;
	}

	public override void AtStartApp()
	{
		EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<MagicManager>(new MagicManager()));
	}
}
