namespace Jalbelio.Events
{
	/// <summary>
	/// Breadcrumbs: a debug step of the user's path, with the milliseconds since the step before.
	/// </summary>
	public class BreadcrumbsChannel : GameEvent
	{
		public class LogEvent : BreadcrumbsChannel
		{
			public string action;
			public string label;
			public long timeSinceLastEvent;
		}
	}
}
