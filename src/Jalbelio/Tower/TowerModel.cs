using AlraVex;

namespace Jalbelio.Tower
{
    /// <summary>
    /// The user's climb: the floor being played, from 1. A won round goes one floor up; Restart
    /// goes back to the ground. The floor is kept in the tower's storage.
    /// </summary>
    public class TowerModel : ITournament
    {
        protected PlayerStorageTowerBase storage;

        public TowerModel(PlayerStorageTowerBase storage)
        {
            this.storage = storage;
        }

        public int GetRoundNumber()
        {
            return storage.CurrentFloor;
        }

        public TournamentType GetTournamentType()
        {
            return TournamentType.Normal;
        }

        /// <summary>
        /// The tower has no final round.
        /// </summary>
        public bool IsFinishedWithFinalePlayed()
        {
            return false;
        }

        public void ClimbFloor()
        {
            storage.CurrentFloor++;
        }

        public void Restart()
        {
            storage.CurrentFloor = 1;
        }
    }
}
