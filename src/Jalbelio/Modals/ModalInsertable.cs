using UnityEngine;

namespace Jalbelio.Modals
{
	/// <summary>
	/// On a modal prefab's root: the modal goes into an open Slot that carries one of these labels,
	/// and onto its screen's layer when none does.
	/// </summary>
	public class ModalInsertable : MonoBehaviour
	{
		public string[] labels = new string[0];
	}
}
