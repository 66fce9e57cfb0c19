namespace AlraVex
{
    /// <summary>
    /// A game's outcome for the local user.
    /// </summary>
    public class EndGameResult : IEndGameResult
    {
        protected ResultType result;
        protected int userScore;
        protected int opponentScore;
        public int localUserCardsSent;

        public EndGameResult(ResultType result)
        {
            this.result = result;
        }

        /// <summary>
        /// A round's result with both boards' scores.
        /// </summary>
        public EndGameResult(ResultType result, int userScore, int opponentScore)
        {
            this.result = result;
            this.userScore = userScore;
            this.opponentScore = opponentScore;
        }

        /// <summary>
        /// How many points the user lost by; 0 for any other result.
        /// </summary>
        public int GetLossPointDifference()
        {
            bool lost = result == ResultType.Lost || result == ResultType.Lost4K;
            return lost ? opponentScore - userScore : 0;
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
            return userScore;
        }

        /// <summary>
        /// The cards the user sent to the foundations in the round; 0 when not told.
        /// </summary>
        public int GetLocalUserCardsSent()
        {
            return localUserCardsSent;
        }
    }
}
