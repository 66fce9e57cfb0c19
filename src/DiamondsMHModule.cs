using Jalbelio.Events;
using Jalbelio.Framework.Modules;

/// <summary>
/// Diamonds: the conversion of tournament rewards into diamonds and the diamonds a cooldown costs.
/// At start it creates the DiamondsManager and provides it.
/// </summary>
[System.Serializable]
public class DiamondsMHModule : MHModule
{
	public MHModuleProperty convertTWNCD = new MHModuleProperty("convertTWNCD", "false");
	public MHModuleProperty TWNCDToDiamondsConversionRate = new MHModuleProperty("TWNCDToDiamondsConversionRate", "1");
	public MHModuleProperty cooldownQuantity = new MHModuleProperty("cooldownQuantity", "1");

	public override void AtStartApp()
	{
		EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<DiamondsManager>(new DiamondsManager()));
	}
}
