/*
 * Runs single-player tournaments and practice matches. It builds a bracket of the user plus
 * opponents from the database, picks a shuffle for each round, and moves through rounds as
 * game-finished events arrive. Its collaborators come by event: the provider events fill in the
 * shuffle and user managers, and the manager publishes itself as the BaseTournamentManager
 * provider that the navigation nodes listen for. StartNewTournament or StartPracticeMatch must run
 * before a game finishes, because AtGameFinished reads the model they build. A lost tournament
 * starts a cooldown measured in Unix seconds, and a won one clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalbelio.Events;
using NotificationType = NotificationsProvider.NotificationType;
using Jalbelio.Utils;

namespace AlraVex
{
    public class TournamentManager : BaseTournamentManager
    {
        /// <summary>
        /// Config module read in the constructor, which throws when it is absent. It supplies the
        /// opponent count and the cooldown length.
        /// </summary>
        TournamentManagerMHModule module;

        /// <summary>
        /// Bracket for the current tournament or practice match. StartNewTournament and
        /// StartPracticeMatch each replace it, so GetTotalNumberOfRounds and GoToNextRound work on
        /// whichever of them ran last.
        /// </summary>
        TreeProgression progression;

        /// <summary>
        /// Result of the latest game. It is set when a game finishes or from a pause's temporary
        /// result, and cleared when a game starts.
        /// </summary>
        EndGameResult gameResult;

        PlayerMatch lastPlayedMatch;

        ShuffleManager shuffleManager;

        UserManager userManager;

        /// <summary>
        /// Stays non-null after the first practice match. Once set, AtGameFinished takes the
        /// practice branch whenever no tournament is running, and the FTUE fixed shuffle is not
        /// used again.
        /// </summary>
        PracticeGameModel practiceModel;

        DBHelper dbHelper;

        public TournamentManager()
        {
            module = Jalbelio.Base.MHModel.GetMHModule<TournamentManagerMHModule>();
            if (module == null)
                throw new UnityException("No TournamentManagerMHModule found!");

            dbHelper = MHDBManager.GetHelper();
            // Registers the opponents schema with the database helper before either start method
            // reads an OpponentsTable.
            dbHelper.Register<OpponentsTable.OpponentsSchema>(new OpponentsTable(dbHelper));

            // shuffleManager and userManager stay null until these provider events arrive. Both
            // start methods throw while either one is missing.
            EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<ShuffleManager>>(this, (e) =>
            {
                shuffleManager = e.instance;
            });
            EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<UserManager>>(this, (ev) =>
            {
                userManager = ev.instance;
            });

            AddListeners();

            // Publishes this instance as the BaseTournamentManager provider, which is the event
            // the navigation nodes listen for to get their manager.
            EventBus.Instance.Publish(new Jalbelio.Events.StickyChannel.ProviderRequestAsync<BaseTournamentManager>(this));
        }

        public void AtGameFinished(GameChannel.TheGameHasFinished e)
        {
            gameResult = (EndGameResult)e.gameResult;
            // On a missing result the method returns before any round-end event is published, and
            // gameResult stays null.
            if (gameResult == null)
            {
                Debug.LogError("Tournament manager received a bad EndGameResult, maybe is for another game?");
                return;
            }

            // An ended tournament's model stays for its screens, so a later practice match is
            // told apart by whether a tournament runs.
            if (tournamentStarted && tournamentModel is TournamentModel)
            {
                // calculate result
                lastPlayedMatch = ((TournamentModel)tournamentModel).GetCurrentUserMatch();

                // Read before the switch, so the draw's shuffle replacement and the round-end
                // event both use the round just played, even if progressing changes what
                // GetRoundNumber returns.
                var lastRoundNumber = tournamentModel.GetRoundNumber();

                switch (gameResult.GetResult())
                {
                    case ResultType.Won:
                        GoToNextRound();
                        break;
                    case ResultType.Won4K:
                        GoToNextRound();
                        break;
                    case ResultType.Lost:
                    case ResultType.Lost4K:
                        // tournament lost - go back to tournament start
                        EndTournament(false);
                        break;
                    // A draw keeps the same round and overwrites that round's shuffle with a fresh
                    // random one, so the rematch is dealt differently. For example, a draw in
                    // round 2 replaces the round-2 shuffle, and the round number does not advance.
                    case ResultType.Draw:
                        ((TournamentModel)tournamentModel).OverwriteShuffleId(lastRoundNumber, shuffleManager.GetRandomShuffleModelForGame(lastRoundNumber, tournamentModel.GetTournamentType(), 0));
                        break;
                    default:
                        EndTournament(false);
                        break;
                }

                // Published after every tournament result, including a loss, where EndTournament
                // has already published TournamentEnded.
                EventBus.Instance.Publish(new NavigationChannelTournament.TournamentRoundEnd(e.gameResult, lastRoundNumber, tournamentModel));
            }
            else if (practiceModel != null)
            {
                lastPlayedMatch = practiceModel.GetPracticeMatch();
                EventBus.Instance.Publish(new NavigationChannelTournament.TournamentRoundEnd(e.gameResult, practiceModel.GetRoundNumber(), practiceModel));
            }

            if (enabledLogging)
                Logger.Info("TournamentManager round finished with " + (gameResult == null ? "null" : gameResult.GetResult().ToString()));
        }

        void AtGamePaused(GameChannel.PauseGame e)
        {
            // Keeps the in-progress result so that GetGameResult returns it while the game is
            // paused. A null temporary result leaves the earlier value in place.
            if(e.temporaryResult != null)
                gameResult = (EndGameResult)e.temporaryResult;
        }

        void AtGameStarted(GameChannel.StartGame e)
        {
            // Cleared so that GetGameResult does not hand out the previous game's result during
            // the new one.
            gameResult = null;
            EventBus.Instance.Publish(new NavigationChannelTournament.TournamentRoundStart());
        }

        void AtSetCooldownStartTime(TournamentChannel.SetCooldownStartTime e)
        {
            SetCooldownTimeStarted(e.currentTimestamp);
        }

        public PracticeGameModel GetPracticeGameModel()
        {
            return practiceModel;
        }

        public int GetCooldownSecondsRemained()
        {
            // Example with a 600-second cooldown started at timestamp 1000: at 1250 the result is
            // 600 - 250 = 350; at 1700 it is -100, which clamps to 0.
            int currentTimestamp = DateTimeUtil.GetUnixTimestamp();
            int timeSinceCooldownStarted = currentTimestamp - GetTimeCooldownStarted();

            int cooldownSecondsRemained = GetCooldown() - timeSinceCooldownStarted;

            cooldownSecondsRemained = cooldownSecondsRemained < 0 ? 0 : cooldownSecondsRemained;

            return cooldownSecondsRemained;
        }

        public void ResetCooldown()
        {
            // Backdates the start by one full cooldown so the remaining time computes to 0. For
            // example, now 2000 with a 600 cooldown gives a start of 1400, and 600 - (2000 - 1400)
            // = 0. The scheduled cooldown-finished notification is cancelled to match.
            SetCooldownTimeStarted(DateTimeUtil.GetUnixTimestamp() - GetCooldown());
            EventBus.Instance.Publish(new NotificationsChannel.CancelNotification(NotificationType.CooldownFinished));
        }

        public bool IsInTournamentRound()
        {
            // The round number is the count of round match lists in the model, so this is true
            // once a model with at least one round exists. It stays true after a tournament ends,
            // since EndTournament keeps the model.
            return tournamentModel != null && tournamentModel.GetRoundNumber() > 0;
        }

        public override void StartNewTournament()
        {
            if(userManager == null)
                throw new UnityException("Cannot StartNewTournament userModel is null");

            if(shuffleManager == null)
                throw new UnityException("Cannot StartNewTournament shuffleManager is null");

            tournamentStarted = true;

            // The user is added first but is then shuffled together with the opponents, so the
            // user's bracket slot is random.
            var players = new List<Player>();
            Player userPlayer = userManager.userPlayer;
            players.Add(userPlayer);

            OpponentsTable opponentsTable = new OpponentsTable(dbHelper);

            players.AddRange(opponentsTable.getOpponents(module.number_of_opponents.AsInt));

            Shuffler<Player> shuffler = new Shuffler<Player>();
            // The seed is drawn from 1 to 999, because Unity's integer Random.Range excludes the
            // upper bound.
            shuffler.ShuffleList(players, Random.Range(1, 1000));

            progression = new TreeProgression(players);

            var roundShuffles = new List<ShuffleModel>();

            int maxNumberOfRounds = progression.GetMaxNumberOfRounds();
            // Rounds are numbered from 1, so list index round-1 holds that round's shuffle, which
            // matches how TournamentModel looks it up.
            for (var round = 1; round <= maxNumberOfRounds; round++)
                roundShuffles.Add(shuffleManager.GetRandomShuffleModelForGame(round, TournamentType.Normal, 0));

            tournamentModel = new TournamentModel(players, roundShuffles, maxNumberOfRounds);
            ((TournamentModel)tournamentModel).SetTournamentPlayerMatches(progression.GetGeneratedPlayerMatches());

            EventBus.Instance.Publish(new TournamentChannel.TournamentStarted(TournamentType.Normal));
        }

        public override void EndTournament(bool userWon)
        {
            // Only a loss starts the cooldown. On a win, GoToNextRound calls ResetCooldown right
            // after this method.
            if (!userWon)
            {
                StartCooldown();
            }

            tournamentStarted = false;

            EventBus.Instance.Publish(new TournamentChannel.TournamentEnded(userWon));
        }

        /// <summary>
        /// Stores now as the cooldown start and schedules the cooldown-finished notification.
        /// GetCooldownSecondsRemained then counts down from GetCooldown.
        /// </summary>
        public void StartCooldown()
        {
            SetCooldownTimeStarted(DateTimeUtil.GetUnixTimestamp());
            EventBus.Instance.Publish(new NotificationsChannel.ScheduleNotification(NotificationType.CooldownFinished));
        }

        public int GetTotalNumberOfRounds()
        {
            return progression.GetMaxNumberOfRounds();
        }

        /// <summary>
        /// The final is detected when the model's round count equals the progression's maximum, for
        /// example round 3 of 3. The winner is then selected, and the tournament ends as a win, so
        /// no cooldown starts. ResetCooldown runs after TournamentEnded is published, so listeners
        /// of that event still see any earlier cooldown start.
        /// </summary>
        public void GoToNextRound()
        {
            // check if this was final
            if (tournamentModel.GetRoundNumber() == progression.GetMaxNumberOfRounds())
            {
                // end tournament and tell the model who is the absolute winner
                progression.SelectWinnerAtEndTournament();

                // send end of tournament msg
                EndTournament(true);

                // set cooldown to 0
                ResetCooldown();

                return;
            }

            // Not the final, so the bracket advances. Draws and losses never reach this call.
            progression.DoProgress();
        }

        /// <summary>
        /// Every listener is registered with this instance as owner, so RemoveAllListeners(this) in
        /// RemoveListeners also drops the provider listeners added in the constructor.
        /// </summary>
        void AddListeners()
        {
            EventBus.Instance.AddListener<GameChannel.StartGame>(this, this.AtGameStarted);
            EventBus.Instance.AddListener<GameChannel.TheGameHasFinished>(this, this.AtGameFinished);
            EventBus.Instance.AddListener<GameChannel.PauseGame>(this, this.AtGamePaused);
            EventBus.Instance.AddListener<TournamentChannel.SetCooldownStartTime>(this, AtSetCooldownStartTime);
        }

        void RemoveListeners()
        {
            EventBus.Instance.RemoveAllListeners(this);
        }

        public override IEndGameResult GetGameResult()
        {
            return gameResult;
        }

        public PlayerMatch GetLastPlayedMatch()
        {
            return lastPlayedMatch;
        }

        public Player GetLocalPlayer()
        {
            // Throws a NullReferenceException until the UserManager provider event has arrived.
            return userManager.userPlayer;
        }

        /// <summary>
        /// Builds a one-on-one practice match: the user and one database opponent go through the
        /// same shuffle and TreeProgression as a tournament. tournamentStarted is left unchanged,
        /// so AtGameFinished reaches the practice branch only when no tournament is running.
        /// </summary>
        public void StartPracticeMatch()
        {
            if (userManager == null)
                throw new UnityException("Cannot StartNewTournament userModel is null");

            if (shuffleManager == null)
                throw new UnityException("Cannot StartNewTournament shuffleManager is null");

            var players = new List<Player>();
            Player userPlayer = userManager.userPlayer;
            players.Add(userPlayer);

            OpponentsTable opponentsTable = new OpponentsTable(dbHelper);

            // One opponent, for a head-to-head match.
            int playersRequired = 1;
            players.AddRange(opponentsTable.getOpponents(playersRequired));

            Shuffler<Player> shuffler = new Shuffler<Player>();
            shuffler.ShuffleList(players, Random.Range(1, 1000));

            progression = new TreeProgression(players);

            var ftueModule = Jalbelio.Base.MHModel.GetMHModule<Jalbelio.Framework.FTUE.FtueMHModule>();
            // When FTUE v2 is on, the first game (no practice model yet) uses the configured fixed
            // shuffle instead of a random one.
            if (ftueModule != null && ftueModule.ftue_v2_enabled.AsBool && practiceModel == null)
            {
                var shuffleModel = new ShuffleModel(ftueModule.first_game_fixed_shuffle_id.AsInt, true);
                practiceModel = new PracticeGameModel(players, shuffleModel);
            }
            else
            {
                var shuffleModel = shuffleManager.GetRandomShuffleModelForGame(1, TournamentType.Practice, 0);
                practiceModel = new PracticeGameModel(players, shuffleModel);
            }

            var generatedPlayerMatches = progression.GetGeneratedPlayerMatches();
            // The practice model receives only the first match of the first round, a single
            // PlayerMatch, rather than the per-round lists that a TournamentModel takes.
            practiceModel.SetTournamentPlayerMatches(generatedPlayerMatches[0][0]);

            EventBus.Instance.Publish(new TournamentChannel.TournamentStarted(TournamentType.Practice));
        }

        protected override int GetCooldown()
        {
            // Cooldown length in seconds from the module config, used by the cooldown arithmetic
            // above.
            return module.cooldown_time_seconds_to_wait.AsInt;
        }
    }
}
