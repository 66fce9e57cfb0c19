/*
 * Navigation node for the tournament meta screen; it starts a fresh tournament each time it
 * attaches. It receives the tournament manager from the BaseTournamentManager provider event,
 * always reports itself valid, and opens no modal.
 */
using UnityEngine;
using Jalbelio.Navigation;

namespace Jalbelio.Navigation
{
    public class TournamentMetaScreenNode : Node
    {
        AlraVex.BaseTournamentManager tm;

        public TournamentMetaScreenNode()
        {
            Jalbelio.Events.EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<AlraVex.BaseTournamentManager>>(this, (ev) => tm = ev.instance);
            hasModal = false;
        }

        public override bool IsValid(object args)
        {
            return true;
        }

        public override void Attach(MHScreen screen, object args)
        {
            // If the provider event has not arrived yet, it logs an error and starts nothing.
            if(tm == null)
            {
                UnityEngine.Debug.LogError("TournamentMetaScreenNode does not have tournamentManager");
                return;
            }

            tm.StartNewTournament();
        }

        public override void Deattach(MHScreen screen, object args)
        {
        }

        public override string GetFeatureSlug()
        {
            return "tournament_meta_screen";
        }
    }
}
