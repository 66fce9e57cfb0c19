using AlraVex;
using Jalbelio.Events;

namespace Jalbelio.Tower
{
    /// <summary>
    /// The tower's events: a round's end animation is over, the background was tapped, and the
    /// tower leaderboard's day ended with the user's place.
    /// </summary>
    public class TowerChannel : GameEvent
    {
        public class TowerCourtainEndGameAnimationFinished : TowerChannel
        {
            public IEndGameResult gameResult;

            public TowerCourtainEndGameAnimationFinished(IEndGameResult gameResult)
            {
                this.gameResult = gameResult;
            }
        }

        public class BackgroundTapped : TowerChannel
        {
        }

        public class LeaderboardReset : TowerChannel
        {
            public int score;
            public int playerRank;
            public int reward;

            public LeaderboardReset(int score, int playerRank, int reward)
            {
                this.score = score;
                this.playerRank = playerRank;
                this.reward = reward;
            }
        }
    }
}
