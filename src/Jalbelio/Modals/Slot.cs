using UnityEngine;

namespace Jalbelio.Modals
{
	/// <summary>
	/// A place in a modal that prefabs are attached into, found by any of its labels.
	/// </summary>
	public class Slot : MonoBehaviour
	{
		public string[] labels = new string[0];

		public string[] GetLabels()
		{
			return labels;
		}
	}
}
