using UnityEngine;
using UnityEngine.UI;
using Jalbelio.Events;
using Jalbelio.Navigation;

namespace Jalbelio.Modals
{
	/// <summary>
	/// The root of an open modal. It passes the close button and the back key to its listeners as
	/// AtModalTouchClose (the back key only reaches the top modal), and Finish closes it.
	/// </summary>
	public class ModalViewModel : MonoBehaviour
	{
		public Button closeButton;
		public Node node;
		public GameObject myContentGO;
		internal Modal modal;

		private static int backKeyFrame = -1;

		void Awake()
		{
			if (closeButton != null)
			{
				closeButton.gameObject.SetActive(false);
				closeButton.onClick.AddListener(() => TouchClose(false));
			}
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && backKeyFrame != Time.frameCount && Manager.Instance.TopModal() == this)
			{
				backKeyFrame = Time.frameCount;
				TouchClose(true);
			}
		}

		public void ShowCloseButton()
		{
			if (closeButton != null)
			{
				closeButton.gameObject.SetActive(true);
			}
		}

		public void Finish()
		{
			Manager.Instance.FinishModal(modal);
		}

		private void TouchClose(bool isBackButton)
		{
			ModalChannel.AtModalTouchClose e = new ModalChannel.AtModalTouchClose(isBackButton);
			foreach (IModalEventListener listener in Listeners())
			{
				listener.AtModalClickClose(e);
			}
		}

		internal IModalEventListener[] Listeners()
		{
			return GetComponentsInChildren<IModalEventListener>(true);
		}
	}
}
