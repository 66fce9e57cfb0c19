namespace Jalbelio.Currencies.Rewards
{
	/// <summary>
	/// The daily free diamonds reward, as reported by CurrenciesChannel.RewardWasClaimed.
	/// </summary>
	public class FreeDiamondsCooldown : IFreeCurrencyReward
	{
	}
}
