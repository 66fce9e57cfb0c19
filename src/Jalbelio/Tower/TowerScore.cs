namespace Jalbelio.Tower
{
    /// <summary>
    /// The user's tower score, kept in the tower's storage. A won round adds its foundation cards at
    /// TowerScoreMHModule's fundation_base_score each, times rounds_multiplier for every floor
    /// above the ground (floor 1 counts them once).
    /// </summary>
    public class TowerScore
    {
        protected PlayerStorageTowerBase storage;

        public TowerScore(PlayerStorageTowerBase storage)
        {
            this.storage = storage;
        }

        public int AddRound(int foundationCards, int floor)
        {
            TowerScoreMHModule module = Base.MHModel.GetMHModule<TowerScoreMHModule>();
            int points = foundationCards * module.fundation_base_score.AsInt;
            for (int i = 1; i < floor; i++)
            {
                points *= module.rounds_multiplier.AsInt;
            }
            storage.ScoreCurrentMemory += points;
            return points;
        }

        public void Reset()
        {
            storage.ScoreCurrentMemory = 0;
        }
    }
}
