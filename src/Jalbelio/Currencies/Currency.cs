namespace Jalbelio.Currencies
{
	/// <summary>
	/// The currencies, as types: the generic CurrenciesChannel events take one of the nested classes,
	/// so that listeners subscribe per currency.
	/// </summary>
	public class Currency
	{
		public class Coins : Currency
		{
		}

		public class Magic : Currency
		{
		}

		public class Diamonds : Currency
		{
		}

		public class PiggyBank : Currency
		{
		}

		public class TournamentWithoutCooldown : Currency
		{
		}
	}
}
