using Jalbelio.Currencies;
using Jalbelio.Framework.Modules;

/// <summary>
/// Diamonds: the conversion of tournament rewards into diamonds and the diamonds a cooldown costs.
/// At start it creates the diamonds balance.
/// </summary>
[System.Serializable]
public class DiamondsMHModule : MHModule
{
	public MHModuleProperty convertTWNCD = new MHModuleProperty("convertTWNCD", "false");
	public MHModuleProperty TWNCDToDiamondsConversionRate = new MHModuleProperty("TWNCDToDiamondsConversionRate", "1");
	public MHModuleProperty cooldownQuantity = new MHModuleProperty("cooldownQuantity", "1");

	private CurrencyBalance<Currency.Diamonds> balance;

	public override void AtStartApp()
	{
		balance = new CurrencyBalance<Currency.Diamonds>(CurrencyName.Diamonds, 0);
	}
}
