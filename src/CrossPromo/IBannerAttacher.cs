/*
 * Declares the contract for placing a list of promo banners into a named slot object, then
 * showing, hiding or releasing them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CrossPromo
{
    public interface IBannerAttacher
    {
        void Setup(GameObject parentBannerGO, GameObject slotGO, string slotName, List<Banner> banners, FenteRiaPromo.PlacementZone placementZone, FenteRiaPromoCallback callbacks);
        void Show();
        void Hide();
        void Release();
    }
}
