namespace AlraVex
{
    /// <summary>
    /// One bracket match of two players (or one, who goes through alone). The winner stays null
    /// until the match is decided.
    /// </summary>
    public class PlayerMatch
    {
        public Player player1;
        public Player player2;
        protected Player winner;

        public PlayerMatch(Player player1, Player player2)
        {
            this.player1 = player1;
            this.player2 = player2;
        }

        public bool IsLocalPlayerMatch()
        {
            return (player1 != null && player1.isLocalPlayer) || (player2 != null && player2.isLocalPlayer);
        }

        public bool HasWinner()
        {
            return winner != null;
        }

        public Player GetWinner()
        {
            return winner;
        }

        public void SetWinner(Player winner)
        {
            this.winner = winner;
        }
    }
}
