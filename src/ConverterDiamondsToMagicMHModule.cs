/*
 * At app start, builds a Diamonds-to-Magic currency converter from the module's configured float
 * rate and its tracking-steps string, wrapped in a CurrencyConverterLoggingDictionary, and throws
 * a UnityException if the converter field stays null.
 */
using Jalbelio.Framework.Modules;
using Jalbelio.Currencies;
using UnityEngine;
using Jalbelio.Currencies.Converters;

public class ConverterDiamondsToMagicMHModule : CurrencyConverterMHModule
{
	public ConverterDiamondsToMagicMHModule()
	{

	}

	public override void AtStartApp()
	{
		this.currencyConverter = new CurrencyConverter
					<Currency.Diamonds, Currency.Magic>(
				this.conversion_rate.AsFloat,
				new CurrencyConverterLoggingDictionary( this.conversion_tracking_steps_dictionary.AsString ) );

		if( this.currencyConverter == null ) {
			throw new UnityException( "CurrencyConverter not instantiated!" );
		}
	}
}
