namespace Jalbelio.Events
{
	/// <summary>
	/// A bus of typed events. Listeners are kept by owner, so an owner can drop all of its listeners
	/// at once.
	/// </summary>
	public interface IEventBus
	{
		void AddListener<T>(object owner, EventBus.EventDelegate<T> listener);

		void RemoveListener<T>(object owner, EventBus.EventDelegate<T> listener);

		void RemoveAllListeners(object owner);

		void Publish<T>(T e);

		void SetNameForDebug(string name);
	}
}
