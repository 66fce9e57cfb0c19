using UnityEngine;
using Jalbelio.Modals;

namespace Jalbelio.Events
{
	/// <summary>
	/// Slots: AttachPrefab loads a feature's prefab into the Slot whose labels hold the slot name,
	/// under the given parent or else in the open modals, and runs the setup before Publish returns.
	/// </summary>
	public class SlotChannel : GameEvent
	{
		public delegate void CustomModalSetup(GameObject go);

		public class AttachPrefab
		{
			public string targetSlug;
			public string id;
			public string prefabResourceName;
			public CustomModalSetup customModalSetup;
			public GameObject parentThisGO;
			public bool useSafearea;

			public AttachPrefab(string targetSlug, string id, string prefabResourceName, CustomModalSetup customModalSetup = null, GameObject parentThisGO = null, bool useSafearea = false)
			{
				this.targetSlug = targetSlug;
				this.id = id;
				this.prefabResourceName = prefabResourceName;
				this.customModalSetup = customModalSetup;
				this.parentThisGO = parentThisGO;
				this.useSafearea = useSafearea;
			}
		}

		/// <summary>
		/// Loads a feature's prefab (targetSlug, id) into the Slot named slotName on a layer, making
		/// that slot on the layer when there is none, and runs the setup before Publish returns.
		/// </summary>
		public class ForceAttachGameObject
		{
			public string slotName;
			public Jalbelio.Navigation.Manager.ScreenType layer;
			public string targetSlug;
			public string id;
			public CustomModalSetup customModalSetup;

			public ForceAttachGameObject(string slotName, Jalbelio.Navigation.Manager.ScreenType layer, string targetSlug, string id, CustomModalSetup customModalSetup)
			{
				this.slotName = slotName;
				this.layer = layer;
				this.targetSlug = targetSlug;
				this.id = id;
				this.customModalSetup = customModalSetup;
			}
		}

		/// <summary>
		/// The top modal changed; modalVM is the new top, or null when none is open.
		/// </summary>
		public class CurrentModalChanged
		{
			public ModalViewModel modalVM;

			public CurrentModalChanged(ModalViewModel modalVM)
			{
				this.modalVM = modalVM;
			}
		}
	}
}
