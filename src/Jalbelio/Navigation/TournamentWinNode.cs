namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal, the tournament's win.
	/// </summary>
	public class TournamentWinNode : Node
	{
	}
}
