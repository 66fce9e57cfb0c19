/*
 * Holds a practice game as a one-round ITournament: the players and deal given at construction,
 * plus the single match set later through SetTournamentPlayerMatches. GameTournament reads that
 * match and the shuffle from here when no tournament is running.
 */
using System.Collections.Generic;

namespace AlraVex
{
    /// <summary>
    /// A practice match: one round, one match, one deal.
    /// </summary>
    public class PracticeGameModel : ITournament
    {
        protected List<Player> players;
        protected ShuffleModel shuffleModel;
        protected PlayerMatch practiceMatch;

        public PracticeGameModel(List<Player> players, ShuffleModel shuffleModel)
        {
            this.players = players;
            this.shuffleModel = shuffleModel;
        }

        public void SetTournamentPlayerMatches(PlayerMatch match)
        {
            // Replaces any earlier match; until this is called, GetPracticeMatch returns null and
            // the game counts as unfinished.
            practiceMatch = match;
        }

        public PlayerMatch GetPracticeMatch()
        {
            return practiceMatch;
        }

        public ShuffleModel GetShuffleModel()
        {
            return shuffleModel;
        }

        public int GetRoundNumber()
        {
            return 1;
        }

        /// <summary>
        /// The one match has a winner.
        /// </summary>
        public bool IsFinishedWithFinalePlayed()
        {
            return practiceMatch != null && practiceMatch.HasWinner();
        }

        public TournamentType GetTournamentType()
        {
            return TournamentType.Practice;
        }
    }
}
