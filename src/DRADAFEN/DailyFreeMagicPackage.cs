using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.Currencies;
using Jalbelio.Currencies.Rewards;

namespace DRADAFEN
{
	/// <summary>
	/// The daily free magic of the zero and default shops (MagicMHModule's free_daily_quantity): not
	/// sold by the store, valid while its cooldown lets it be claimed; taking it adds its magic and
	/// starts the cooldown.
	/// </summary>
	public class DailyFreeMagicPackage : CurrencyPackage
	{
		protected FreeMagicCooldown cooldown;

		public DailyFreeMagicPackage( PayingStatus target )
			: this( target, MHModel.GetMHModule<MagicMHModule>() )
		{
		}

		private DailyFreeMagicPackage( PayingStatus target, MagicMHModule module )
			: base( module.free_daily_quantity.AsInt + "_magic_0_dailyfree", target, OfferType.none,
				new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop }, true, null )
		{
			currencyType = CurrencyName.Magic;
			name = "Daily free magic";
			displayPrice = "Free";
			products.Add( new MagicProduct( GetQuantitySku() ) );
			cooldown = new FreeMagicCooldown( module.free_daily_cooldown_seconds.AsInt );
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
			base.Consume( result );
			cooldown.Claim( this );
		}
	}
}
