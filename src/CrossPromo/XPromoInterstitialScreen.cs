/*
 * A screen that hosts cross-promo interstitials. All three constructors pass false to the base
 * screen, and the last one also stores the given args.
 */
using Jalbelio.Navigation;
using static Jalbelio.Navigation.Manager;

namespace CrossPromo
{
    public class XPromoInterstitialScreen : MHScreen
    {

        public XPromoInterstitialScreen() : base(false)
        {

        }

        public XPromoInterstitialScreen(ScreenType screenType)
            : base(false, screenType)
        {

        }

        public XPromoInterstitialScreen(ScreenType screenType, object args) : base(false, screenType)
        {
            this.args = args;
        }
    }
}
