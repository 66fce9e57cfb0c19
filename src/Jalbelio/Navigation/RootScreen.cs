namespace Jalbelio.Navigation
{
	/// <summary>
	/// The screen a program opens first; ResetStack goes back to it.
	/// </summary>
	public class RootScreen : MHScreen
	{
		public RootScreen(bool isMeta) : base(isMeta)
		{
		}
	}
}
