namespace AlraVex
{
    /// <summary>
    /// What every tournament model tells: its current round (1-based) and its kind.
    /// </summary>
    public interface ITournament
    {
        int GetRoundNumber();

        TournamentType GetTournamentType();

        bool IsFinishedWithFinalePlayed();
    }
}
