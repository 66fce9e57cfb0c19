using System.Collections.Generic;
using Jalbelio.Currencies;
using Jalbelio.Currencies.Rewards;

namespace DRADAFEN
{
	/// <summary>
	/// The daily free coins of the default shop (CoinsMHModule's daily_free_quantity): not sold by
	/// the store, valid while CoinManager's cooldown lets them be claimed; taking it claims them,
	/// which adds the coins.
	/// </summary>
	public class DailyFreeCoinsPackage : CurrencyPackage
	{
		protected FreeCoinsCooldown cooldown;

		public DailyFreeCoinsPackage( int quantity, FreeCoinsCooldown cooldown )
			: base( quantity + "_coins_0_dailyfree", PayingStatus.any, OfferType.none,
				new List<ShopType>() { ShopType.defaultShop }, true, null )
		{
			currencyType = CurrencyName.Coins;
			name = "Daily free coins";
			displayPrice = "Free";
			products.Add( new CoinProduct( quantity ) );
			this.cooldown = cooldown;
		}

		public override bool IsStorePackage()
		{
			return false;
		}

		public override bool IsValid()
		{
			return cooldown.CanBeClaimed();
		}

		public override void Consume( PurchaseResult result )
		{
			cooldown.Claim();
		}
	}
}
