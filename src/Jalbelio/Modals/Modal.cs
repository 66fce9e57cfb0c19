using Jalbelio.Navigation;

namespace Jalbelio.Modals
{
	/// <summary>
	/// An open screen: its key, node and arguments, the flow sequence it belongs to, and its modal
	/// view while it has one.
	/// </summary>
	public class Modal
	{
		public readonly MHScreen screen;
		public readonly Node node;
		public readonly object args;
		public ModalViewModel view;
		internal readonly Manager.Sequence sequence;
		internal MHScreen continuation;
		internal bool finishing;

		internal Modal(MHScreen screen, Node node, object args, Manager.Sequence sequence)
		{
			this.screen = screen;
			this.node = node;
			this.args = args;
			this.sequence = sequence;
		}
	}
}
