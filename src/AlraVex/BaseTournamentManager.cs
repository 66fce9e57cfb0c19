using Jalbelio.Base;

namespace AlraVex
{
    /// <summary>
    /// Base of the tournament managers: the current tournament model, whether one is running, and
    /// when the loss cooldown started (kept across runs).
    /// </summary>
    public abstract class BaseTournamentManager : MHModel
    {
        const string cooldownStartedKey = "tournament_cooldown_started";

        protected ITournament tournamentModel;

        protected bool tournamentStarted;

        public abstract void StartNewTournament();

        public abstract void EndTournament(bool userWon);

        public abstract IEndGameResult GetGameResult();

        /// <summary>
        /// Cooldown length in seconds; none by default.
        /// </summary>
        protected virtual int GetCooldown()
        {
            return 0;
        }

        public void SetCooldownTimeStarted(int timestamp)
        {
            MHPlayerPrefs.SetPref(PrefType.INT, cooldownStartedKey, timestamp);
        }

        /// <summary>
        /// Unix seconds; 0 when no cooldown was ever started.
        /// </summary>
        public int GetTimeCooldownStarted()
        {
            return (int)MHPlayerPrefs.GetPref(PrefType.INT, cooldownStartedKey, 0);
        }

        public bool IsTournamentStarted()
        {
            return tournamentStarted;
        }

        public ITournament GetCurrentTournamentModel()
        {
            return tournamentModel;
        }
    }
}
