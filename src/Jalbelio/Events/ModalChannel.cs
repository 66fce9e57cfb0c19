using Jalbelio.Modals;

namespace Jalbelio.Events
{
	/// <summary>
	/// What a modal's IModalEventListener components are told, in order: Attach, Show, Enter,
	/// InAnimationFinished; on Finish: Exit, OutAnimationFinished, Hide, Detach. TouchClose comes
	/// from the close button or the back key.
	/// </summary>
	public class ModalChannel : GameEvent
	{
		public class AtModalAttach
		{
			public ModalViewModel modalViewModel;

			public AtModalAttach(ModalViewModel modalViewModel)
			{
				this.modalViewModel = modalViewModel;
			}
		}

		public class AtModalShow { }

		public class AtModalClickOverlay { }

		public class AtModalTouchClose
		{
			public bool isBackButton;

			public AtModalTouchClose(bool isBackButton)
			{
				this.isBackButton = isBackButton;
			}
		}

		public class AtModalHide { }

		public class AtModalDetach { }

		public class AtModalEnter { }

		public class AtModalExit { }

		public class AtModalInAnimationFinished { }

		public class AtModalOutAnimationFinished { }
	}
}
