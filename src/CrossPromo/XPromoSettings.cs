using UnityEngine;

namespace CrossPromo
{
    /// <summary>
    /// The program's cross-promo settings: whether cross-promo is on, and the banners a server
    /// would send.
    /// </summary>
    public class XPromoSettings : ScriptableObject
    {
        public bool xPromoEnabled;
        public MHBanner[] banners = new MHBanner[0];
    }
}
