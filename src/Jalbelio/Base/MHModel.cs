using UnityEngine;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;

namespace Jalbelio.Base
{
	/// <summary>
	/// Base of the plain (non-component) models and managers: logging, module lookup, and a scene
	/// object to run coroutines on.
	/// </summary>
	public class MHModel
	{
		private class CoroutineRunner : MonoBehaviour
		{
		}

		private static MonoBehaviour runner;

		public bool enabledLogging = false;

		/// <summary>
		/// A behaviour in the scene that models start their coroutines on; made on first use.
		/// </summary>
		public static MonoBehaviour mono
		{
			get
			{
				if (runner == null)
				{
					runner = new GameObject("MHModel").AddComponent<CoroutineRunner>();
				}
				return runner;
			}
		}

		/// <summary>
		/// Asks the module manager for the build's module of type T; null when there is no manager
		/// or the build has no such module.
		/// </summary>
		public static T GetMHModule<T>() where T : MHModule
		{
			MHModuleChannel.GetModuleManager request = new MHModuleChannel.GetModuleManager();
			EventBus.Instance.Publish(request);
			if (request.ModuleManager == null)
			{
				return null;
			}
			return request.ModuleManager.GetModuleFromBuild<T>();
		}

		protected void Log(string message)
		{
			if (enabledLogging)
			{
				Logger.Info(GetType().Name + ": " + message);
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
