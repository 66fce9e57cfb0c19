/*
 * Decides whether the rate-us modal may open and, when it does, attaches the RateUs resource to
 * the screen. IsValid takes a bool argument as the answer outright. Otherwise it requires the
 * RateUs module to exist and be enabled, a win in the current game result when one exists, a round
 * past the configured threshold, and no earlier rate modal.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Navigation;
using Jalbelio.MHResources;
using Jalbelio.Tower;
using AlraVex;

namespace Jalbelio.Navigation
{
    public class RateUsAfterWinNode : Node
    {
        public RateUsAfterWinNode() : base() { }

        public override bool IsValid(object args)
        {
            if (args is bool)
                return (bool)args;

            RateUsScreenMHModule config = MHModel.GetMHModule<RateUsScreenMHModule>();
            if (config == null || !config.enabled.AsBool)
                return false;

            bool result = true;

            EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, (e) =>
            {
                IEndGameResult gr = e.instance.GetGameResult();
                if (gr != null)
                    result = result && gr.IsAnyWin();
                // The round check is strict: with show_after_round 3, round 4 passes and round 3
                // fails.
                result = result && e.instance.GetCurrentTournamentModel().GetRoundNumber() > config.show_after_round.AsInt;
                // Removes every listener this node holds, so later provider publications do not
                // run the check again.
                EventBus.Instance.RemoveAllListeners(this);
            });
            // result is read right after AddListener returns, so the win and round checks count
            // only if the callback has already run by then.
            result = result && !RateHelper.WasRateModalShown();

            return result;
        }

        public override void Attach(MHScreen screen, object args)
        {
            AttachModalWithCallback(GetResourceSlug("RateUs"), screen);
        }

        public override void Deattach(MHScreen screen, object args)
        {
        }

        public override string GetFeatureSlug()
        {
            return "RateUsModal";
        }
    }
}
