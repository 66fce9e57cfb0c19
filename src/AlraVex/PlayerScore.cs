namespace AlraVex
{
    /// <summary>
    /// Follows one player's score in the current game. The points themselves are the board's
    /// (player.gameData.board.score).
    /// </summary>
    public class PlayerScore
    {
        protected Player player;
        protected BonusManager bonusManager;

        public PlayerScore(Player player, BonusManager bonusManager)
        {
            this.player = player;
            this.bonusManager = bonusManager;
        }
    }
}
