using GoogleMobileAds.Api;
using Jalbelio.Base;
using Jalbelio.Events;

namespace Jalbelio.AdMob.Rewarded
{
	/// <summary>
	/// On the program's Root: asks AdMob for a rewarded video and is published as the provider of
	/// AdMobRewardedManager, which answers whether a rewarded video is loaded.
	/// </summary>
	public class AdMobRewardedManager : MHBehaviour
	{
		RewardBasedVideoAd rewardedVideo;

		void Awake()
		{
			rewardedVideo = new RewardBasedVideoAd();
			rewardedVideo.LoadAd();
			EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<AdMobRewardedManager>(this));
		}

		public bool HasRewardedVideo()
		{
			return rewardedVideo.IsLoaded();
		}
	}
}
