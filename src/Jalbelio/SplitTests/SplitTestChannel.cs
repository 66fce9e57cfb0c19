using Jalbelio.Events;

namespace Jalbelio.SplitTests
{
	/// <summary>
	/// Split-test events.
	/// </summary>
	public class SplitTestChannel : GameEvent
	{
		/// <summary>
		/// New split-test values came from the server.
		/// </summary>
		public class SplitTestDataUpdate
		{
			public SplitTestServerData data;

			public SplitTestDataUpdate(SplitTestServerData data)
			{
				this.data = data;
			}
		}
	}
}
