namespace Jalbelio.Events
{
	/// <summary>
	/// Tracking: LogEvent carries one analytics event (category, action, label and value) with the
	/// user's state when it was logged.
	/// </summary>
	public class TrackingChannel : GameEvent
	{
		public class LogEvent
		{
			public string category;
			public string action;
			public string label;
			public long value;
			public int magic_balance;
			public int ai_level;
			public long timestamp;

			public string GetGAEventToString()
			{
				return category + "|" + action + "|" + label + "|" + value;
			}
		}
	}
}
