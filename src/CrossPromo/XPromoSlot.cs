using System;
using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.Modals;

namespace CrossPromo
{
    /// <summary>
    /// The slot of a cross-promo banner: the banner type and placement zone it holds, by name.
    /// Whoever adds it sets them, unless a subclass works them out in SetupBanner.
    /// </summary>
    public class XPromoSlot : Slot
    {
        public string typeString;
        public string placementZoneString;

        Banner shownBanner;
        MHBannerVersion shownVersion;

        void Start()
        {
            SetupBanner();
        }

        public virtual void SetupBanner()
        {
        }

        /// <summary>
        /// Shows in the slot the first banner that can show for its type and zone, while
        /// cross-promo is enabled; its pieces go back to the pool when the slot goes.
        /// </summary>
        public void ShowBanner()
        {
            BannerManager bannerManager = MHCrossPromo.GetInstance().bannerManager;
            List<Banner> banners = bannerManager.GetValidBanners(MHxPromo.Type.Parse(typeString), (MHxPromo.PlacementZone)Enum.Parse(typeof(MHxPromo.PlacementZone), placementZoneString));
            if (!MHCrossPromo.isEnabled || banners.Count == 0 || shownBanner != null)
            {
                return;
            }
            shownBanner = banners[0];
            shownVersion = shownBanner.GetVersion(bannerManager.GetOrientation());
            bannerManager.AttachPieces(shownBanner, shownVersion, transform);
        }

        void OnDisable()
        {
            if (shownBanner != null)
            {
                EventBus.Instance.Publish<XPromoChannel.XPromoClosed>(new XPromoChannel.XPromoClosed(shownBanner, shownVersion));
                shownBanner = null;
            }
        }

        public bool IsSale()
        {
            return typeString == MHxPromo.Type.MOBILE_SALE.ToString();
        }

        /// <summary>
        /// A sale whose modal shows a miss-out version.
        /// </summary>
        public bool IsMissoutSale()
        {
            XPromoInterstitialModal modal = GetComponentInParent<XPromoInterstitialModal>();
            return IsSale() && modal != null && modal.versions.Count > 0 && modal.versions[0].isMissOut;
        }
    }
}
