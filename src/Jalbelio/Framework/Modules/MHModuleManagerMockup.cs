/*
 * Stands in for a module manager. It answers GetModuleManager events on the shared EventBus with
 * itself and serves modules that were registered by hand, keyed by the simple name of a type
 * argument. Destroy detaches it from the bus.
 */
using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Utils;

namespace Jalbelio.Framework.Modules
{
	public class MHModuleManagerMockup : MHModel, IMHModuleManager
	{
		protected Dictionary<string, MHModule> modules = new Dictionary<string, MHModule>();
		
		public MHModuleManagerMockup() : base()
		{
			EventBus.Instance.AddListener<MHModuleChannel.GetModuleManager>(this, AtGetModuleManager);
		}
		
		protected void AtGetModuleManager(MHModuleChannel.GetModuleManager ev)
		{
			ev.ModuleManager = this;
		}

		public T GetModuleFromBuild<T>() where T : MHModule
		{
			string name = typeof(T).Name;

			if(modules.ContainsKey(name) == false)
			{
				Logger.Warn("Module " + name + " requested, but mockup is not ready yet");
				return default(T);
			}

			return (T)modules[name];
		}

		/// <summary>
		/// The module is stored under typeof(T).Name, so a later GetModuleFromBuild with the same T
		/// finds it. A repeat add replaces the entry, and AtStartApp runs on every add.
		/// </summary>
		public void AddFakeModule<T>(MHModule module)
		{
			string name = typeof(T).Name;
			modules[name] = module;
			module.AtStartApp();
		}

		public void Destroy()
		{
			EventBus.Instance.RemoveAllListeners(this);
		}
	}
}
