using System.Collections.Generic;

namespace AlraVex
{
    /// <summary>
    /// Bonuses of a game, shared by all its players. The plain game gives none; it only keeps the
    /// players.
    /// </summary>
    public class BonusManager
    {
        protected List<Player> players;

        public void Init(List<Player> players)
        {
            this.players = players;
        }
    }
}
