using UnityEngine;

namespace AlraVex
{
	/// <summary>
	/// An element that two nodes' modals share, matched by its id, which a NodeTransition animates
	/// from the modal being left to the modal entered.
	/// </summary>
	public class NodeTransitionCommonElement : MonoBehaviour
	{
		public string id;
	}
}
