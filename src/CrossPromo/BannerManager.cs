using System.Collections.Generic;
using UnityEngine;

namespace CrossPromo
{
    /// <summary>
    /// Holds the banners of the program's settings; initialized once they are loaded.
    /// </summary>
    public class BannerManager
    {
        public bool initialized;
        public List<Banner> banners = new List<Banner>();

        public void Load(MHBanner[] feed)
        {
            banners = new List<Banner>();
            foreach (MHBanner data in feed)
            {
                banners.Add(new Banner(data));
            }
            initialized = true;
        }

        /// <summary>
        /// The orientation of the screen now.
        /// </summary>
        public MHBannerVersion.Orientation GetOrientation()
        {
            return Screen.width > Screen.height ? MHBannerVersion.Orientation.LANDSCAPE : MHBannerVersion.Orientation.PORTRAIT;
        }

        /// <summary>
        /// The banners of the zone that can show now, in settings order; a null type takes every type.
        /// </summary>
        public List<Banner> GetValidBanners(MHxPromo.Type type, MHxPromo.PlacementZone placementZone)
        {
            return banners.FindAll(b => (type == null || b.type == type) && b.placementZones.Contains(placementZone) && b.CanShow(GetOrientation()));
        }
    }
}
