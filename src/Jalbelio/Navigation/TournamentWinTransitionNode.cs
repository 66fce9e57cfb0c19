namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal, which finishes once its out animations end.
	/// </summary>
	public class TournamentWinTransitionNode : Node
	{
		public TournamentWinTransitionNode()
		{
			finishAfterExitAnimation = true;
		}
	}
}
