using Jalbelio.Events;

namespace Jalbelio.SplitTests
{
	/// <summary>
	/// Split-test events.
	/// </summary>
	public class SplitTestChannel : GameEvent
	{
	}
}
