/*
 * Shows a more-games cross-promo interstitial on a button click, but only when a valid
 * interstitial exists for that placement. Start builds the throttled callback first, then wires
 * the "Button" child's onClick to it, so a click never sees a null callback.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using CrossPromo;

namespace AlraVex
{ 
    public class MoreGamesButtonViewModel : MHBehaviour
    {
        ThrottleCallback callback;

        void Start()
        {
            callback = new ThrottleCallback(() =>
            {
                if (CrossPromo.MHCrossPromo.GetInstance().HasAnyValidInterstitials(CrossPromo.MHxPromo.PlacementZone.INTERSTITIAL_MORE_GAMES_BUTTON))
                {
                    CrossPromo.MHCrossPromo.GetInstance().ShowAnyInterstitialType(CrossPromo.MHxPromo.PlacementZone.INTERSTITIAL_MORE_GAMES_BUTTON);
                }
            }, "MoreGamesButtonOnClick");

            base.Start();

            // Needs a child named "Button" with a UI Button component.
            transform.Find("Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                callback.Trigger();
            });
        }
    }
}
