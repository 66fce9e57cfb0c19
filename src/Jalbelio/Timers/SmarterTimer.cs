namespace Jalbelio.Timers
{
	/// <summary>
	/// A countdown handed to the views that show it (the versus end-game timer).
	/// </summary>
	public class SmarterTimer : SmarterCountdown
	{
		public SmarterTimer(string name) : base(name)
		{
		}
	}
}
