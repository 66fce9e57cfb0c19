using System.Collections.Generic;
using Jalbelio.Currencies;

namespace DRADAFEN
{
	/// <summary>
	/// A store package of magic: one MagicProduct of the sku's quantity.
	/// </summary>
	public class MagicPackage : CurrencyPackage
	{
		public MagicPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree, IEnumerable<CurrencyPackage.TagType> tags )
			: base( sku, target, type, shopTypeList, isFree, tags )
		{
			currencyType = CurrencyName.Magic;
			products.Add( new MagicProduct( GetQuantitySku() ) );
		}
	}
}
