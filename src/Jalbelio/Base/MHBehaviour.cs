using UnityEngine;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;

namespace Jalbelio.Base
{
	/// <summary>
	/// Base of the game's components: the global event bus, logging switched by enabledLogging, and
	/// module lookup.
	/// </summary>
	public class MHBehaviour : MonoBehaviour
	{
		public bool enabledLogging = false;

		protected IEventBus eventBus
		{
			get { return EventBus.Instance; }
		}

		protected void Start()
		{
			Log("Start");
		}

		public static T GetMHModule<T>() where T : MHModule
		{
			return MHModel.GetMHModule<T>();
		}

		protected void Log(string message)
		{
			if (enabledLogging)
			{
				Logger.Info(name + " " + GetType().Name + ": " + message);
			}
		}

		protected void Log(string tag, string message)
		{
			if (enabledLogging)
			{
				Logger.Info(tag + ": " + message);
			}
		}
	}
}
