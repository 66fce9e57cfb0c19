/*
 * Reads the moduleValues JSON, creates one module per type name, overwrites the named property
 * values, registers each under its exact type, and calls AtStartApp on every module only after all
 * of them are built; GetModuleFromBuild then serves lookups by that type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Jalbelio.Events;

namespace Jalbelio.Framework.Modules
{
	/// <summary>
	/// Scene component of a program's root: it makes the modules the program's build carries, with
	/// their values from moduleValues (module type name to property name to value), answers
	/// GetModuleManager, and runs every module's AtStartApp.
	/// </summary>
	public class MHModuleManager : MonoBehaviour, IMHModuleManager
	{
		public TextAsset moduleValues;

		private readonly Dictionary<Type, MHModule> modules = new Dictionary<Type, MHModule>();

		void Awake()
		{
			EventBus.Instance.AddListener<MHModuleChannel.GetModuleManager>(this, e => e.ModuleManager = this);
			// Shape is {"FtueMHModule": {"ftue_v2_enabled": "true"}}, with every value a JSON
			// string.
			Dictionary<string, Dictionary<string, string>> values = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(moduleValues.text);
			foreach (KeyValuePair<string, Dictionary<string, string>> entry in values)
			{
				// Matched by short type name among MHModule types of its assembly; an unknown name
				// stops Awake.
				Type type = Array.Find(typeof(MHModule).Assembly.GetTypes(), t => t.Name == entry.Key && typeof(MHModule).IsAssignableFrom(t));
				if (type == null)
				{
					throw new ArgumentException("No module " + entry.Key);
				}
				MHModule module = (MHModule)Activator.CreateInstance(type);
				foreach (KeyValuePair<string, string> value in entry.Value)
				{
					// Properties the JSON does not list keep their constructor defaults.
					Property(module, value.Key).value = value.Value;
				}
				modules[type] = module;
			}
			foreach (MHModule module in modules.Values)
			{
				module.AtStartApp();
			}
		}

		void OnDestroy()
		{
			EventBus.Instance.RemoveAllListeners(this);
		}

		public T GetModuleFromBuild<T>() where T : MHModule
		{
			MHModule module;
			// Keyed by exact type, so a module missing from the JSON gives null.
			return modules.TryGetValue(typeof(T), out module) ? (T)module : null;
		}

		private static MHModuleProperty Property(MHModule module, string name)
		{
			foreach (FieldInfo field in module.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				MHModuleProperty property = field.GetValue(module) as MHModuleProperty;
				// Matches the property's own name, not the field's name.
				if (property != null && property.name == name)
				{
					return property;
				}
			}
			throw new ArgumentException(module.GetType().Name + " has no property " + name);
		}
	}
}
