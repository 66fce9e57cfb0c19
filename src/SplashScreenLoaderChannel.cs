using Jalbelio.Events;

/// <summary>
/// The splash loader: finished, with how long the loading took in milliseconds.
/// </summary>
public class SplashScreenLoaderChannel : GameEvent
{
	public class SplashScreenLoaderFinished : SplashScreenLoaderChannel
	{
		public long loadingTime;

		public SplashScreenLoaderFinished(long loadingTime)
		{
			this.loadingTime = loadingTime;
		}
	}
}
