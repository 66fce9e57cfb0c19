using System.Collections.Generic;
using UnityEngine;

namespace AlraVex
{
    /// <summary>
    /// Knockout bracket over the players in their given order: round 1 pairs them two by two (an
    /// odd last player goes through alone), and each later round pairs the winners of the one
    /// before. The local player's match is decided by the games played; the others by chance.
    /// </summary>
    public class TreeProgression
    {
        protected List<List<PlayerMatch>> rounds = new List<List<PlayerMatch>>();

        protected int maxNumberOfRounds;

        public TreeProgression(List<Player> players)
        {
            // 2 players need 1 round, 3-4 need 2, 5-8 need 3, ...
            maxNumberOfRounds = 1;
            while ((1 << maxNumberOfRounds) < players.Count)
                maxNumberOfRounds++;

            rounds.Add(Pair(players));
        }

        public int GetMaxNumberOfRounds()
        {
            return maxNumberOfRounds;
        }

        /// <summary>
        /// The rounds generated so far, round 1 first. The list grows as the bracket progresses.
        /// </summary>
        public List<List<PlayerMatch>> GetGeneratedPlayerMatches()
        {
            return rounds;
        }

        /// <summary>
        /// The local player has won the current round: every match of it gets its winner and the
        /// next round is generated from the winners.
        /// </summary>
        public void DoProgress()
        {
            var winners = new List<Player>();
            foreach (PlayerMatch match in CurrentRound())
            {
                DecideMatch(match);
                winners.Add(match.GetWinner());
            }
            rounds.Add(Pair(winners));
        }

        /// <summary>
        /// The local player has won the final.
        /// </summary>
        public void SelectWinnerAtEndTournament()
        {
            foreach (PlayerMatch match in CurrentRound())
                DecideMatch(match);
        }

        protected List<PlayerMatch> CurrentRound()
        {
            return rounds[rounds.Count - 1];
        }

        protected void DecideMatch(PlayerMatch match)
        {
            if (match.HasWinner())
                return;

            if (match.player1.isLocalPlayer)
                match.SetWinner(match.player1);
            else if (match.player2.isLocalPlayer)
                match.SetWinner(match.player2);
            else
                match.SetWinner(Random.Range(0, 2) == 0 ? match.player1 : match.player2);
        }

        protected List<PlayerMatch> Pair(List<Player> players)
        {
            var matches = new List<PlayerMatch>();
            for (int i = 0; i < players.Count; i += 2)
            {
                if (i + 1 < players.Count)
                {
                    matches.Add(new PlayerMatch(players[i], players[i + 1]));
                }
                else
                {
                    var alone = new PlayerMatch(players[i], null);
                    alone.SetWinner(players[i]);
                    matches.Add(alone);
                }
            }
            return matches;
        }
    }
}
