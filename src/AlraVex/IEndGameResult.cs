namespace AlraVex
{
    /// <summary>
    /// The outcome of a finished (or paused) game.
    /// </summary>
    public interface IEndGameResult
    {
        ResultType GetResult();

        bool IsAnyWin();

        bool IsAnyLose();

        int GetLocalUserScore();

        int GetLocalUserCardsSent();
    }
}
