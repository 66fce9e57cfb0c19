/*
 * At app start, builds a PiggyBank-to-Diamonds converter from the configured rate and tracking
 * steps. It then publishes a PiggyBankManager wrapping that converter on the event bus as an async
 * provider request, so listeners can obtain the manager. The converter has to be assigned before
 * the publish, since the manager is built from it.
 */
using Jalbelio.Framework.Modules;
using Jalbelio.Currencies;
using UnityEngine;
using Jalbelio.Currencies.Converters;

	public class ConverterPiggyToDiamondsMHModule : CurrencyConverterMHModule
	{
	public MHModuleProperty conversion_tracking_steps_dolphin_dictionary = new MHModuleProperty("conversion_tracking_steps_dolphin_dictionary", "0-49,50-159,160-399,400-1599,1600+");

	public ConverterPiggyToDiamondsMHModule()
	{

	}

	public override void AtStartApp()
	{
		this.currencyConverter = new CurrencyConverter< Currency.PiggyBank, Currency.Diamonds >(
			this.conversion_rate.AsFloat,
			new CurrencyConverterLoggingDictionary( this.conversion_tracking_steps_dictionary.AsString ) );

		if( this.currencyConverter == null ) {
			throw new UnityException( "CurrencyConverter not instantiated!" );
		}
		Jalbelio.Events.EventBus.Instance.Publish( new Jalbelio.Events.StickyChannel.ProviderRequestAsync<PiggyBankManager>( new PiggyBankManager( this.currencyConverter ) ) );
	}
}
