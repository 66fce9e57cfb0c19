namespace Jalbelio.Events
{
	/// <summary>
	/// The app going to the background and coming back.
	/// </summary>
	public class ApplicationChannel : GameEvent
	{
		public class ApplicationPaused { }

		public class ApplicationResumed { }
	}
}
