namespace Jalbelio.Currencies.Rewards
{
	/// <summary>
	/// A free reward of a currency that the player claims now and then; CurrenciesChannel.RewardWasClaimed
	/// reports a claim.
	/// </summary>
	public interface IFreeCurrencyReward
	{
	}
}
