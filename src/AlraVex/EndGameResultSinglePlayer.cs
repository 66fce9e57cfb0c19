namespace AlraVex
{
    /// <summary>
    /// A single player's outcome, with the score and the seconds the game took.
    /// </summary>
    public class EndGameResultSinglePlayer : EndGameResult
    {
        protected int score;
        protected int secondsPlayed;

        public EndGameResultSinglePlayer(ResultType result, int score, int secondsPlayed) : base(result)
        {
            this.score = score;
            this.secondsPlayed = secondsPlayed;
        }

        public override int GetLocalUserScore()
        {
            return score;
        }

        public int GetSecondsPlayed()
        {
            return secondsPlayed;
        }
    }
}
