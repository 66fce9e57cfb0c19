namespace CrossPromo
{
    public static class XPromoUtils
    {
        /// <summary>
        /// The slot label of a type in a zone, e.g. "xpromo_banner_interstitial_start_app".
        /// </summary>
        public static string GetDefaultLabel(MHxPromo.Type type, MHxPromo.PlacementZone placementZone)
        {
            return ("xpromo_" + type + "_" + placementZone).ToLower();
        }

        public static string GetDefaultLabel(XPromoSlot slot)
        {
            return ("xpromo_" + slot.typeString + "_" + slot.placementZoneString).ToLower();
        }
    }
}
