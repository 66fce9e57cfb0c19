using Jalbelio.Events;

namespace Jalbelio.Modals
{
	/// <summary>
	/// A component of a modal prefab that hears what happens to its modal.
	/// </summary>
	public interface IModalEventListener
	{
		void AtModalAttach(ModalChannel.AtModalAttach e);

		void AtModalShow(ModalChannel.AtModalShow e);

		void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e);

		void AtModalClickClose(ModalChannel.AtModalTouchClose e);

		void AtModalHide(ModalChannel.AtModalHide e);

		void AtModalDetach(ModalChannel.AtModalDetach e);

		void AtModalEnter(ModalChannel.AtModalEnter e);

		void AtModalExit(ModalChannel.AtModalExit e);

		void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e);

		void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e);
	}
}
