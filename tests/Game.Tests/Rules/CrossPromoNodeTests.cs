/*
 * Checks when XPromoInterstitialNode accepts a cross-promo request. Banners resets the environment
 * and loads one portrait banner of the given type for the start-app zone. Each check then varies
 * the enabled flag, the zone, whether the request comes from the flow, and the requested type.
 */
using CrossPromo;
using Xunit;
using Zone = CrossPromo.MHxPromo.PlacementZone;

namespace Game.Tests.Rules
{
	public class CrossPromoNodeTests
	{
		static void Banners(bool enabled, string type)
		{
			Fresh.Start();
			MHCrossPromo.isEnabled = enabled;
			MHCrossPromo.GetInstance().bannerManager.Load(new[] { new MHBanner()
			{
				name = "test", type = type, placementZones = new[] { Zone.INTERSTITIAL_START_APP },
				versions = new[] { new MHBannerVersion() { name = "portrait", orientation = MHBannerVersion.Orientation.PORTRAIT } }
			} });
		}

		static XPromoArgs Args(Zone zone, bool fromFlow, MHxPromo.Type type = null)
		{
			return new XPromoArgs() { placementZone = zone, fromFlow = fromFlow, type = type };
		}

		[Fact]
		public void TheStartAppInterstitialIsValidWhenEnabledAndOnlyTheFirstTime()
		{
			Banners(false, "BANNER");
			// With cross-promo disabled, both a flow request and a direct banner request are
			// refused.
			Assert.False(new XPromoInterstitialNode().IsValid(Args(Zone.INTERSTITIAL_START_APP, true)));
			Assert.False(new XPromoInterstitialNode().IsValid(Args(Zone.INTERSTITIAL_MORE_GAMES_BUTTON, false, MHxPromo.Type.BANNER)));

			Banners(true, "BANNER");
			XPromoInterstitialNode node = new XPromoInterstitialNode();
			Assert.True(node.IsValid(Args(Zone.INTERSTITIAL_START_APP, true)));
			// A node accepts the start-app flow request only once, and a zone with no loaded
			// banner is refused even on a fresh node.
			Assert.False(node.IsValid(Args(Zone.INTERSTITIAL_START_APP, true)));
			Assert.False(new XPromoInterstitialNode().IsValid(Args(Zone.INTERSTITIAL_AFTER_TOURNEY_WIN_CLOSED, true)));
			Assert.True(new XPromoInterstitialNode().IsValid(Args(Zone.INTERSTITIAL_START_APP, false, MHxPromo.Type.BANNER)));
		}

		[Fact]
		public void AnEmptySlotIsRefused()
		{
			Banners(true, "EMPTY_SLOT");
			Assert.False(new XPromoInterstitialNode().IsValid(Args(Zone.INTERSTITIAL_START_APP, true)));
			Assert.False(new XPromoInterstitialNode().IsValid(Args(Zone.INTERSTITIAL_START_APP, false, MHxPromo.Type.EMPTY_SLOT)));
		}
	}
}
