/*
 * Navigation node that starts a new tournament and then attaches the DummyTournamentStart modal,
 * which finishes as soon as it is shown. The tournament manager comes from the
 * BaseTournamentManager provider event.
 */
using UnityEngine;
using Jalbelio.Navigation;
namespace Jalbelio.Navigation
{
    public class TournamentStartScreenNode : Node
    {
        AlraVex.BaseTournamentManager tm;

        public TournamentStartScreenNode()
        {
            Jalbelio.Events.EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<AlraVex.BaseTournamentManager>>(this, (ev) => tm = ev.instance);
            hasModal = true;
        }

        public override bool IsValid(object args)
        {
            // Offered only once the tournament manager is there and while no tournament is running.
            return tm != null && !tm.IsTournamentStarted();
        }

        public override void Attach(MHScreen screen, object args)
        {
            if(tm == null)
            {
                UnityEngine.Debug.LogError("TournamentMetaScreenNode does not have tournamentManager");
            }
            else
            {
                tm.StartNewTournament();
            }

            // The modal is attached even when no manager was found and no tournament started.
            AttachModalWithCallback(GetResourceSlug("DummyTournamentStart") , screen);    
        }

        public override void Deattach(MHScreen screen, object args)
        {
        }

        public override string GetFeatureSlug()
        {
            return "TreeModal";
        }
    }
}
