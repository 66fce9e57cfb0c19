/*
 * Defines the versus screen types and the flow table that maps meta screens to the screens shown
 * for them. VersusNavigationChannel holds screen classes that only forward to MHScreen or
 * RootScreen, passing false and optionally a Manager.ScreenType. VersusScreenFlow.Setup publishes
 * one sticky RegisterNode per screen type name, pairing most names with the node that builds that
 * screen. GetScreens returns the table, keyed by the meta screen's type name, and
 * VersusManagerStarter hands this flow to the navigation Manager.
 */
using System.Collections.Generic;
using CrossPromo;
using Jalbelio.Events;
using Jalbelio.Navigation;
using AlraVex;
using UnityEngine;

namespace Jalbelio.VersusSolitaire
{
    public class VersusNavigationChannel : GameEvent
    {
        /// <summary>
        /// Entry screen opened by VersusManagerStarter; Setup pairs its name with
        /// ApplicationRootVersus.
        /// </summary>
        public class ApplicationRootScreen : RootScreen
        {
            public ApplicationRootScreen()
                : base(false)
            {
            }
        }

        public class MainMenuScreen : MHScreen
        {
            public MainMenuScreen() : base(false)
            {

            }

            /// <summary>
            /// The constructors that take a screen type let a flow entry choose Modal or Screen;
            /// the parameterless ones leave that to the base constructor.
            /// </summary>
            public MainMenuScreen(Manager.ScreenType _screenType) : base(false, _screenType)
            {
            }
        }

        public class PreGameRibbonScreen : MHScreen
        {
            public PreGameRibbonScreen() : base(false)
            {

            }

            public PreGameRibbonScreen(Manager.ScreenType _screenType) : base(false, _screenType)
            {
            }
        }

        public class GameScreen : MHScreen
        {
            public GameScreen() : base(false)
            {

            }
            public GameScreen(Manager.ScreenType _screenType) : base(false, _screenType)
            {
            }
        }

		public class PostGameRibbonScreen : MHScreen
	    {
	        public PostGameRibbonScreen() : base(false)
	        {

	        }
	        public PostGameRibbonScreen(Manager.ScreenType _screenType) : base(false, _screenType)
	        {
	        }
	    }

		public class WinLocalTournamentScreen : MHScreen
	    {
	        public WinLocalTournamentScreen() : base(false)
	        {

	        }

	        public WinLocalTournamentScreen(Manager.ScreenType _screenType) : base(false, _screenType)
	        {
	        }
	    }

         public class VersusPauseModalScreen : MHScreen
	    {
	        public VersusPauseModalScreen() : base(false)
	        {
	        }

	        public VersusPauseModalScreen(Manager.ScreenType _screenType) : base(false, _screenType)
	        {
	        }
	    }

        public class QuitScreen : MHScreen
        {
            public QuitScreen() : base(false)
            {

            }
            public QuitScreen(Manager.ScreenType _screenType) : base(false, _screenType)
            {
            }
        }
    }

