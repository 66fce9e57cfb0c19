using UnityEngine;
using Jalbelio.Navigation;
using Jalbelio.Modals;
using Jalbelio.Base;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// This class acts as the entry point for the navigation system. This is always the default node when the application starts
	/// </summary>
	public class ApplicationRootVersus : ApplicationRootNode 
	{
		/// <summary>
		/// All behaviour comes from ApplicationRootNode. Setup registers it for
		/// ApplicationRootScreen.
		/// </summary>
		public ApplicationRootVersus () : base()
		{
			
		}
	}
}
