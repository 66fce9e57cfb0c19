using Jalbelio.Navigation;
using UnityEngine;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// The versus quit confirmation, opened by the ready ribbon's quit button. Its args tell whether
	/// the ribbon was showing before the round (true) or as the pause screen (false).
	/// </summary>
	public class VersusQuitScreenNode : Node
	{
		private bool isStartGame;

		public override void Attach(MHScreen screen, object args)
		{
			isStartGame = args is bool && (bool)args;
			base.Attach(screen, args);
		}

		protected override void CustomModalSetup(GameObject go)
		{
			go.GetComponent<VersusQuitScreenModal>().isStartGame = isStartGame;
		}
	}
}
