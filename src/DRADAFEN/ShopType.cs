namespace DRADAFEN
{
	/// <summary>
	/// The shops a package can be shown in. All matches every shop when packages are queried.
	/// </summary>
	public enum ShopType
	{
		All,
		defaultShop,
		zeroShop,
		welcomeShop,
		newGameShop,
		narrowLoss,
		sale
	}
}