    public class VersusScreenFlow : IScreenFlow
    {
        /// <summary>
        /// Keys are Type.Name, not full names, so two screen types with the same simple name in
        /// different namespaces would share one entry. The arrays are ordered and created once with
        /// this object, so the same screen instances are reused on every GetScreens call.
        /// </summary>
        private Dictionary<string, MHScreen[]> screenFlow = new Dictionary<string, MHScreen[]>()
        {
            { 
                typeof(MHNavigationChannel.ApplicationStartMetaScreen).Name,
                new MHScreen[]{
                    new AlraVex.MHNavigationChannel.SplashScreenLoaderScreen(),
                    new XPromoInterstitialScreen(Manager.ScreenType.Modal, new XPromoArgs() { placementZone = MHxPromo.PlacementZone.INTERSTITIAL_START_APP, fromFlow = true }),
                    new VersusNavigationChannel.MainMenuScreen(),
                    new AlraVex.MHNavigationChannel.TournamentMetaScreen()
                }
            },
            { 
                typeof(MHNavigationChannel.TournamentMetaScreen).Name,
                new MHScreen[]{
                    new VersusNavigationChannel.GameScreen(Manager.ScreenType.Screen),
                }
            },
            { 
                typeof(MHNavigationChannel.TournamentWinMetaScreen).Name,
                new MHScreen[]{
                    
                    new VersusNavigationChannel.WinLocalTournamentScreen(Manager.ScreenType.Modal),
                    new XPromoInterstitialScreen(Manager.ScreenType.Modal, new XPromoArgs() { placementZone = MHxPromo.PlacementZone.INTERSTITIAL_AFTER_TOURNEY_WIN_CLOSED, fromFlow = true }),
                }
            },
            {
                typeof(AlraVex.MHNavigationChannel.MagicShopMetaScreen).Name,
                new MHScreen[]{
                    new AlraVex.MHNavigationChannel.MagicShopScreen(Manager.ScreenType.Modal)
                }
            },
        };

        /// <summary>
        /// Receives the Manager and the bus, but registers everything by publishing on the bus
        /// alone.
        /// </summary>
        public void Setup(Manager nav, IEventBus bus)
        {

            // ApplicationStartMetaScreen here, and MagicShopMetaScreen and TournamentWinMetaScreen
            // below, are registered by name with no node; all three are keys of screenFlow.
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(AlraVex.MHNavigationChannel.ApplicationStartMetaScreen).Name));
            // Every other registration pairs a screen type name with a new node instance created
            // when Setup runs.
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(VersusNavigationChannel.ApplicationRootScreen).Name, new ApplicationRootVersus()));
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(AlraVex.MHNavigationChannel.SplashScreenLoaderScreen).Name, new Jalbelio.Navigation.SplashScreenLoaderNode()));
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(CrossPromo.XPromoInterstitialScreen).Name, new XPromoInterstitialNode()));
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(VersusNavigationChannel.MainMenuScreen).Name, new Jalbelio.Navigation.VersusMainMenuNode()));
            // PreGameRibbonScreen uses VersusStartGameNode, which attaches the start-game modal
            // and declares its player ribbon resource.
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(VersusNavigationChannel.PreGameRibbonScreen).Name, new Jalbelio.Navigation.VersusStartGameNode()));
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(VersusNavigationChannel.GameScreen).Name, new GameVersusNode()));
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(VersusNavigationChannel.PostGameRibbonScreen).Name, new PostGameRibbonNode()));
            // TournamentMetaScreen is both a key of screenFlow and registered here with its own
            // node.
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(AlraVex.MHNavigationChannel.TournamentMetaScreen).Name, new TournamentMetaScreenNode()));
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(VersusNavigationChannel.WinLocalTournamentScreen).Name, new WinLocalTournamentNode()));
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(VersusNavigationChannel.VersusPauseModalScreen).Name, new VersusPauseModalNode()));
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(AlraVex.MHNavigationChannel.MagicShopMetaScreen).Name));
			bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(AlraVex.MHNavigationChannel.MagicShopScreen).Name, new MagicShopNode()));

            // QuitMenuScreen, opened by the main menu's back button, uses QuitMenuNode; QuitScreen
            // below, opened by the ribbon's quit button, uses VersusQuitScreenNode.
            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(
                typeof(AlraVex.MHNavigationChannel.QuitMenuScreen).Name,
                new QuitMenuNode()
            )
            );

            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(VersusNavigationChannel.QuitScreen).Name, new VersusQuitScreenNode()));

            bus.Publish<StickyChannel.RegisterNode>(new StickyChannel.RegisterNode(typeof(AlraVex.MHNavigationChannel.TournamentWinMetaScreen).Name));
        }

		/// <summary>
		/// Returns the field itself rather than a copy, so changes made by a caller show up in
		/// later calls.
		/// </summary>
		public Dictionary<string, MHScreen[]> GetScreens()
        {
            return screenFlow;
        }
    }
}
