namespace CrossPromo
{
    /// <summary>
    /// Args of XPromoInterstitialScreen. A null type means any interstitial type for the zone;
    /// fromFlow marks the interstitials that a screen flow lists.
    /// </summary>
    public class XPromoArgs
    {
        public MHxPromo.PlacementZone placementZone;
        public bool fromFlow;
        public MHxPromo.Type type;

        public override string ToString()
        {
            return "{placementZone: " + placementZone + ", fromFlow: " + fromFlow + ", type: " + type + "}";
        }
    }
}
