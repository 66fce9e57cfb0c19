using UnityEngine;

namespace AlraVex
{
    /// <summary>
    /// Picks the deals for games.
    /// </summary>
    public class ShuffleManager
    {
        /// <summary>
        /// A random deal for the given round of a tournament of the given type; round, type and
        /// level do not narrow the pick.
        /// </summary>
        public ShuffleModel GetRandomShuffleModelForGame(int round, TournamentType type, int level)
        {
            return new ShuffleModel(Random.Range(1, int.MaxValue), false);
        }
    }
}
