namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal.
	/// </summary>
	public class FourKingsAnimationNode : Node
	{
	}
}
