namespace Jalbelio.Events
{
	/// <summary>
	/// Base of every channel class; the events are the classes nested in a channel.
	/// </summary>
	public class GameEvent
	{
	}
}
