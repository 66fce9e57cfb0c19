using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.Navigation;
using UnityEngine;

namespace CrossPromo
{
    /// <summary>
    /// Cross-promo: answers which banners can show in a zone and opens interstitials. The enabled
    /// flag and the banners come from the program's settings (XPromoSettingsLoader).
    /// </summary>
    public class MHCrossPromo
    {
        public static bool isEnabled;

        private static MHCrossPromo instance;

        public BannerManager bannerManager = new BannerManager();

        public static MHCrossPromo GetInstance()
        {
            if (instance == null)
            {
                instance = new MHCrossPromo();
            }
            return instance;
        }

        public bool HasValidBanners(MHxPromo.Type type, MHxPromo.PlacementZone placementZone)
        {
            return bannerManager.GetValidBanners(type, placementZone).Count > 0;
        }

        public bool HasAnyValidInterstitials(MHxPromo.PlacementZone placementZone)
        {
            return bannerManager.GetValidBanners(null, placementZone).Count > 0;
        }

        /// <summary>
        /// The type of a random valid banner of the zone; EMPTY_SLOT when the zone has none, or
        /// when the pick is an empty-slot banner.
        /// </summary>
        public MHxPromo.Type GetRandomInterstitialTypeForPlacement(MHxPromo.PlacementZone placementZone)
        {
            List<Banner> valid = bannerManager.GetValidBanners(null, placementZone);
            if (valid.Count == 0)
            {
                return MHxPromo.Type.EMPTY_SLOT;
            }
            return valid[Random.Range(0, valid.Count)].type;
        }

        /// <summary>
        /// Opens the interstitial of a random valid type for the zone, outside any flow.
        /// </summary>
        public void ShowAnyInterstitialType(MHxPromo.PlacementZone placementZone)
        {
            XPromoArgs args = new XPromoArgs() { placementZone = placementZone, type = GetRandomInterstitialTypeForPlacement(placementZone) };
            EventBus.Instance.Publish<NavigationChannel.Open>(new NavigationChannel.Open(new XPromoInterstitialScreen(Manager.ScreenType.Modal, args)));
        }
    }
}
