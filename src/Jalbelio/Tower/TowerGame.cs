/*
 * Start fetches the tower manager, deals a board from its shuffle for the current floor, attaches
 * the view and hooks board events: dealt cards start the clock and the game, and all cards home or
 * getting stuck call EndRound, which runs once and scores only wins.
 */
using AlraVex;
using DG.Tweening;
using Jalbelio.Base;
using Jalbelio.Events;
using UnityEngine;

namespace Jalbelio.Tower
{
    /// <summary>
    /// Runs one tower round: one player's Klondike board dealt by the tower, played until every card
    /// is home (won) or the player gives up (lost). The round's Game ends it with the player's
    /// result; after the curtain's end animation TowerCourtainEndGameAnimationFinished tells it.
    /// </summary>
    [RequireComponent(typeof(Game))]
    public class TowerGame : MHBehaviour
    {
        public AutoWinButton autoWinButton;
        public float endAnimationSeconds = 1f;

        protected TowerTournamentManager tournamentManager;
        protected SolitaireBoardModel board;
        protected float startTime;
        protected bool ended = false;

        void Start()
        {
            base.Start();
            // tournamentManager is used at once below, so the provider must already be published
            // for this listener to set it during the call.
            EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev => tournamentManager = ev.instance as TowerTournamentManager);

            Player player = new Player();
            player.isLocalPlayer = true;
            board = new SolitaireBoardModel((int)tournamentManager.GetShuffleModel().GetValue(), player);
            board.canDrag = true;
            board.moveWithAnimations = true;
            board.shouldHandleNewGameButton = true;
            player.gameData.board = board;

            SolitaireBoardKlondikeVM boardVM = null;
            // boardVM is used right after Publish, so the attach callback must run during the
            // Publish call.
            eventBus.Publish(new SlotChannel.AttachPrefab("PlayerBoard", "TowerBoard", "user_tower", go =>
            {
                go.name = "user";
                boardVM = go.GetComponent<SolitaireBoardKlondikeVM>();
            }));
            boardVM.AttachModel(board);

            board.myBus.AddListener<BoardChannel.BoardGeneratedCards>(this, AtBoardGeneratedCards);
            board.myBus.AddListener<BoardChannel.AfterCardsReachedDestination>(this, ev =>
            {
                if (board.AllCardsHome())
                {
                    EndRound(ResultType.Won);
                }
            });
            board.myBus.AddListener<BoardChannel.UserGotStuck>(this, ev => EndRound(ResultType.Lost));
            autoWinButton.AttachToBoard(board.myBus);
            StartCoroutine(boardVM.Init(true));
        }

        protected void AtBoardGeneratedCards(BoardChannel.BoardGeneratedCards ev)
        {
            // Timing starts at the deal, so setup time stays out of the result's seconds.
            startTime = Time.time;
            eventBus.Publish(new GameChannel.StartGame(board.myBus, null));
        }

        protected void EndRound(ResultType type)
        {
            // Both ending events, or one of them repeated, may reach here; the flag keeps scoring,
            // EndGame and the curtain to one run.
            if (ended)
            {
                return;
            }
            ended = true;

            int score = 0;
            // A win scores the foundation cards at the current floor: with the module's defaults
            // of 10 points and multiplier 2, 52 cards on floor 3 give 52 × 10 × 2 × 2 = 2080.
            if (type == ResultType.Won)
            {
                int cards = 0;
                foreach (SolitaireBoardModel.Pile pile in board.foundations)
                {
                    cards += pile.cards.Count;
                }
                score = tournamentManager.playerScore.AddRound(cards, tournamentManager.modelAsTower.GetRoundNumber());
            }
            EndGameResultSinglePlayer result = new EndGameResultSinglePlayer(type, score, Mathf.RoundToInt(Time.time - startTime));
            GetComponent<Game>().EndGame(result);

            // The delay leaves time for the end animation before the finished event carries the
            // same result out on the global bus.
            Sequence curtain = DOTween.Sequence();
            curtain.AppendInterval(endAnimationSeconds);
            curtain.AppendCallback(() => EventBus.Instance.Publish(new TowerChannel.TowerCourtainEndGameAnimationFinished(result)));
            curtain.Play();
        }

        void OnDestroy()
        {
            EventBus.Instance.RemoveAllListeners(this);
        }
    }
}
