using Jalbelio.Base;
using Jalbelio.Events;
using UnityEngine.UI;

namespace Jalbelio.Modals
{
	/// <summary>
	/// A plain modal: its text says what it is; Continue (its button, the close button or the back
	/// key) closes it.
	/// </summary>
	public class ContinueModal : MHBehaviour, IModalEventListener
	{
		public Text text;

		protected ModalViewModel myModalView;

		public virtual void AtModalAttach(ModalChannel.AtModalAttach e)
		{
			myModalView = e.modalViewModel;
		}

		public void AtModalShow(ModalChannel.AtModalShow e) {}

		public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e) {}

		public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
		{
			Continue();
		}

		public void AtModalHide(ModalChannel.AtModalHide e) {}

		public void AtModalDetach(ModalChannel.AtModalDetach e) {}

		public void AtModalEnter(ModalChannel.AtModalEnter e) {}

		public void AtModalExit(ModalChannel.AtModalExit e) {}

		public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e) {}

		public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e) {}

		public virtual void Continue()
		{
			myModalView.Finish();
		}
	}
}
