using Jalbelio.Framework.Modules;

namespace Jalbelio.Currencies.Converters
{
	/// <summary>
	/// Base of the converter modules: the rate and tracking steps from the build, and the converter
	/// that the subclass's AtStartApp builds from them.
	/// </summary>
	[System.Serializable]
	public class CurrencyConverterMHModule : MHModule
	{
		public MHModuleProperty conversion_rate = new MHModuleProperty("conversion_rate", "1");
		public MHModuleProperty conversion_tracking_steps_dictionary = new MHModuleProperty("conversion_tracking_steps_dictionary", "");

		public ICurrencyConverter currencyConverter;
	}
}
