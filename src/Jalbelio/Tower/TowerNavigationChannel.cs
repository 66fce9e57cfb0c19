/*
 * Nests a set of screen classes inside a GameEvent subclass, each only a constructor wrapper over
 * RootScreen or MHScreen. Every screen passes false as the base flag except TowerGameMetaScreen,
 * which passes true. The game, profile menu, leaderboard and tower screens also take a ScreenType
 * and forward it unchanged alongside that false flag.
 */
using UnityEngine;
using Jalbelio.Events;
using Jalbelio.Navigation;
using static Jalbelio.Navigation.Manager;

namespace Jalbelio.Tower {
    public class TowerNavigationChannel : GameEvent {
        /// <summary>
        /// Derives from RootScreen rather than MHScreen and has no ScreenType overload.
        /// </summary>
        public class ApplicationRootScreen : RootScreen {
            public ApplicationRootScreen () : base (false) {
            }
        }
        
        public class GameScreen : MHScreen {
            public GameScreen (): base (false) {
            }
            public GameScreen (ScreenType _screenType): base (false, _screenType) {
            }
        }
        
        public class ProfileMenuScreen : MHScreen {
            public ProfileMenuScreen (): base (false) {
            }
            public ProfileMenuScreen (ScreenType _screenType): base (false, _screenType) {
            }
        }
        
        public class TowerLeaderboardScreen : MHScreen {
            public TowerLeaderboardScreen (): base (false) {
            }
            public TowerLeaderboardScreen (ScreenType _screenType): base (false, _screenType) {
            }
        }
        
        public class TowerGameMetaScreen : MHScreen {
            public TowerGameMetaScreen (): base (true) {
            }
        }
        
        public class TowerScreen : MHScreen {
            public TowerScreen (): base (false) {
            }
            public TowerScreen (ScreenType _screenType): base (false, _screenType) {
            }
        }
    }
    
    /// <summary>
    /// Declares no members, so it behaves exactly as ApplicationRootNode.
    /// </summary>
    public class TowerRootNode : ApplicationRootNode {
    }
}
