using UnityEngine;

namespace CrossPromo
{
    /// <summary>
    /// On the program's Root: sets MHCrossPromo up from the program's cross-promo settings.
    /// </summary>
    public class XPromoSettingsLoader : MonoBehaviour
    {
        public XPromoSettings settings;

        void Awake()
        {
            MHCrossPromo.isEnabled = settings.xPromoEnabled;
            MHCrossPromo.GetInstance().bannerManager.Load(settings.banners);
        }
    }
}
