namespace Jalbelio.Interactables
{
	/// <summary>
	/// The state a two-state button was switched to.
	/// </summary>
	public enum MHButtonEvent
	{
		Off,
		On
	}
}
