using Jalbelio.Base;
using Jalbelio.Events;

namespace DRADAFEN
{
	/// <summary>
	/// Follows the shops that open (shop modals, the convert-during-round modal, sales): the last one
	/// opened, and the shop type the magic shop opens with next, that of the last shop modal or the
	/// default shop before any opened.
	/// </summary>
	public class ShopManager : MHModel, IShopManager
	{
		protected ShopModel lastOpenedShop;
		protected ShopType shopToOpen = ShopType.defaultShop;

		public ShopManager()
		{
			EventBus.Instance.AddListener<ShopChannel.ShopModalOpened>( this, e => {
				lastOpenedShop = e.shopModel;
				shopToOpen = e.shopModel.GetShopType();
			} );
			EventBus.Instance.AddListener<ShopChannel.ConvertDuringRoundOpened>( this, e => lastOpenedShop = e.shopModel );
			EventBus.Instance.AddListener<XPromoChannel.XPromoSaleOpened>( this, e => lastOpenedShop = e.shopModel );
		}

		public ShopType GetValidShopToOpen()
		{
			return shopToOpen;
		}

		public ShopModel GetLastOpenedShop()
		{
			return lastOpenedShop;
		}
	}
}
