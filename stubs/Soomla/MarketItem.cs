// Stand-in for the Soomla store SDK (Soomla.Store.MarketItem): a product as the market lists it,
// priced in US dollars from the price the store assets give it.
using System.Globalization;

namespace Soomla.Store
{
	public class MarketItem
	{
		public string ProductId;
		public string MarketTitle;
		public string MarketPriceAndCurrency;
		public string MarketCurrencyCode;
		public long MarketPriceMicros;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			MarketPriceMicros = (long)(price * 1000000);
			MarketCurrencyCode = "USD";
			MarketPriceAndCurrency = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
		}

		public string toJSONObject()
		{
			return "{\"productId\":\"" + ProductId + "\",\"marketTitle\":\"" + MarketTitle + "\",\"marketPriceAndCurrency\":\""
				+ MarketPriceAndCurrency + "\",\"marketCurrencyCode\":\"" + MarketCurrencyCode + "\",\"marketPriceMicros\":" + MarketPriceMicros + "}";
		}
	}
}
