using System;

namespace CrossPromo
{
    /// <summary>
    /// A banner as the program's settings give it: its type's name (an MHxPromo.Type), the zones it
    /// may show in, its versions, and an optional last day ("yyyy-MM-dd", empty for none).
    /// </summary>
    [Serializable]
    public class MHBanner
    {
        public string name;
        public string type;
        public MHxPromo.PlacementZone[] placementZones = new MHxPromo.PlacementZone[0];
        public MHBannerVersion[] versions = new MHBannerVersion[0];
        public string endDate = "";
    }
}
