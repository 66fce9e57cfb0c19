using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Navigation;
using UnityEngine;
using UnityEngine.UI;

namespace AlraVex
{
    /// <summary>
    /// Runs one tournament (or practice) round: the user's Klondike board against the round's
    /// opponent, whose score moves at the pace PlayerAILevelHelper gives the user's level. Play starts
    /// once the board is dealt and the game start modal has closed. The user's board with every card
    /// home wins the round (Won4K), the opponent's done first loses it (Lost4K), and New game ends it
    /// on the scores; the round's Game ends it.
    /// </summary>
    public class GameTournament : MHBehaviour
    {
        /// <summary>
        /// Cards an opponent sends to the foundations to finish its board.
        /// </summary>
        public const int deckSize = 52;

        public Text opponentNameText;
        public Text opponentScoreText;

        public bool gameIsRunning { get; private set; }
        public int opponentScore { get; private set; }

        protected TournamentManager tm;
        protected Player user;
        protected Player opponent;
        protected SolitaireBoardModel board;
        protected bool cardsReady;
        protected bool startModalClosed;
        protected bool started;
        protected bool roundEnded;

        /// <summary>
        /// The round being played: the running tournament's, else the practice match's.
        /// </summary>
        public static ITournament GetRound(TournamentManager tm)
        {
            return tm.IsTournamentStarted() ? tm.GetCurrentTournamentModel() : tm.GetPracticeGameModel();
        }

        public static PlayerMatch GetUserMatch(TournamentManager tm)
        {
            TournamentModel tournament = GetRound(tm) as TournamentModel;
            return tournament != null ? tournament.GetCurrentUserMatch() : tm.GetPracticeGameModel().GetPracticeMatch();
        }

        void Start()
        {
            base.Start();
            eventBus.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev => tm = ev.instance as TournamentManager);
            eventBus.AddListener<GameChannel.PauseGame>(this, e => SetRunning(false));
            eventBus.AddListener<GameChannel.ResumeGame>(this, e => SetRunning(started));
            eventBus.AddListener<GameChannel.StopGame>(this, e => { roundEnded = true; SetRunning(false); });
            // The quit confirmation holds the round while it is open.
            eventBus.AddListener<QuitScreenChannel.QuitScreenOpened>(this, e => eventBus.Publish(new GameChannel.PauseGame()));
            eventBus.AddListener<QuitScreenChannel.QuitScreenClosed>(this, e => eventBus.Publish(new GameChannel.ResumeGame()));
            eventBus.AddListener<NavigationChannel.AutoClose>(this, AtScreenClosed);

            PlayerMatch match = GetUserMatch(tm);
            user = match.player1.isLocalPlayer ? match.player1 : match.player2;
            opponent = user == match.player1 ? match.player2 : match.player1;
            // A level of 0 has never been set.
            if (user.GetLevel() == 0)
                user.SetLevel(new PlayerAILevelHelper().GetDefaultLevel());
            opponentNameText.text = opponent.GetFirstName();
            ShowOpponentScore();

            ITournament round = GetRound(tm);
            ShuffleModel shuffle = round is TournamentModel ? ((TournamentModel)round).GetCurrentShuffle() : ((PracticeGameModel)round).GetShuffleModel();
            board = new SolitaireBoardModel((int)shuffle.GetValue(), user);
            board.shouldHandleNewGameButton = true;
            user.gameData.board = board;
            board.myBus.AddListener<BoardChannel.BoardGeneratedCards>(this, e => { cardsReady = true; TryStart(); });
            board.myBus.AddListener<BoardChannel.AfterCardsReachedDestination>(this, e =>
            {
                if (board.AllCardsHome())
                    EndRound(ResultType.Won4K);
            });
            board.myBus.AddListener<BoardChannel.UserGotStuck>(this, e => EndRound(GetResultOnScores()));

            SolitaireBoardKlondikeVM boardVM = null;
            eventBus.Publish(new SlotChannel.AttachPrefab("PlayerBoard", "SolitaireBoardKlondike", "user_board", go =>
            {
                go.name = "user_board";
                boardVM = go.GetComponent<SolitaireBoardKlondikeVM>();
            }, gameObject));
            boardVM.AttachModel(board);
            StartCoroutine(boardVM.Init(true));
        }

        void OnDestroy()
        {
            eventBus.RemoveAllListeners(this);
            if (board != null)
                board.myBus.RemoveAllListeners(this);
        }

        protected void AtScreenClosed(NavigationChannel.AutoClose e)
        {
            if (e.sender is MHNavigationChannel.GameStartScreen)
            {
                startModalClosed = true;
                TryStart();
            }
        }

        protected void TryStart()
        {
            if (started || !cardsReady || !startModalClosed)
                return;
            started = true;
            eventBus.Publish(new GameChannel.StartGame(board.myBus, null));
            SetRunning(true);
            StartCoroutine(PlayOpponent());
        }

        protected void SetRunning(bool running)
        {
            gameIsRunning = running && !roundEnded;
            if (board != null)
                board.canDrag = gameIsRunning;
        }

        /// <summary>
        /// The opponent waits its start delay, then makes one move each move delay: deckSize of them
        /// send a card home (10 points), the extra ones don't, in random order. Its last move
        /// finishes its board.
        /// </summary>
        protected IEnumerator PlayOpponent()
        {
            Dictionary<string, float> timings = new PlayerAILevelHelper().GetMinMaxTimingsHintStrategy(user.GetLevel());
            int cardsLeft = deckSize;
            int movesLeft = deckSize + (int)timings["extra_fake_operations"];
            yield return new WaitForSeconds(Random.Range(timings["min_start"], timings["max_start"]));
            while (movesLeft > 0)
            {
                yield return new WaitForSeconds(Random.Range(timings["min_move"], timings["max_move"]));
                while (!gameIsRunning && !roundEnded)
                    yield return null;
                if (roundEnded)
                    yield break;
                if (Random.Range(0, movesLeft) < cardsLeft)
                {
                    cardsLeft--;
                    opponentScore += SolitaireBoardModel.pointsPerFoundationCard;
                    ShowOpponentScore();
                }
                movesLeft--;
            }
            EndRound(ResultType.Lost4K);
        }

        protected ResultType GetResultOnScores()
        {
            if (board.score == opponentScore)
                return ResultType.Draw;
            return board.score > opponentScore ? ResultType.Won : ResultType.Lost;
        }

        protected void ShowOpponentScore()
        {
            opponentScoreText.text = opponentScore.ToString();
        }

        /// <summary>
        /// A won round raises the user's level and a lost one lowers it, before the Game ends it.
        /// </summary>
        protected void EndRound(ResultType result)
        {
            if (roundEnded)
                return;
            SetRunning(false);
            roundEnded = true;
            if (result == ResultType.Won || result == ResultType.Won4K)
                PlayerAILevelHelper.UpdatePlayerRealLevelAtWon(user);
            else if (result == ResultType.Lost || result == ResultType.Lost4K)
                PlayerAILevelHelper.UpdatePlayerRealLevelAtLose(user);
            GetComponent<Game>().EndGame(new EndGameResult(result, board.score, opponentScore) { localUserCardsSent = board.foundations.Sum(f => f.cards.Count) });
        }
    }
}
