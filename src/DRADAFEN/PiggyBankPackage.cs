using System.Collections.Generic;
using Jalbelio.Currencies;

namespace DRADAFEN
{
	/// <summary>
	/// A store package of piggy bank: one PiggyBankProduct of the sku's quantity.
	/// </summary>
	public class PiggyBankPackage : CurrencyPackage
	{
		public PiggyBankPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree, IEnumerable<CurrencyPackage.TagType> tags )
			: base( sku, target, type, shopTypeList, isFree, tags )
		{
			currencyType = CurrencyName.PiggyBank;
			products.Add( new PiggyBankProduct( GetQuantitySku() ) );
		}
	}
}
