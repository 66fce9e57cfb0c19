/*
 * A piggy bank amount inside a package; granting announces it on the event bus instead of changing
 * a balance.
 */
using Jalbelio.Events;
using Jalbelio.Currencies;

namespace DRADAFEN
{
	/// <summary>
	/// A quantity of piggy bank.
	/// </summary>
	public class PiggyBankProduct : Product
	{
		public PiggyBankProduct( int quantity ) : base( quantity )
		{
		}

		public override void Grant()
		{
			// The source is always Purchase.
			EventBus.Instance.Publish( new CurrenciesChannel.UpdateCurrencyQuantity<Currency.PiggyBank>( quantity, CurrencyUpdateSource.Purchase ) );
		}
	}
}
