/*
 * Navigation node for the leaderboard reward modal: it decides whether the modal may open, based
 * on the GLOBAL_WEEKLY last-version reward, and attaches the modal prefab.
 */
using Jalbelio.Events;
using Jalbelio.Navigation;
using Jalbelio.Leaderboard;

namespace Jalbelio.Navigation
{
    public class LeaderboardRewardNode : Node
    {
        public LeaderboardRewardNode()
        {
        }

        public override bool IsValid(object args)
        {
            // A bool argument decides the result outright, so true opens the modal and false
            // blocks it without asking the leaderboard.
            if (args != null && args is bool) // force open - no IsValid check
            {
                return (bool)args;
            }

            bool res = false;
            // res becomes true only if this listener runs before AddListener returns; otherwise
            // the method returns false. The listener then removes every listener this node has
            // registered.
            EventBus.Instance.AddListener<Events.StickyChannel.ProviderRequestAsync<LeaderboardBase>>(this, (Events.StickyChannel.ProviderRequestAsync<LeaderboardBase> ev) =>
            {
                res = ev.instance.GetLastVersionRewardQuantity(LeaderboardTypes.Types.GLOBAL_WEEKLY) > 0;
                EventBus.Instance.RemoveAllListeners(this);
            });
            return res;
        }

        public override void Attach(MHScreen screen, object args)
        {
            // The prefab is looked up by resource slug and attached as a modal tied to the given
            // screen.
            AttachModalWithCallback(GetResourceSlug("LeaderboardRewardPrefab", null), screen);
        }

        public override void Deattach(MHScreen screen, object args)
        {
        }

        public override string GetFeatureSlug()
        {
            return "LeaderboardRewardModal";
        }
    }
}
