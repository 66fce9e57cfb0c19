/*
 * Event types for tournament navigation and tracking. Each one is nested inside
 * NavigationChannelTournament and derives from it, so all of them share its channelName. The round
 * start and end events also carry a functionName string. TournamentManager publishes
 * TournamentRoundEnd after each tournament or practice game, with the result, the round just
 * played, and the tournament or practice model.
 */
using AlraVex;
using Jalbelio.Events;


public class NavigationChannelTournament : GameEvent
{
    public string channelName = "NavigationChannel";

    public class TournamentRoundStart : NavigationChannelTournament
    {
        public string functionName = "TournamentRoundStart";
    }

    public class TournamentRoundEnd : NavigationChannelTournament
    {
        public IEndGameResult gameResult;
        public AlraVex.ITournament tournament;
        public string functionName = "TournamentRoundEnd";
        public int lastPlayedRoundNumber;

        public TournamentRoundEnd(IEndGameResult result, int lastPlayedRoundNumber, AlraVex.ITournament tournament)
        {
            this.gameResult = result;
            this.lastPlayedRoundNumber = lastPlayedRoundNumber;
            this.tournament = tournament;
        }

        /// <summary>
        /// False when no tournament is attached. Otherwise it is true only when the model reports
        /// the Practice type, which TournamentModel never does.
        /// </summary>
        public bool WasPractice()
        {
            return tournament != null && tournament.GetTournamentType() == TournamentType.Practice;
        }
    }

    public class RateUsTracking : NavigationChannelTournament
    {
        public RateHelper.RateModalType modalType;
        public bool pressedYes;

        public RateUsTracking(RateHelper.RateModalType rateModal, bool yes)
        {
            modalType = rateModal;
            pressedYes = yes;
        }
    }

    public class FTUETracking : NavigationChannelTournament
    {
        public int screenShown;
        public bool fromGame;

        /// <summary>
        /// This overload leaves fromGame false.
        /// </summary>
        public FTUETracking(int screenShown)
        {
            this.screenShown = screenShown;
        }

        public FTUETracking(int screenShown, bool openedFromGame)
        {
            this.screenShown = screenShown;
            this.fromGame = openedFromGame;
        }
    }

    public class FirstAppOpenTracking : NavigationChannelTournament
    {
        /// <summary>
        /// There is no constructor; publishers set screenShown directly.
        /// </summary>
        public int screenShown;
    }
    
    public class PracticeRoundStart : NavigationChannelTournament
    {
        public string functionName = "PracticeRoundStart";
    }

    public class PracticeRoundEnd : NavigationChannelTournament
    {
        public EndGameResult gameResult;
        public string functionName = "PracticeRoundEnd";

        public PracticeRoundEnd(EndGameResult result)
        {
            this.gameResult = result;
        }
    }
}
