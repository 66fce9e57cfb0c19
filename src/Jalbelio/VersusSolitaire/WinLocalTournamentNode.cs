using Jalbelio.Navigation;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// Shows its feature's modal.
	/// </summary>
	public class WinLocalTournamentNode : Node
	{
	}
}
