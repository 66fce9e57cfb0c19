using Jalbelio.Events;

namespace Jalbelio.Framework.FTUE
{
	/// <summary>
	/// First-time user experience: a step of the second tutorial done, and the after-practice modal
	/// closed.
	/// </summary>
	public class FtueChannel : GameEvent
	{
		public class FtueV2Step : FtueChannel
		{
			public FtueV2EventType eventType;
			public int eventNumber;
			public int gameNumber;
		}

		public class AfterPracticeClosed : FtueChannel
		{
		}
	}
}
