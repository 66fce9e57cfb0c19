using GoogleMobileAds.Api;
using Jalbelio.Base;
using Jalbelio.Events;

namespace Jalbelio.AdMob
{
	/// <summary>
	/// On the program's Root: asks AdMob for an interstitial ad and is published as the provider of
	/// AdMobManager, which answers whether an interstitial is loaded.
	/// </summary>
	public class AdMobManager : MHBehaviour
	{
		InterstitialAd interstitial;

		void Awake()
		{
			interstitial = new InterstitialAd();
			interstitial.LoadAd();
			EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<AdMobManager>(this));
		}

		public bool HasInterstitial()
		{
			return interstitial.IsLoaded();
		}
	}
}
