using System.Collections.Generic;
using AlraVex;
using Jalbelio.Events;
using Jalbelio.Navigation;
using Jalbelio.SinglePlayer;

namespace Jalbelio.Tower
{
    /// <summary>
    /// The tower's navigation: the root opens the tower, whose menu bar opens the round (and after a
    /// won one, rate us) and the profile (settings), and settings opens statistics and score rules.
    /// </summary>
    public class TowerScreenFlow : IScreenFlow
    {
        private Dictionary<string, MHScreen[]> screenFlow = new Dictionary<string, MHScreen[]>()
        {
            {
                typeof(MHNavigationChannel.ApplicationStartMetaScreen).Name,
                new MHScreen[] { new TowerNavigationChannel.TowerScreen() }
            },
            {
                typeof(TowerNavigationChannel.TowerGameMetaScreen).Name,
                new MHScreen[] { new TowerNavigationChannel.GameScreen(Manager.ScreenType.Screen), new MHNavigationChannel.RateUsScreen(Manager.ScreenType.Modal) }
            },
        };

        public void Setup(Manager nav, IEventBus bus)
        {
            bus.Publish(new StickyChannel.RegisterNode(typeof(TowerNavigationChannel.ApplicationRootScreen).Name, new TowerRootNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.ApplicationStartMetaScreen).Name));
            bus.Publish(new StickyChannel.RegisterNode(typeof(TowerNavigationChannel.TowerScreen).Name, new TowerNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.MenuBarScreen).Name, new MenuBarNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(TowerNavigationChannel.TowerGameMetaScreen).Name));
            bus.Publish(new StickyChannel.RegisterNode(typeof(TowerNavigationChannel.GameScreen).Name, new TowerGameNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.RateUsScreen).Name, new RateUsAfterWinNode()));
            // TowerLeaderboardManager opens it when a daily first place moves the user to the hall of fame.
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.NewLeaderboardMenuScreen).Name, new NewLeaderboardMenuNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(TowerNavigationChannel.ProfileMenuScreen).Name, new SettingsMenuNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(SinglePlayerNavigationChannel.StatisticsScreen).Name, new StatisticsMenuNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(SinglePlayerNavigationChannel.ScoreRulesScreen).Name, new ScoreRulesMenuNode()));
        }

        public Dictionary<string, MHScreen[]> GetScreens()
        {
            return screenFlow;
        }
    }
}
