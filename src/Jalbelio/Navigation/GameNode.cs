namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal.
	/// </summary>
	public class GameNode : Node
	{
	}
}
