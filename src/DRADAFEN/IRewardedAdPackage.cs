namespace DRADAFEN
{
	/// <summary>
	/// A package paid for by watching a rewarded ad instead of the store.
	/// </summary>
	public interface IRewardedAdPackage
	{
		void WatchAd();
	}
}
