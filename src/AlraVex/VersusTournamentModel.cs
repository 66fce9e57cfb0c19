using System.Collections.Generic;

namespace AlraVex
{
    /// <summary>
    /// Bracket of a versus tournament, whose players all play on this device; players is open to
    /// the game that seats them at the boards, in bracket order.
    /// </summary>
    public class VersusTournamentModel : TournamentModel
    {
        public new List<Player> players
        {
            get { return base.players; }
        }

        public VersusTournamentModel(List<Player> players, List<ShuffleModel> roundShuffles, int maxNumberOfRounds)
            : base(players, roundShuffles, maxNumberOfRounds)
        {
        }
    }
}
