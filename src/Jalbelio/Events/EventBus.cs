using System;
using System.Collections.Generic;

namespace Jalbelio.Events
{
	/// <summary>
	/// Typed event bus. Instance is the global bus; BusFactory makes the per-board and
	/// per-controller buses. An owner adding the same listener again keeps one. Events nested in StickyChannel are sticky: the bus keeps the last one of
	/// each exact type and hands it to a listener added later, before AddListener returns.
	/// </summary>
	public class EventBus : IEventBus
	{
		public delegate void EventDelegate<T>(T e);

		private class Listener
		{
			public object owner;
			public Delegate callback;
		}

		private static EventBus instance;

		public static EventBus Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new EventBus();
					instance.SetNameForDebug("Global");
				}
				return instance;
			}
		}

		/// <summary>
		/// Drops the global bus, so that a new run of the program (a test) starts with no listeners.
		/// </summary>
		public static void ResetInstance()
		{
			instance = null;
		}

		public static IEventBus BusFactory()
		{
			return new EventBus();
		}

		private readonly Dictionary<Type, List<Listener>> listeners = new Dictionary<Type, List<Listener>>();
		private readonly Dictionary<Type, object> stickyEvents = new Dictionary<Type, object>();
		private string debugName = "Bus";

		public void SetNameForDebug(string name)
		{
			debugName = name;
		}

		public void AddListener<T>(object owner, EventDelegate<T> listener)
		{
			List<Listener> list;
			if (!listeners.TryGetValue(typeof(T), out list))
			{
				list = new List<Listener>();
				listeners[typeof(T)] = list;
			}
			if (!list.Exists(l => l.owner == owner && Equals(l.callback, listener)))
			{
				list.Add(new Listener { owner = owner, callback = listener });
			}

			object sticky;
			if (stickyEvents.TryGetValue(typeof(T), out sticky))
			{
				listener((T)sticky);
			}
		}

		public void RemoveListener<T>(object owner, EventDelegate<T> listener)
		{
			List<Listener> list;
			if (listeners.TryGetValue(typeof(T), out list))
			{
				list.RemoveAll(l => l.owner == owner && Equals(l.callback, listener));
			}
		}

		public void RemoveAllListeners(object owner)
		{
			foreach (List<Listener> list in listeners.Values)
			{
				list.RemoveAll(l => l.owner == owner);
			}
		}

		public void Publish<T>(T e)
		{
			PublishWithFeedback(e);
		}

		/// <summary>
		/// Publishes to the listeners of the event's exact type and returns how many ran. A listener
		/// removed while the event goes round is not called.
		/// </summary>
		public int PublishWithFeedback<T>(T e)
		{
			Type type = typeof(T);
			if (type.DeclaringType == typeof(StickyChannel))
			{
				stickyEvents[type] = e;
			}

			List<Listener> list;
			if (!listeners.TryGetValue(type, out list))
			{
				return 0;
			}

			int count = 0;
			foreach (Listener l in list.ToArray())
			{
				if (!list.Contains(l))
				{
					continue;
				}
				count++;
				((EventDelegate<T>)l.callback)(e);
			}
			return count;
		}

		public override string ToString()
		{
			return "EventBus " + debugName;
		}
	}
}
