using System.Collections.Generic;
using Jalbelio.Currencies;

namespace DRADAFEN
{
	/// <summary>
	/// A store package of coins: one CoinProduct of the sku's quantity.
	/// </summary>
	public class CoinPackage : CurrencyPackage
	{
		public CoinPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree, IEnumerable<CurrencyPackage.TagType> tags )
			: base( sku, target, type, shopTypeList, isFree, tags )
		{
			currencyType = CurrencyName.Coins;
			products.Add( new CoinProduct( GetQuantitySku() ) );
		}
	}
}
