/*
 * Event carrying the position and round number where the local player's avatar animation finished.
 */
using UnityEngine;


public class TournamentTreeChannel : Jalbelio.Events.GameEvent
{
    public class LocalPlayerAvatarAnimationFinished : TournamentTreeChannel
    {
        public Vector3 positionWhereFinished;
        public int roundNumber;

        public LocalPlayerAvatarAnimationFinished(Vector3 positionWhereFinished, int roundNumber)
        {
            this.positionWhereFinished = positionWhereFinished;
            this.roundNumber = roundNumber;
        }
    }
}
