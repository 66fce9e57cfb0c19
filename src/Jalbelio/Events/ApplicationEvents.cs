using UnityEngine;

namespace Jalbelio.Events
{
	/// <summary>
	/// Scene component of a program's root: publishes ApplicationChannel's events as the app goes to
	/// the background and comes back.
	/// </summary>
	public class ApplicationEvents : MonoBehaviour
	{
		void OnApplicationPause(bool paused)
		{
			if (paused)
			{
				EventBus.Instance.Publish(new ApplicationChannel.ApplicationPaused());
			}
			else
			{
				EventBus.Instance.Publish(new ApplicationChannel.ApplicationResumed());
			}
		}
	}
}
