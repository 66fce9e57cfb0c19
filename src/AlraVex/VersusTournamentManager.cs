using System.Collections.Generic;
using Jalbelio.Events;

namespace AlraVex
{
    /// <summary>
    /// A versus tournament of the two local players: a one-round bracket whose only match is the
    /// final, dealt one random shuffle. The first player plays the bottom board, and a game's result
    /// is told from that player's side: a win gives the match to the first player, a loss to the
    /// second, and the tournament ends. A draw (or any other result) leaves the match without a
    /// winner, and the next StartNewTournament starts over on a new deal.
    /// </summary>
    public class VersusTournamentManager : BaseTournamentManager
    {
        public VersusTournamentModel versusTournament;

        protected ShuffleManager shuffleManager = new ShuffleManager();

        protected IEndGameResult gameResult;

        public VersusTournamentManager()
        {
            // Added at app start, so the winner is recorded before the game screen's own
            // TheGameHasFinished listener asks whether the final was played.
            EventBus.Instance.AddListener<GameChannel.TheGameHasFinished>(this, AtGameFinished);

            EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<BaseTournamentManager>(this));
        }

        public override void StartNewTournament()
        {
            tournamentStarted = true;
            gameResult = null;

            var players = new List<Player>() { NewLocalPlayer("Player 1"), NewLocalPlayer("Player 2") };

            TreeProgression progression = new TreeProgression(players);
            int maxNumberOfRounds = progression.GetMaxNumberOfRounds();

            var roundShuffles = new List<ShuffleModel>();
            for (var round = 1; round <= maxNumberOfRounds; round++)
                roundShuffles.Add(shuffleManager.GetRandomShuffleModelForGame(round, TournamentType.Normal, 0));

            versusTournament = new VersusTournamentModel(players, roundShuffles, maxNumberOfRounds);
            versusTournament.SetTournamentPlayerMatches(progression.GetGeneratedPlayerMatches());
            tournamentModel = versusTournament;

            EventBus.Instance.Publish(new TournamentChannel.TournamentStarted(TournamentType.Normal));
        }

        /// <summary>
        /// userWon: a local player won the tournament.
        /// </summary>
        public override void EndTournament(bool userWon)
        {
            tournamentStarted = false;

            EventBus.Instance.Publish(new TournamentChannel.TournamentEnded(userWon));
        }

        public override IEndGameResult GetGameResult()
        {
            return gameResult;
        }

        /// <summary>
        /// The deal of the current round.
        /// </summary>
        public ShuffleModel GetShuffleModel()
        {
            return versusTournament.GetCurrentShuffle();
        }

        public VersusTournamentModel GetTournamentModel()
        {
            return versusTournament;
        }

        protected void AtGameFinished(GameChannel.TheGameHasFinished e)
        {
            gameResult = e.gameResult;
            if (versusTournament == null || gameResult == null)
                return;

            PlayerMatch match = versusTournament.GetCurrentUserMatch();
            switch (gameResult.GetResult())
            {
                case ResultType.Won:
                case ResultType.Won4K:
                    match.SetWinner(match.player1);
                    break;
                case ResultType.Lost:
                case ResultType.Lost4K:
                    match.SetWinner(match.player2);
                    break;
            }

            if (match.HasWinner())
                EndTournament(true);
        }

        protected Player NewLocalPlayer(string name)
        {
            var player = new Player();
            player.isLocalPlayer = true;
            player.SetFirstName(name);
            return player;
        }
    }
}
