/*
 * Handles the transition from "TournamentWinTransitionNode" to "LeaderboardWinNode": on exit, each
 * shared element moves under the target's canvas, and entering does nothing.
 */
using UnityEngine;
using AlraVex;

[System.Serializable]
public class NodeTransitionTWinToLWin : NodeTransition
{
    public NodeTransitionTWinToLWin () : base ("TournamentWinTransitionNode", "LeaderboardWinNode")
    {
    }

    protected override void StartExitAnimationElement (NodeTransitionCommonElement fromElement, NodeTransitionCommonElement toElement)
	{
        // Reparents to the GameObject of the nearest Canvas above the target element.
        fromElement.transform.SetParent(toElement.transform.GetComponentInParent<Canvas>().gameObject.transform);
	}

    protected override void StartEnterAnimationElement (NodeTransitionCommonElement fromElement, NodeTransitionCommonElement toElement)
    {
    }
}
