namespace Jalbelio.Currencies.Rewards
{
	/// <summary>
	/// The daily free magic reward, as reported by CurrenciesChannel.RewardWasClaimed.
	/// </summary>
	public class FreeMagicCooldown : IFreeCurrencyReward
	{
	}
}
