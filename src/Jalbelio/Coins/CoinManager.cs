using Jalbelio.Currencies;
using Jalbelio.Currencies.Rewards;

namespace Jalbelio.Coins
{
	/// <summary>
	/// The coin balance, kept in PlayerPrefs and answering the CurrenciesChannel events for
	/// Currency.Coins, and the daily free coins.
	/// </summary>
	public class CoinManager : CurrencyBalance<Currency.Coins>
	{
		private readonly FreeCoinsCooldown dailyCooldown;

		public CoinManager(int startingQuantity, int dailyFreeQuantity, int dailyFreeCooldownSeconds) : base(CurrencyName.Coins, startingQuantity)
		{
			dailyCooldown = new FreeCoinsCooldown(dailyFreeQuantity, dailyFreeCooldownSeconds);
		}

		public FreeCoinsCooldown GetDailyCooldown()
		{
			return dailyCooldown;
		}

		public int GetAvailableCoins()
		{
			return GetAvailable();
		}
	}
}
