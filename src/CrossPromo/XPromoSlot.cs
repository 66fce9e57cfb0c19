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

        void Start()
        {
            SetupBanner();
        }

        public virtual void SetupBanner()
        {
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
