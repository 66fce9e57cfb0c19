using System.Collections.Generic;
using Jalbelio.Currencies;

namespace DRADAFEN
{
	/// <summary>
	/// A store package of diamonds: one DiamondProduct of the sku's quantity.
	/// </summary>
	public class DiamondPackage : CurrencyPackage
	{
		public DiamondPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree, IEnumerable<CurrencyPackage.TagType> tags )
			: base( sku, target, type, shopTypeList, isFree, tags )
		{
			currencyType = CurrencyName.Diamonds;
			products.Add( new DiamondProduct( GetQuantitySku() ) );
		}
	}
}
