using Jalbelio.Navigation;

namespace Jalbelio.Events
{
	/// <summary>
	/// Sticky events: the bus keeps the last one of each exact type and gives it to every listener
	/// added later, at once.
	/// </summary>
	public class StickyChannel : GameEvent
	{
		/// <summary>
		/// Registers the node that serves a screen name; a null node leaves the name to its list in
		/// the flow table.
		/// </summary>
		public class RegisterNode
		{
			public string screenName;
			public Node node;

			public RegisterNode(string screenName, Node node = null)
			{
				this.screenName = screenName;
				this.node = node;
			}
		}

		/// <summary>
		/// Registers a transition that navigation runs between the two nodes it names.
		/// </summary>
		public class RegisterTransition
		{
			public AlraVex.NodeTransition transition;

			public RegisterTransition(AlraVex.NodeTransition transition)
			{
				this.transition = transition;
			}
		}

		/// <summary>
		/// Hands a manager or service to whoever asks for one of its type, now or later.
		/// </summary>
		public class ProviderRequestAsync<T>
		{
			public T instance;

			public ProviderRequestAsync(T instance)
			{
				this.instance = instance;
			}
		}
	}
}
