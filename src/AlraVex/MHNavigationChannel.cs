/*
 * Declares the program's screen types and the table that groups them into flows. Nested classes of
 * MHNavigationChannel fall into meta screens, which pass true to the MHScreen base constructor,
 * and concrete screens, which pass false and may take a Manager.ScreenType. MHScreenFlow maps
 * screen type names to ordered arrays of screen instances. Its Setup publishes a RegisterNode for
 * each name so that the navigation side can pair the name with a node, or with null for most meta
 * screens. The same typeof(...).Name string is the key in both places, so a screen's class name,
 * flow entry and node registration have to agree.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Jalbelio.Utils;
using Jalbelio.Events;
using Jalbelio.Navigation;
using Jalbelio.Base;


using AlraVex;


namespace AlraVex {
	///
	/// Navigation channel flow:
	///  - Should be a chain of events that defines the current screen
	///  - Should be a chain of screens that define OpenType & the screen they open
	/// 
	public class MHNavigationChannel : GameEvent {
		
		/// <summary>
		/// The root screen derives from RootScreen and passes false. It has no entry in the flow
		/// table. Setup registers an ApplicationRootNode under its name, and ManagerStarter opens
		/// it for the Tournament start choice.
		/// </summary>
		public class ApplicationRoot : RootScreen { public ApplicationRoot () : base(false) {} }
        /// <summary>
        /// Meta screens pass true and take no screen type. Most of them are keys of the flow table.
        /// The ones Setup registers get a null node, except TournamentNoTreeMetaScreen.
        /// </summary>
        public class ApplicationStartMetaScreen : MHScreen { public ApplicationStartMetaScreen () : base(true) {} }
		public class TournamentBeforeMetaScreen : MHScreen { public TournamentBeforeMetaScreen () : base(true) {} }
		public class XpromoMetaScreen : MHScreen { public XpromoMetaScreen () : base(true) {} }
        
		public class TournamentMetaScreen : MHScreen { public TournamentMetaScreen () : base(true) {} }
		public class TournamentAfterMetaScreen : MHScreen { public TournamentAfterMetaScreen () : base(true) {} }
		public class TournamentWinMetaScreen : MHScreen { public TournamentWinMetaScreen () : base(true) {} }
		public class TournamentLoseMetaScreen : MHScreen { public TournamentLoseMetaScreen () : base(true) {} }
		public class MagicShopMetaScreen : MHScreen { public MagicShopMetaScreen () : base(true) {} }
		public class GameStartMetaScreen : MHScreen { public GameStartMetaScreen () : base(true) {} }
		public class GameEndMetaScreen : MHScreen { public GameEndMetaScreen () : base(true) {} }
		public class TournamentNoTreeMetaScreen : MHScreen { public TournamentNoTreeMetaScreen () : base(true) {} }
		public class MainMenuMetaScreen : MHScreen { public MainMenuMetaScreen () : base(true) {} }
        public class AfterWinTournamentMetaScreen : MHScreen { public AfterWinTournamentMetaScreen () : base(true) {} }
        public class AfterLoseTournamentMetaScreen : MHScreen { public AfterLoseTournamentMetaScreen () : base(true) {} }
        
		/// <summary>
		/// Each concrete screen has two constructors. The parameterless one passes only false. The
		/// other also forwards a Manager.ScreenType, which the flow table sets per entry as Modal,
		/// Screen or Popup. The same class can therefore appear as a modal in one flow and a full
		/// screen in another. For example, TournamentRoundScreen is built with Screen in the
		/// TournamentMetaScreen flow.
		/// </summary>
		public class TournamentStartScreen : MHScreen { public TournamentStartScreen () : base(false) {}
			public TournamentStartScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class TournamentRoundScreen : MHScreen { public TournamentRoundScreen () : base(false) {}
			public TournamentRoundScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class GameStartScreen : MHScreen { public GameStartScreen () : base(false) {}
			public GameStartScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
        public class GameResultsScreen : MHScreen { public GameResultsScreen () : base(false) {}
			public GameResultsScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class TournamentCooldownScreen : MHScreen { public TournamentCooldownScreen () : base(false) {}
			public TournamentCooldownScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class TournamentTreeScreen : MHScreen { public TournamentTreeScreen () : base(false) {}
			public TournamentTreeScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class TournamentTreeEndTransitionScreen : MHScreen { public TournamentTreeEndTransitionScreen () : base(false) {}
			public TournamentTreeEndTransitionScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class MagicShopScreen : MHScreen { public MagicShopScreen () : base(false) {}
			public MagicShopScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class NarrowLossShopScreen : MHScreen { public NarrowLossShopScreen () : base(false) {} 
			public NarrowLossShopScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class TournamentWinScreen : MHScreen { public TournamentWinScreen () : base(false) {}
			public TournamentWinScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class TournamentWinTransitionScreen : MHScreen { public TournamentWinTransitionScreen () : base(false) {}
			public TournamentWinTransitionScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class LeaderboardWinScreen : MHScreen { public LeaderboardWinScreen () : base(false) {}
			public LeaderboardWinScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class LeaderboardLoseScreen : MHScreen { public LeaderboardLoseScreen () : base(false) {}
			public LeaderboardLoseScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class FacebookExampleScreen : MHScreen { public FacebookExampleScreen () : base(false) {}
			public FacebookExampleScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class MainMenuScreen : MHScreen { public MainMenuScreen () : base(false) {}
			public MainMenuScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
        public class NaggingScreen : MHScreen { public NaggingScreen () : base(false) {}
			public NaggingScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
        public class LeaderboardRewardScreen : MHScreen { public LeaderboardRewardScreen () : base(false) {}
			public LeaderboardRewardScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class RateUsScreen : MHScreen { public RateUsScreen () : base(false) {}
			public RateUsScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class FTUEScreen : MHScreen { public FTUEScreen () : base(false) {}
			public FTUEScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
        public class PracticeGameScreen : MHScreen { public PracticeGameScreen () : base(false) {}
			public PracticeGameScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
        public class AfterPracticeScreen : MHScreen { public AfterPracticeScreen () : base(false) {}
			public AfterPracticeScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class FTUEScreenAfterFTUE : MHScreen { public FTUEScreenAfterFTUE () : base(false) {}
			public FTUEScreenAfterFTUE (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class SplashScreenLoaderScreen : MHScreen { public SplashScreenLoaderScreen () : base(false) {}
			public SplashScreenLoaderScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class FourKingsAnimationScreen : MHScreen { public FourKingsAnimationScreen () : base(false) {}
			public FourKingsAnimationScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class QuestsScreen : MHScreen { public QuestsScreen () : base(false) {}
			public QuestsScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class DebugModalScreen : MHScreen { public DebugModalScreen () : base(false) {}
			public DebugModalScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}

		public class QuitScreen : MHScreen { public QuitScreen () : base(false) {}
			public QuitScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}

		public class QuitMenuScreen : MHScreen { public QuitMenuScreen () : base(false) {}
			public QuitMenuScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}

		public class ConvertDuringRoundScreen : MHScreen { public ConvertDuringRoundScreen () : base(false) {}
			public ConvertDuringRoundScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}

		public class NewGameShopScreen : MHScreen { public NewGameShopScreen () : base(false) {}
			public NewGameShopScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}

		public class NewGameMenuScreen : MHScreen { public NewGameMenuScreen () : base(false) {}
			public NewGameMenuScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
		public class NewLeaderboardMenuScreen : MHScreen { public NewLeaderboardMenuScreen () : base(false) {}
			public NewLeaderboardMenuScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}

        public class MenuBarScreen : MHScreen { public MenuBarScreen () : base(false) {}
			public MenuBarScreen (Manager.ScreenType _screenType) : base(false, _screenType) {}
		}
	}
	/// <summary>
	/// Supplies the flow table to Manager through IScreenFlow and publishes the node and transition
	/// registrations on the event bus. ManagerStarter builds one in Awake and passes it to the
	/// Manager constructor.
	/// </summary>
	public class MHScreenFlow : IScreenFlow {
		/// <summary>
		/// Keys are simple type names, so two screens with the same class name would collide, and a
		/// duplicate key in this initializer throws ArgumentException during construction. An array
		/// can list another key. ApplicationStartMetaScreen lists SplashScreenLoaderScreen and then
		/// TournamentBeforeMetaScreen, whose eight-entry array opens with the cross-promo
		/// interstitial and includes MainMenuMetaScreen, which maps to MainMenuScreen. The
		/// instances are created once per MHScreenFlow. LeaderboardLoseScreen sits in three arrays
		/// as three separate objects.
		/// </summary>
		Dictionary<string, MHScreen[]> screenFlow = new Dictionary<string, MHScreen[]> () {
			{ typeof(MHNavigationChannel.ApplicationStartMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.SplashScreenLoaderScreen(), new MHNavigationChannel.TournamentBeforeMetaScreen(), new MHNavigationChannel.TournamentMetaScreen() } },
			{ typeof(MHNavigationChannel.TournamentBeforeMetaScreen).Name, new MHScreen[] { new CrossPromo.XPromoInterstitialScreen( Manager.ScreenType.Modal, new CrossPromo.XPromoArgs{ placementZone = CrossPromo.MHxPromo.PlacementZone.INTERSTITIAL_BEFORE_NAGGING, fromFlow = true } ), new MHNavigationChannel.NaggingScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.LeaderboardRewardScreen( Manager.ScreenType.Modal ),  new MHNavigationChannel.MainMenuMetaScreen(), new MHNavigationChannel.QuestsScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.FTUEScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.PracticeGameScreen( Manager.ScreenType.Screen ), new MHNavigationChannel.LeaderboardLoseScreen( Manager.ScreenType.Modal ) } },
            { typeof(MHNavigationChannel.AfterWinTournamentMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.RateUsScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.TournamentMetaScreen() } },
            { typeof(MHNavigationChannel.AfterLoseTournamentMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.LeaderboardLoseScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.TournamentMetaScreen() } },
			{ typeof(MHNavigationChannel.TournamentMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.TournamentStartScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.TournamentTreeScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.TournamentRoundScreen( Manager.ScreenType.Screen ) } },
			{ typeof(MHNavigationChannel.TournamentAfterMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.TournamentTreeScreen ( Manager.ScreenType.Modal ), new MHNavigationChannel.TournamentWinScreen ( Manager.ScreenType.Modal ) } },
			{ typeof(MHNavigationChannel.TournamentWinMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.TournamentTreeEndTransitionScreen ( Manager.ScreenType.Modal ), new MHNavigationChannel.TournamentWinTransitionScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.LeaderboardWinScreen( Manager.ScreenType.Modal ) } },
			{ typeof(MHNavigationChannel.TournamentLoseMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.LeaderboardLoseScreen( Manager.ScreenType.Modal )} },
			{ typeof(MHNavigationChannel.MagicShopMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.MagicShopScreen( Manager.ScreenType.Modal )} },
			{ typeof(MHNavigationChannel.GameStartMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.GameStartScreen(Manager.ScreenType.Modal) } },
			{ typeof(MHNavigationChannel.NarrowLossShopScreen).Name, new MHScreen[] { new MHNavigationChannel.NarrowLossShopScreen(Manager.ScreenType.Modal) } },
			{ typeof(MHNavigationChannel.GameEndMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.FourKingsAnimationScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.GameResultsScreen( Manager.ScreenType.Modal ), new MHNavigationChannel.AfterPracticeScreen( Manager.ScreenType.Modal )} },
			{ typeof(MHNavigationChannel.TournamentNoTreeMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.TournamentRoundScreen(Manager.ScreenType.Screen) } },
			{ typeof(MHNavigationChannel.MainMenuMetaScreen).Name, new MHScreen[] { new MHNavigationChannel.MainMenuScreen( Manager.ScreenType.Screen ) } },

            { typeof(MHNavigationChannel.DebugModalScreen).Name, new MHScreen[] { new MHNavigationChannel.DebugModalScreen( Manager.ScreenType.Popup ) } },
		};

		/// <summary>
		/// Publishes on the bus it is given and keeps no reference to it. Every node is a new
		/// instance created here, so each call publishes a fresh set of nodes under the same names.
		/// </summary>
		public void Setup ( Manager nav, IEventBus bus ) {
			
			// This name is registered with a real node, ApplicationRootNode, unlike the meta names
			// that follow.
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.ApplicationRoot).Name, new ApplicationRootNode () ) );

			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.ApplicationStartMetaScreen).Name, null) );
			// TournamentBeforeMetaScreen is itself listed inside the ApplicationStartMetaScreen
			// array, between the splash loader and TournamentMetaScreen.
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.TournamentBeforeMetaScreen).Name, null) );

			// The TournamentAfterMetaScreen flow shows the tree and then the win screen, both as
			// modals.
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.TournamentAfterMetaScreen).Name, null));
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.TournamentWinMetaScreen).Name, null) );

			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.TournamentLoseMetaScreen).Name, null));
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.TournamentMetaScreen).Name, null) );

			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.MagicShopMetaScreen).Name, null) );
			// GameStartMetaScreen and GameEndMetaScreen bracket a game. The first maps to a modal
			// GameStartScreen. The second maps to the four-kings animation, the results modal and
			// the after-practice modal, in that order.
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.GameStartMetaScreen).Name, null) );
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.GameEndMetaScreen).Name, null) );
			// This is the only meta name with a non-null node. The type is fully qualified as
			// Jalbelio.Navigation.TournamentMetaScreenNode.
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.TournamentNoTreeMetaScreen).Name, new Jalbelio.Navigation.TournamentMetaScreenNode()));
			
            // The two after-tournament metas, like the other metas, are registered with null. Each
            // maps in the flow table to a modal followed by TournamentMetaScreen, so both flows
            // end by entering the tournament flow.
            bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.MainMenuMetaScreen).Name, null) );
            bus.Publish(new StickyChannel.RegisterNode (typeof(MHNavigationChannel.AfterWinTournamentMetaScreen).Name, null) );
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.AfterLoseTournamentMetaScreen).Name, null) );
            
            // Register Nodes
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.TournamentRoundScreen).Name, new GameNode () ) );
			// From here on, each concrete screen name gets its own node instance.
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.TournamentTreeScreen).Name, new TournamentTreeNode () ) );
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.TournamentStartScreen).Name, new TournamentStartScreenNode () ) );
			// TournamentTreeEndTransitionScreen reuses the TournamentTreeNode class with a true
			// argument, so it and TournamentTreeScreen have separate, differently built nodes. The
			// TournamentWinMetaScreen flow opens with this end-transition variant, while
			// TournamentMetaScreen and TournamentAfterMetaScreen use the plain tree screen.
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.TournamentTreeEndTransitionScreen).Name, new TournamentTreeNode( true ) ));
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.TournamentWinTransitionScreen).Name, new TournamentWinTransitionNode () ) );
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.LeaderboardWinScreen).Name, new LeaderboardWinNode () ) );
			// One node is registered under this name, while the table holds three
			// LeaderboardLoseScreen instances that share it.
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.LeaderboardLoseScreen).Name, new LeaderboardLoseNode () ) );
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.MagicShopScreen).Name, new MagicShopNode () ) );
			// NarrowLossShopScreen is both a key and the sole entry of its own flow array, built
			// as a modal. DebugModalScreen follows the same pattern with Popup.
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.NarrowLossShopScreen).Name, new NarrowLossShopNode () ) );
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.GameStartScreen).Name, new GameStartNode () ) );
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.GameResultsScreen).Name, new GameResultsNode () ) );
			// MainMenuScreen is reached through MainMenuMetaScreen, which builds it with
			// ScreenType.Screen.
			bus.Publish (new StickyChannel.RegisterNode (typeof(MHNavigationChannel.MainMenuScreen).Name, new MainMenuNode() ) );
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.NaggingScreen).Name, new NaggingScreenNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.LeaderboardRewardScreen).Name, new LeaderboardRewardNode()));
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.RateUsScreen).Name, new RateUsNode()));
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.FTUEScreen).Name, new FTUENode()));
			// FTUENode is reused with true for FTUEScreenAfterFTUE. Only the plain FTUEScreen
			// appears in the flow table, in the TournamentBeforeMetaScreen array.
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.FTUEScreenAfterFTUE).Name, new FTUENode( true )));
            // PracticeGameScreen appears in the TournamentBeforeMetaScreen array as a full Screen.
            // ManagerStarter can also open it directly through the parameterless constructor.
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.PracticeGameScreen).Name, new PracticeGameNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.AfterPracticeScreen).Name, new AfterPracticeNode()));
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.SplashScreenLoaderScreen).Name, new SplashScreenLoaderNode()));
			// The cross-promo interstitial comes from the CrossPromo namespace but is keyed the
			// same way, by simple type name. That name must match the XPromoInterstitialScreen
			// instance at the head of the TournamentBeforeMetaScreen array.
			bus.Publish(new StickyChannel.RegisterNode(typeof(CrossPromo.XPromoInterstitialScreen).Name, new CrossPromo.XPromoInterstitialNode()));
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.FourKingsAnimationScreen).Name, new FourKingsAnimationNode()));
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.QuestsScreen).Name, new QuestsNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.DebugModalScreen).Name, new DebugModalNode() ));

			// Except for TournamentWinScreen, these screens appear in no flow table array, so
			// nothing in the table leads to them. ManagerStarter opens TournamentCooldownScreen
			// and FacebookExampleScreen directly.
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.QuitScreen).Name, new QuitScreenNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.QuitMenuScreen).Name, new QuitMenuNode()));
            bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.ConvertDuringRoundScreen).Name, new ConvertDuringRoundNode()));
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.TournamentCooldownScreen).Name, new TournamentCooldownNode()));
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.TournamentWinScreen).Name, new TournamentWinNode()));
			bus.Publish(new StickyChannel.RegisterNode(typeof(MHNavigationChannel.FacebookExampleScreen).Name, new FacebookExampleNode()));

			// The avatar's ways from the tree to the game start and from the win transition to the leaderboard win.
			bus.Publish(new StickyChannel.RegisterTransition(new NodeTransitionTreeToStart()));
			bus.Publish(new StickyChannel.RegisterTransition(new NodeTransitionTWinToLWin()));
        }

		// All Screens
		public Dictionary<string, MHScreen[]> GetScreens () {
			// Returns the table itself, not a copy, so a change made by one caller is seen by
			// every later caller of this flow instance.
			return screenFlow;
		}
	}
}
