using UnityEngine;
using Jalbelio.Navigation;

namespace AlraVex
{
	/// <summary>
	/// A transition from one node to another, named by the nodes' class names. When navigation
	/// attaches the second node's modal while the first node's modal is still on the scene, each
	/// common element of the first modal runs the exit animation (unless the first node ignores its
	/// exit transition) and the enter animation (unless the second ignores its enter transition) with
	/// the common element of the same id on the second modal. The flow registers its transitions with
	/// StickyChannel.RegisterTransition.
	/// </summary>
	[System.Serializable]
	public abstract class NodeTransition
	{
		public string fromNodeName;
		public string toNodeName;

		protected NodeTransition(string fromNodeName, string toNodeName)
		{
			this.fromNodeName = fromNodeName;
			this.toNodeName = toNodeName;
		}

		internal void Run(Node fromNode, GameObject fromModal, Node toNode, GameObject toModal)
		{
			if (fromNode.GetType().Name != fromNodeName || toNode.GetType().Name != toNodeName)
			{
				return;
			}
			NodeTransitionCommonElement[] toElements = toModal.GetComponentsInChildren<NodeTransitionCommonElement>(true);
			foreach (NodeTransitionCommonElement fromElement in fromModal.GetComponentsInChildren<NodeTransitionCommonElement>(true))
			{
				foreach (NodeTransitionCommonElement toElement in toElements)
				{
					if (fromElement.id != toElement.id)
					{
						continue;
					}
					if (!fromNode.IgnoresExitTransition)
					{
						StartExitAnimationElement(fromElement, toElement);
					}
					if (!toNode.IgnoresEnterTransition)
					{
						StartEnterAnimationElement(fromElement, toElement);
					}
				}
			}
		}

		protected abstract void StartExitAnimationElement(NodeTransitionCommonElement fromElement, NodeTransitionCommonElement toElement);

		protected abstract void StartEnterAnimationElement(NodeTransitionCommonElement fromElement, NodeTransitionCommonElement toElement);
	}
}
