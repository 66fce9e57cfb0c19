/*
 * Handles the transition from "TournamentTreeNode" to "GameStartNode": on exit, each shared
 * element moves under the target's canvas, starts glowing, and tweens to the target's world
 * position over two seconds. It then becomes a child of the target element. Entering does nothing.
 */
using UnityEngine;
using DG.Tweening;
using AlraVex;


[System.Serializable]
public class NodeTransitionTreeToStart : NodeTransition
{
    public NodeTransitionTreeToStart () : base ("TournamentTreeNode", "GameStartNode")
    {
    }

    protected override void StartExitAnimationElement (NodeTransitionCommonElement fromElement, NodeTransitionCommonElement toElement)
	{
        fromElement.transform.SetParent(toElement.transform.GetComponentInParent<Canvas>().gameObject.transform);
        fromElement.GetComponent<AvatarView>().SetGlow(true);

        // Appended steps run in order, so the callback fires only after the move finishes.
        Sequence seq = DOTween.Sequence();
        seq.Append(fromElement.gameObject.transform.DOMove(toElement.transform.position, 2F));
        seq.AppendCallback(() =>
        {
            // Skips reparenting if the source element was destroyed during the tween.
            if (fromElement != null)
                fromElement.transform.SetParent(toElement.transform);
        });
        seq.Play();
	}

    protected override void StartEnterAnimationElement (NodeTransitionCommonElement fromElement, NodeTransitionCommonElement toElement)
    {
    }
}
