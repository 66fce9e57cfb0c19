using Jalbelio.Events;
using AlraVex;

namespace Jalbelio.SinglePlayer
{
    /// <summary>
    /// Manage the statistics in the single player mode.
    /// </summary>
    public class SinglePlayerStatsManager : StatsManager
    {
        // Keys to save the data
        protected const string bestScoreKeySuffix = "_ppKeyBestScore";
        /// <summary>
        /// Both suffixes are appended to MHSessionID, so each session keeps its own best score and
        /// best time.
        /// </summary>
        protected const string bestTimeKeySuffix = "_ppKeyBestTime";

        // Listener for the round in progress
        protected IEventBus boardBus;

        /// <summary>
        /// int.MaxValue in _bestTime means no winning time yet, so any first win time is smaller.
        /// </summary>
        private int _bestScore;
        private int _bestTime;

        #region Statistics

        /// <summary>
        /// The best score currently, can write.
        /// Save the value at the same time.
        /// </summary>
        public int bestScore
        {
            get
            {
                return _bestScore;
            }
            protected set
            {
                // Every assignment is written straight to prefs, including the reset in ResetData.
                _bestScore = value;
                SaveValue(_bestScore, bestScoreKeySuffix);
            }
        }

        /// <summary>
        /// The best time to win the game (in seconds), can write.
        /// Save the value at the same time.
        /// </summary>
        public int bestTime
        {
            get
            {
                // Hides the no-time sentinel: readers get 0 until a timed win is stored.
                if (_bestTime == int.MaxValue)
                    return 0;

                return _bestTime;
            }
            protected set
            {
                _bestTime = value;
                SaveValue(_bestTime, bestTimeKeySuffix);
            }
        }

        /// <summary>
        /// The best score without counting the score of the last game, can read.
        /// </summary>
        public int bestScoreBeforeLastGame
        {
            get;
            private set;
        }

        /// <summary>
        /// The best time to win without counting the last game, can read.
        /// </summary>
        public int bestTimeBeforeLastGame
        {
            get;
            private set;
        }

        #endregion // class properties

        #region Main cycle
        void Start()
        {
            base.Start();

            // Registers this instance as the StatsManager provider before the saved values are
            // loaded.
            EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<StatsManager>(this));

            LoadData();
            AddListeners();
        }
        #endregion // main cycle

        #region Load

        protected override void LoadData()
        {
            base.LoadData();

            string sessId = MHSessionID.Get();

            try
            {
                // Defaults are 0 and int.MaxValue when nothing is saved. If reading throws, the
                // exception is logged and the fields keep their previous values.
                this._bestScore = (int)MHPlayerPrefs.GetPref(PrefType.INT, sessId + bestScoreKeySuffix, 0);
                this._bestTime = (int)MHPlayerPrefs.GetPref(PrefType.INT, sessId + bestTimeKeySuffix, int.MaxValue);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        protected override void ResetData()
        {
            bestScore = 0;
            // Goes through the setters so the reset values persist. int.MaxValue restores the
            // no-best-time sentinel.
            bestTime = int.MaxValue;
            tournamentWins = 0;
            numPlayedTournaments = 0;
        }

        #endregion // load and reset

        #region Add listeners

        protected override void AddListeners()
        {
            // Opening the game
            EventBus.Instance.AddListener<GameChannel.StartGame>(this, (ev) =>
            {
                // Counted at game start, so games left unfinished still count as played.
                numPlayedTournaments++;
                SaveTournamentsPlayed();

                // The board bus is replaced for each game; its listeners are removed when the game
                // finishes.
                boardBus = ev.boardBus;
                AddGameListeners();

                // Snapshot taken before the game so results can compare against it. An unset best
                // time is captured as 0 through the getter.
                bestScoreBeforeLastGame = bestScore;
                bestTimeBeforeLastGame = bestTime;
            });

            // Game finished
            EventBus.Instance.AddListener<GameChannel.TheGameHasFinished>(this, AtTheGameHasFinished);
        }

        protected void AtTheGameHasFinished(GameChannel.TheGameHasFinished ev)
        {
            int score = ev.gameResult.GetLocalUserScore();
            // The cast throws InvalidCastException for any result that is not
            // EndGameResultSinglePlayer.
            EndGameResultSinglePlayer result = (EndGameResultSinglePlayer)ev.gameResult;
            int timeSeconds = result.GetSecondsPlayed();

            // Win?
            if (ev.gameResult.IsAnyWin())
            {
                tournamentWins++;
                SaveTournamentWins();
                
                // Improving statistics?
                if (timeSeconds != 0 && timeSeconds < _bestTime)
                {
                    bestTime = timeSeconds;
                    EventBus.Instance.Publish(new GameChannel.NewHighscoreTime());
                }
                // Strictly greater, so ties publish nothing, and a first win scoring 0 does not
                // beat the initial 0.
                if (score > bestScore)
                {
                    bestScore = score;
                    EventBus.Instance.Publish(new GameChannel.NewHighscoreScore());
                }
            }

            // Remove listeners at the very end of the game
            RemoveGameListeners();
        }
        #endregion // add listeners

        #region Game events

        private void AddGameListeners()
        {
            boardBus.AddListener<BoardChannel.UndoActionEvent>(this, AtUndo);
        }

        private void RemoveGameListeners()
        {
            boardBus.RemoveAllListeners(this);
        }

        private void AtUndo(BoardChannel.UndoActionEvent e)
        {

        }
        #endregion //game events

        #region Value manipulation

        /// <summary>
        /// Save a noval value, the best time to win or the best score, according to the suffix.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="keySuffix"></param>
        private void SaveValue(int value, string keySuffix)
        {
            // The key is the session id plus the suffix, for example the session id followed by
            // "_ppKeyBestScore".
            string sessId = MHSessionID.Get();
            MHPlayerPrefs.SetPref(PrefType.INT, sessId + keySuffix, value);
        }
        #endregion // value manipulation

        /// <summary>
        /// Return a dictionary with the info to show in the modal.
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.List<StatValueWithLabel> GetDataDictionary()
        {
            // These labels must match child object names in the statistics modal.
            return new System.Collections.Generic.List<StatValueWithLabel>()
            {
                new StatValueWithLabel("GamesWon", this.tournamentWins, false)
                , new StatValueWithLabel("GamesPlayed", this.numPlayedTournaments, false)
                , new StatValueWithLabel("BestTime", this.bestTime, true, true)
                , new StatValueWithLabel("BestScore", this.bestScore, false, true)
            };
        }

        /// <summary>
        /// Return the best time in clock format HH:MM:SS as a string
        /// </summary>
        /// <returns></returns>
        public string GetBestTimeAsClockFormat()
        {
            return SecondsToNiceTime(this.bestTime);
        }

        /// <summary>
        /// Convert seconds to "HH:MM:SS" or "MM:SS".
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public static string SecondsToNiceTime(int seconds)
        {
            // Examples: 0 gives "00:00", 125 gives "02:05", and 3725 gives "01:02:05". Hours
            // appear only when non-zero.
            if (seconds == 0)
                return "00:00";

            string formatted = string.Empty;
            // TimeSpan.Hours wraps at 24 and days are not shown, so 90000 seconds gives
            // "01:00:00".
            System.TimeSpan t = new System.TimeSpan(0, 0, seconds);
            if (t.Hours != 0)
                formatted = formatted + t.Hours.ToString("D2") + ":";
            formatted = formatted + t.Minutes.ToString("D2") + ":";
            formatted = formatted + t.Seconds.ToString("D2");
            return formatted;
        }
    }
}
