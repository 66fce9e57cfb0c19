using Jalbelio.Events;
using Jalbelio.Modals;

namespace AlraVex
{
    /// <summary>
    /// The congratulations after practice: opening it and going on to the tournament, with that
    /// origin, are told.
    /// </summary>
    public class AfterPracticeViewModel : ContinueModal
    {
        public override void AtModalAttach(ModalChannel.AtModalAttach e)
        {
            base.AtModalAttach(e);
            eventBus.Publish(new TournamentChannel.AfterPracticeOpen());
        }

        public override void Continue()
        {
            eventBus.Publish(new TournamentChannel.TournamentOriginChanged(TournamentStartOrigin.AfterPractice));
            eventBus.Publish(new TournamentChannel.AfterPracticeStartTournament());
            base.Continue();
        }
    }
}
