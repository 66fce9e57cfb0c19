/*
 * Runs one versus solitaire match between two players on one screen. Start subscribes to game and
 * application events, publishes itself as a provider and captures the tournament manager and its
 * shuffle model. StartInit then builds a board for each tournament player, initialises the bottom
 * and top board view models and attaches a shared bonus manager to the scores. The match starts
 * only when three separate signals meet in CheckIfCanStart: initialisation is done, the modal
 * reports players ready through PlayersAreReady, and both boards report generated cards. After
 * that the class tracks whether the game is running through pause, resume, stop and background
 * events, and sends each score change to every board as a relative score.
 */
using DG.Tweening;
using Jalbelio.Base;
using Jalbelio.Currencies;
using static Jalbelio.Currencies.CurrenciesChannel;
using Jalbelio.Events;
using Jalbelio.Navigation;
using AlraVex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.VersusSolitaire
{
    public class GameVersus : MHBehaviour
    {
        private VersusEndGameManager endManager;
        private ShuffleModel shuffleModel;
        /// <summary>
        /// Filled by InitPlayer in tournament order, then handed to the end manager, the bonus
        /// manager and every RelativeScore.
        /// </summary>
        private List<Player> players = new List<Player>();
        private bool playersInitialized = false;
        private bool modalIsReady = false;

        /// <summary>
        /// False until CheckIfCanStart succeeds. Pause, stop and backgrounding clear it and resume
        /// sets it again. The modal and the pause button read it to decide whether pausing is
        /// allowed.
        /// </summary>
        public bool gameIsRunning { get; private set; }
        protected bool applicationIsActive = true;
        /// <summary>
        /// Records that the pause came from the app going to the background, so only that pause is
        /// undone automatically on return.
        /// </summary>
        protected bool gameIsPausedBecauseBackground = false;
        VersusTournamentManager tournamentManager;

        public SolitaireBoardVersusVM userBottomBoardVM;
        public SolitaireBoardVersusVM userTopBoardVM;

        /// <summary>
        /// Counts BoardGeneratedCards events from both boards. The start check needs at least 2.
        /// </summary>
        protected int userCardsReady = 0;

        void Start()
        {
            base.Start();

            // Every Magic availability check is answered true here, so versus play never reports a
            // lack of Magic.
            Jalbelio.Events.EventBus.Instance.AddListener<CurrenciesChannel.CheckAvailableCurrency<Currency.Magic>>(this, e =>
            {
                if (e.callback != null)
                {
                    e.callback(true);
                }
            });

            Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.PauseGame>(this, AtPauseGame);
            Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.ResumeGame>(this, AtResumeGame);

            Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.BeforeStopGame>(this, AtBeforeStopGame);

            Jalbelio.Events.EventBus.Instance.AddListener<ApplicationChannel.ApplicationPaused>(this, AtApplicationPaused);
            Jalbelio.Events.EventBus.Instance.AddListener<ApplicationChannel.ApplicationResumed>(this, AtApplicationResumed);

            // Publishes this instance so that listeners such as the pause button can obtain it.
            Jalbelio.Events.EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<GameVersus>(this));
            Jalbelio.Events.EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this,
                ev =>
                {
                    // The shuffle model captured here is used by InitPlayer, so this event must
                    // arrive before StartInit reaches its player loop.
                    tournamentManager = ev.instance as VersusTournamentManager;
                    shuffleModel = tournamentManager.GetShuffleModel();
                });

            StartCoroutine(StartInit());
        }

        IEnumerator StartInit()
        {
            gameIsRunning = false;
            // Waits one frame before reading tournamentManager, which the provider listener in
            // Start sets.
            yield return null;

            // Players are initialised one after another, with an extra frame between them.
            // InitPlayer also assigns the bottom and top board view models used below.
            foreach (Player player in tournamentManager.versusTournament.players) {
                yield return StartCoroutine(InitPlayer(player));
                yield return null;
            }

            endManager = new VersusEndGameManager (players);
            endManager.ToString ();
            // The listener is added before Init so that cards generated during Init are counted.
            // The bottom board is initialised with true and the top board with false.
            userBottomBoardVM.getModel().myBus.AddListener<BoardChannel.BoardGeneratedCards>(this,AtBoardGeneratedCards);
            userBottomBoardVM.tournamentModel = tournamentManager.versusTournament;
            yield return StartCoroutine(userBottomBoardVM.Init(true));

            userTopBoardVM.getModel().myBus.AddListener<BoardChannel.BoardGeneratedCards>(this,AtBoardGeneratedCards);
            userTopBoardVM.tournamentModel = tournamentManager.versusTournament;
            yield return StartCoroutine(userTopBoardVM.Init(false));

            AttachScoreManagerToPlayers ();

            // Set only after the score managers exist, so the start check cannot pass before them.
            playersInitialized = true;
            CheckIfCanStart ();
        }

        protected void AtBoardGeneratedCards(BoardChannel.BoardGeneratedCards ev)
        {
            userCardsReady ++;
            CheckIfCanStart ();
        }

        public void PlayersAreReady(){
            modalIsReady = true;
            CheckIfCanStart ();
        }

        protected void CheckIfCanStart(){
            // This is called from StartInit, from each board event and from PlayersAreReady, so
            // whichever of the three signals arrives last starts the game. With only one board
            // reported (userCardsReady 1), nothing happens yet.
            if (playersInitialized && modalIsReady && userCardsReady >= 2) {
                Jalbelio.Events.EventBus.Instance.Publish(new GameVersusChannel.StartGame(tournamentManager.GetTournamentModel().players[0],tournamentManager.GetTournamentModel().players[1]));
                gameIsRunning = true;
                // The coin entry cost is charged only in round 1, as a negative update equal to
                // the coins module's play_quantity. The callback only logs.
                if (tournamentManager.GetTournamentModel().GetRoundNumber() == 1) {
                    Jalbelio.Events.EventBus.Instance.Publish (new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Coins> (-MHBehaviour.GetMHModule<CoinsMHModule> ().play_quantity.AsInt, CurrencyUpdateSource.Purchase, 
                        (int newQuantity) => {
                            this.Log("GameVersus","Actually removed play cost!");
                        }));
                }
            }
        }

        protected IEnumerator InitPlayer(Player player)
        {
            yield return null;

            string name = "user_bottom";
            SolitaireBoardKlondikeVM viewModel = null;
            // The callback fills viewModel, and the lines after Publish read it. The slot must
            // therefore run the callback during Publish, or AttachModel below fails on null.
            SlotChannel.CustomModalSetup call_me_after_you_finish = delegate(GameObject go) {
                go.name = name;
                viewModel = go.GetComponent<SolitaireBoardKlondikeVM>();
            };

            // The tournament's first player gets the bottom board named user_bottom; any other
            // player gets the top board named user_top.
            if (player == tournamentManager.GetTournamentModel().players[0]) {
                eventBus.Publish(new SlotChannel.AttachPrefab("PlayerBoard", "SolitaireBoard", 
                    "user_versus_bottom",
                    call_me_after_you_finish));

                userBottomBoardVM = viewModel as SolitaireBoardVersusVM;

            } else {
                name = "user_top";
                eventBus.Publish(new SlotChannel.AttachPrefab("PlayerBoard", "SolitaireBoard", 
                    "user_versus_top",
                    call_me_after_you_finish));
                userTopBoardVM = viewModel as SolitaireBoardVersusVM;
            }
            // Each player's board model is built from the same shuffle model. It is set to allow
            // dragging, animated moves and the new game button before it is bound to the view
            // model.
            player.gameData.board = new SolitaireBoardModel((int)shuffleModel.GetValue(), player);
            Logger.Info("InitPlayer with shuffleID " + shuffleModel.GetValue() + " , type = " + shuffleModel.GetShuffleType());
			player.gameData.board.canDrag = true;
            player.gameData.board.moveWithAnimations = true;
			player.gameData.board.shouldHandleNewGameButton = true;
            viewModel.AttachModel(player.gameData.board);
            players.Add(player);
        }


        protected void AttachScoreManagerToPlayers()
        {
            // One BonusManager is shared by every player's score, and each board's score updates
            // are routed to AtScoreUpdateEvent.
            BonusManager sharedBonusManager = new BonusManager();
            sharedBonusManager.Init(players);
            foreach (Player player in players)
            {
                player.managers.scoreManager = new PlayerScore(player , sharedBonusManager);
                player.gameData.board.myBus.AddListener<BoardChannel.ScoreUpdateEvent>(this, AtScoreUpdateEvent);
            }
        }

        void OnDestroy()
        {
            eventBus.RemoveAllListeners(this);
        }

        public void AtPauseGame(GameChannel.PauseGame e)
        {
            Logger.Info("AtPauseGame");
            gameIsRunning = false;
        }

        public void AtResumeGame(GameChannel.ResumeGame e)
        {
            Logger.Info("AtResumeGame");
            gameIsRunning = true;
        }

        public void AtBeforeStopGame(GameChannel.BeforeStopGame e)
        {
            gameIsRunning = false;
            Logger.Info("AtStopGame -------- ");
            AnimationHelper.StartAllAnimationsInChildren(gameObject, "STOPGAME");
        }

        /// <summary>
        /// Worked case: going to the background mid-game sets the flag and publishes PauseGame,
        /// which clears gameIsRunning; on return the flag is cleared and ResumeGame is published.
        /// If the player had already paused, gameIsRunning was false, the flag stays unset and the
        /// game stays paused on return.
        /// </summary>
        protected void AtApplicationPaused(ApplicationChannel.ApplicationPaused ev)
        {
            applicationIsActive = false;

            if (gameIsRunning)
            {
                gameIsPausedBecauseBackground = true;

                Jalbelio.Events.EventBus.Instance.Publish(new GameChannel.PauseGame());

            }
        }

        protected void AtApplicationResumed(ApplicationChannel.ApplicationResumed ev)
        {
            applicationIsActive = true;

            if (gameIsPausedBecauseBackground)
            {
                gameIsPausedBecauseBackground = false;
                if (!gameIsRunning)
                {
                    Jalbelio.Events.EventBus.Instance.Publish(new GameChannel.ResumeGame());
                }
            }
        }
        public void AtScoreUpdateEvent(BoardChannel.ScoreUpdateEvent ev)
        {
            // One RelativeScore built from all players is published on each board's own bus, so
            // both boards see a change made on either side.
            GameVersusChannel.RelativeScore score = new GameVersusChannel.RelativeScore(players);
            foreach (Player p in players) 
            {
                p.gameData.board.myBus.Publish(score);
            }
        }
    }
}
