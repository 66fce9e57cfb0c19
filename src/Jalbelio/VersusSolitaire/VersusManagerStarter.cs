/*
 * Starts versus navigation. Start builds a navigation Manager on a VersusScreenFlow, calls Setup,
 * then opens ApplicationRootScreen. That open is skipped only in a debug build with autoStart off,
 * so release builds always open it.
 */
using Jalbelio.Base;
using Jalbelio.Navigation;
using AlraVex;
using UnityEngine;

namespace Jalbelio.VersusSolitaire
{
	public class VersusManagerStarter : MHBehaviour
	{
		public bool startGameDebug = false;
		public bool autoStart = true;
		
		private void Start()
		{
			base.Start();
            Manager navigationManager = new Manager(new VersusScreenFlow());
			navigationManager.Setup();
            if(autoStart || !Debug.isDebugBuild)
            {
                ExecuteNav();
            }

        }

        private void ExecuteNav()
        {
            eventBus.Publish<NavigationChannel.Open>(new NavigationChannel.Open(new VersusNavigationChannel.ApplicationRootScreen()));

		}
		private void StartDebug()
		{
			eventBus.Publish<NavigationChannel.Open>(new NavigationChannel.Open(new MHNavigationChannel.TournamentMetaScreen()));
		}

		void StartdebugPress()
		{
			FindObjectOfType<VersusStartGameRibbonVM> ().BothPlayersAreReady ();
		}
	
	}
}
