using AlraVex;
using Jalbelio.Base;
using Jalbelio.Navigation;

namespace Jalbelio.Tower
{
    /// <summary>
    /// Starts the tower: its navigation, its storage, rounds and FTUE storage, the sound toggle, and
    /// then the root screen.
    /// </summary>
    public class TowerManagerStarter : MHBehaviour
    {
        private void Start()
        {
            base.Start();
            Manager navigationManager = new Manager(new TowerScreenFlow());
            navigationManager.Setup();

            PlayerStorageTowerBase storage = new PlayerStorageTowerBase();
            new TowerTournamentManager(storage);
            eventBus.Publish(new Jalbelio.Events.StickyChannel.ProviderRequestAsync<Jalbelio.Framework.FTUE.IFtueStorage>(new FtueStorageTower()));
            new SoundToggleManager();

            eventBus.Publish(new NavigationChannel.Open(new TowerNavigationChannel.ApplicationRootScreen()));
        }
    }
}
