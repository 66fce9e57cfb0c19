using Jalbelio.Events;

namespace Jalbelio.Tower
{
    /// <summary>
    /// What the tower keeps of the user across runs, in the player prefs: the floor, the score, and
    /// whether the user plays the hall-of-fame tournament. It provides itself when made.
    /// </summary>
    public class PlayerStorageTowerBase
    {
        const string floorKey = "tower_current_floor";
        const string scoreKey = "tower_score_current";
        const string hallOfFameKey = "tower_hall_of_fame";

        public PlayerStorageTowerBase()
        {
            EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<PlayerStorageTowerBase>(this));
        }

        public int CurrentFloor
        {
            get { return (int)MHPlayerPrefs.GetPref(PrefType.INT, floorKey, 1); }
            set { MHPlayerPrefs.SetPref(PrefType.INT, floorKey, value); }
        }

        public int ScoreCurrentMemory
        {
            get { return (int)MHPlayerPrefs.GetPref(PrefType.INT, scoreKey, 0); }
            set { MHPlayerPrefs.SetPref(PrefType.INT, scoreKey, value); }
        }

        public bool HallOfFameTournament
        {
            get { return (bool)MHPlayerPrefs.GetPref(PrefType.BOOL, hallOfFameKey, false); }
            set { MHPlayerPrefs.SetPref(PrefType.BOOL, hallOfFameKey, value); }
        }
    }
}
