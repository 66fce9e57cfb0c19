/*
 * Starts navigation when the scene loads. Awake builds the Manager around the AlraVex flow table.
 * Start takes Manager.Instance, runs its Setup and then publishes one NavigationChannel.Open for
 * the chosen starting screen. Unity runs Awake before Start, which is what lets Start find the
 * instance.
 */
using UnityEngine;
using Jalbelio.Base;
using Jalbelio.Unity.Utils;
using Jalbelio.Utils;

namespace Jalbelio.Navigation {
	public class ManagerStarter : MHBehaviour {

        [SerializeField]
        public MainScreen screenToStart;

        /// <summary>
        /// The tournament program's navigation, built on its flow before Start reads it.
        /// </summary>
        protected void Awake() {
			new Manager(new AlraVex.MHScreenFlow());
		}

        protected void Start() {
			base.Start();
			
			// Relies on the constructor call in Awake having made the manager reachable through
			// Manager.Instance, because the object created there is not kept anywhere else here.
			Manager nav 			= Manager.Instance;

			nav.Setup();

			ExecuteNav();

		}

		void ExecuteNav() {
            // A configured value other than -1 overrides the Inspector choice and is cast straight
            // to MainScreen. A value of -1 keeps the serialized field.
            if (ConfigManager.ConfigMain.Default_screen_to_start != -1) {
                screenToStart = (MainScreen)ConfigManager.ConfigMain.Default_screen_to_start;
            }
			// There is no default branch, so a MainScreen value not listed here publishes nothing
			// and no screen opens.
			switch (screenToStart) {
				case MainScreen.Tournament:
					eventBus.Publish<NavigationChannel.Open> ( new NavigationChannel.Open ( new AlraVex.MHNavigationChannel.ApplicationRoot() ) );
					break;

				case MainScreen.ZeroMagicShopModal:
					eventBus.Publish<NavigationChannel.Open> ( new NavigationChannel.Open ( new AlraVex.MHNavigationChannel.MagicShopMetaScreen() ) );
					break;
				
				case MainScreen.TournamentCooldownModal:
                    // The cooldown start time is set to the current Unix timestamp before the
                    // cooldown screen opens. It is published on EventBus.Instance rather than on
                    // this behaviour's eventBus.
                    Jalbelio.Events.EventBus.Instance.Publish(new TournamentChannel.SetCooldownStartTime(DateTimeUtil.GetUnixTimestamp() ) );
                    eventBus.Publish<NavigationChannel.Open> ( new NavigationChannel.Open ( new AlraVex.MHNavigationChannel.TournamentCooldownScreen () ) );
					break;
				
				case MainScreen.TournamentWinModal:
                    eventBus.Publish<NavigationChannel.Open> ( new NavigationChannel.Open ( new AlraVex.MHNavigationChannel.TournamentWinScreen ( Manager.ScreenType.Modal ) ) );
					break;
				case MainScreen.FacebookExampleModal:
					eventBus.Publish<NavigationChannel.Open> ( new NavigationChannel.Open ( new AlraVex.MHNavigationChannel.FacebookExampleScreen ( Manager.ScreenType.Modal ) ) );
					break;

				case MainScreen.GameResultsModal:
					eventBus.Publish<NavigationChannel.Open> ( new NavigationChannel.Open ( new AlraVex.MHNavigationChannel.GameResultsScreen ( Manager.ScreenType.Modal ) ) );
					break;
				
				case MainScreen.TournamentNoTree:
					eventBus.Publish<NavigationChannel.Open> ( new NavigationChannel.Open ( new AlraVex.MHNavigationChannel.TournamentNoTreeMetaScreen () ) ); 
					break;

                case MainScreen.PracticeGame:
                    eventBus.Publish<NavigationChannel.Open>(new NavigationChannel.Open(new AlraVex.MHNavigationChannel.PracticeGameScreen()));
                    break;
            }
		}
	}
}
