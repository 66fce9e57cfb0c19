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

        public bool IsAnyWin()
        {
            return result == ResultType.Won || result == ResultType.Won4K;
        }

        public bool IsAnyLose()
        {
            return result == ResultType.Lost || result == ResultType.Lost4K;
        }

        /// <summary>
        /// A result that knows no score answers 0.
        /// </summary>
        public virtual int GetLocalUserScore()
        {
            return 0;
        }
    }
}
