/*
 * Holds one knockout tournament's state: the players, one shuffle per round, and a list of matches
 * for each round. The current round is not stored; it is derived from how many round lists have
 * been set. Round numbers start at 1, so every round lookup indexes round-1.
 * SetTournamentPlayerMatches must run before any round query, because those queries read the match
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

using Jalbelio.Base;

namespace AlraVex
{
    public class TournamentModel : MHModel, ITournament
    {
        protected List<Player> players;

        protected List<ShuffleModel> roundShuffles;

        protected List<List<PlayerMatch>> tournamentPlayerMatches;

        protected int numberOfRounds;

        public TournamentModel(List<Player> players, List<ShuffleModel> roundShuffles, int maxNumberOfRounds)
        {
            this.players = players;
            this.roundShuffles = roundShuffles;
            this.numberOfRounds = maxNumberOfRounds;
        }

        public int GetNumberOfPlayers()
        {
            return players.Count;
        }

        public int GetRoundNumber()
        {
            // Example: with three round lists set this returns 3. With an empty list it returns 0.
            return tournamentPlayerMatches.Count;
        }

        public int GetNumberOfRounds()
        {
            return numberOfRounds;
        }

        // starting on round 1
        public List<PlayerMatch> GetPlayerMatches(int numRound)
        {
            return tournamentPlayerMatches[numRound - 1];
        }

        public void SetTournamentPlayerMatches(List<List<PlayerMatch>> roundPlayerMatches)
        {
            tournamentPlayerMatches = roundPlayerMatches;
        }

        public ShuffleModel GetCurrentShuffle()
        {
            return roundShuffles[GetRoundNumber() - 1];
        }

        public PlayerMatch GetCurrentUserMatch()
        {
            // Returns null when no matches are set, or when no match in the current round belongs
            // to the local player.
            if (tournamentPlayerMatches == null || tournamentPlayerMatches.Count == 0)
                return null;

            List<PlayerMatch> currentRound = tournamentPlayerMatches[GetRoundNumber() - 1]; //get current round
            foreach (PlayerMatch match in currentRound)
            {
                if (match.IsLocalPlayerMatch())
                    return match; // return localplayer's match
            }

            return null;
        }

        public bool IsFinishedWithFinalePlayed()
        {
            // True only when the current round has a single match and that match has a winner,
            // meaning the final has been decided.
            return tournamentPlayerMatches[GetRoundNumber() - 1].Count == 1 && tournamentPlayerMatches[GetRoundNumber() - 1][0].HasWinner();
        }

        public TournamentType GetTournamentType()
        {
            // Always Normal. TournamentRoundEnd.WasPractice relies on this value to tell
            // tournaments apart from practice.
            return TournamentType.Normal;
        }
        public void OverwriteShuffleId(int round, ShuffleModel newShuffleId)
        {
            // The round is 1-based, so round 2 replaces index 1. TournamentManager calls this
            // after a draw to redeal the round.
            roundShuffles[round-1] = newShuffleId;
        }
    }
}
