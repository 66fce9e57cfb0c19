using System.Collections.Generic;
using Jalbelio.MHResources;
using UnityEngine;
using UnityEngine.UI;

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

        /// <summary>
        /// Builds a banner version under the parent from pooled pieces: a background in the version's
        /// color, then a button or a text for each zone (named Zone1, Zone2, ...), with a click handler on the buttons (the
        /// sale's own on a sale). Each piece is SetUsed for the banner, so XPromoClosed for the banner
        /// restores and releases it.
        /// </summary>
        public void AttachPieces(Banner banner, MHBannerVersion version, Transform parent)
        {
            TakePiece("XPromoBannerBackground", banner, parent).GetComponent<Image>().color = version.color;
            for (int i = 0; i < version.zones.Length; i++)
            {
                MHBannerVersionZone zone = version.zones[i];
                bool button = zone.type == MHBannerVersionZone.Type.BUTTON;
                GameObject piece = TakePiece(button ? "XPromoBannerButton" : "XPromoBannerText", banner, parent);
                piece.name = "Zone" + (i + 1);
                piece.GetComponentInChildren<Text>().text = zone.text;
                if (button)
                {
                    XPromoClickHandler handler = banner.type == MHxPromo.Type.MOBILE_SALE ? piece.AddComponent<SaleClickHandler>() : piece.AddComponent<XPromoClickHandler>();
                    handler.zone = zone;
                }
            }
        }

        GameObject TakePiece(string resourceSlug, Banner banner, Transform parent)
        {
            GameObject piece = PoolManager.SpawnObject(ResourceLoader.LoadPrefab("XpromoModalsAndBanners", resourceSlug, null));
            piece.GetComponent<XpromoModalPooledResource>().SetUsed(banner);
            piece.transform.SetParent(parent, false);
            return piece;
        }
    }
}
