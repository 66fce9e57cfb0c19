namespace AlraVex
{
    /// <summary>
    /// A game's outcome for the local user.
    /// </summary>
    public class EndGameResult : IEndGameResult
    {
        protected ResultType result;

        public EndGameResult(ResultType result)
        {
            this.result = result;
        }

        public ResultType GetResult()
        {
            return result;
        }
    }
}
