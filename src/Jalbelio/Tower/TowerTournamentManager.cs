using AlraVex;
using Jalbelio.Events;

namespace Jalbelio.Tower
{
    /// <summary>
    /// The tower's rounds: one player climbs a floor for each won round, on a new deal each round,
    /// and a lost round sends the user back to the ground. The score stays until the leaderboard
    /// resets it. It provides itself as the BaseTournamentManager.
    /// </summary>
    public class TowerTournamentManager : BaseTournamentManager
    {
        public TowerModel modelAsTower;
        public TowerScore playerScore;

        protected ShuffleManager shuffleManager = new ShuffleManager();
        protected IEndGameResult gameResult;

        public TowerTournamentManager(PlayerStorageTowerBase storage)
        {
            modelAsTower = new TowerModel(storage);
            tournamentModel = modelAsTower;
            playerScore = new TowerScore(storage);

            EventBus.Instance.AddListener<GameChannel.TheGameHasFinished>(this, AtGameFinished);
            EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<BaseTournamentManager>(this));
        }

        /// <summary>
        /// A new climb from the ground, with no score.
        /// </summary>
        public override void StartNewTournament()
        {
            tournamentStarted = true;
            gameResult = null;
            modelAsTower.Restart();
            playerScore.Reset();
            EventBus.Instance.Publish(new TournamentChannel.TournamentStarted(TournamentType.Normal));
        }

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
        /// A new deal for the floor being played.
        /// </summary>
        public ShuffleModel GetShuffleModel()
        {
            return shuffleManager.GetRandomShuffleModelForGame(modelAsTower.GetRoundNumber(), TournamentType.Normal, 0);
        }

        protected void AtGameFinished(GameChannel.TheGameHasFinished e)
        {
            gameResult = e.gameResult;
            EventBus.Instance.Publish(new NavigationChannelTournament.TournamentRoundEnd(gameResult, modelAsTower.GetRoundNumber(), modelAsTower));
            if (gameResult.IsAnyWin())
            {
                modelAsTower.ClimbFloor();
            }
            else if (gameResult.IsAnyLose())
            {
                modelAsTower.Restart();
                EndTournament(false);
            }
        }
    }
}
