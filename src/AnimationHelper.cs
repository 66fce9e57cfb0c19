using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays and kills the DOTweenAnimations of an object and its children by id.
/// </summary>
public static class AnimationHelper
{
	/// <summary>
	/// Restarts each animation with the id from its start; one that was killed is made again.
	/// </summary>
	public static void StartAllAnimationsInChildren(GameObject go, string id)
	{
		foreach (DOTweenAnimation animation in go.GetComponentsInChildren<DOTweenAnimation>())
		{
			if (animation.id != id)
			{
				continue;
			}
			if (animation.tween == null)
			{
				animation.CreateTween();
			}
			animation.tween.Restart();
		}
	}

	public static void KillDOTweenAnimationsInChildren(GameObject go)
	{
		foreach (DOTweenAnimation animation in go.GetComponentsInChildren<DOTweenAnimation>())
		{
			Kill(animation);
		}
	}

	public static void KillDOTweenAnimationsInChildren(GameObject go, string id)
	{
		KillDOTweenAnimationsInChildren(go, new List<string>() { id });
	}

	public static void KillDOTweenAnimationsInChildren(GameObject go, List<string> ids)
	{
		foreach (DOTweenAnimation animation in go.GetComponentsInChildren<DOTweenAnimation>())
		{
			if (ids.Contains(animation.id))
			{
				Kill(animation);
			}
		}
	}

	private static void Kill(DOTweenAnimation animation)
	{
		if (animation.tween != null)
		{
			animation.tween.Kill();
		}
	}
}
