namespace DRADAFEN
{
	/// <summary>
	/// Knows which shop opens now and which shop opened last.
	/// </summary>
	public interface IShopManager
	{
		ShopType GetValidShopToOpen();

		ShopModel GetLastOpenedShop();
	}
}
