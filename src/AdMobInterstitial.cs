using UnityEngine;
using Jalbelio.Events;
using static Jalbelio.Events.StickyChannel;
using Jalbelio.AdMob;
using DreamTeam.Utils;

public class AdMobInterstitial : Banner
{
	public AdMobInterstitial() : base() { }

    public override bool CanShow(CrossPromo.MHBannerVersion.Orientation orientation)
    {
        // An expired slot returns false here, before its display condition is evaluated.
        if (IsExpired())
            return false;

        bool isValid = condition.IsValid();
        // The listener can only narrow isValid to false, never raise it to true, because it
        // combines the value with &&. The sticky manager answers during AddListener, so the
        // listener is removed at once rather than kept for every call.
        EventBus.Instance.AddListener<ProviderRequestAsync<AdMobManager>>(this, e => isValid = isValid && e.instance.HasInterstitial());
        EventBus.Instance.RemoveAllListeners(this);
        return isValid;
    }
}
