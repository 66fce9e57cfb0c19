using Jalbelio.Events;

namespace Jalbelio.Currencies.Rewards
{
	/// <summary>
	/// The daily free coins: a claim adds the coins and starts the cooldown again.
	/// </summary>
	public class FreeCoinsCooldown : FreeCurrencyCooldown
	{
		public int quantityLastClaimed;

		private readonly int quantity;

		public FreeCoinsCooldown(int quantity, int cooldownSeconds) : base("free_coins_last_claim", cooldownSeconds)
		{
			this.quantity = quantity;
		}

		public void Claim()
		{
			quantityLastClaimed = quantity;
			StartCooldown();

			EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Coins>(quantity, CurrencyUpdateSource.Reward));
			EventBus.Instance.Publish(new CurrenciesChannel.RewardWasClaimed<FreeCoinsCooldown>(this, null));
		}
	}
}
