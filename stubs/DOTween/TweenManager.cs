// Stand-in for DOTween (DG.Tweening): the one list of live tweens, advanced once a frame from
// PlayerLoop.Tick with the scaled Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	internal static class TweenManager
	{
		// Every tween that is not killed and not nested in a sequence, playing or paused.
		internal static readonly List<Tween> tweens = new List<Tween>();

		static TweenManager()
		{
			PlayerLoop.Tick += Update;
			PlayerLoop.Cleared += tweens.Clear;
		}

		internal static void Add(Tween t) { tweens.Add(t); }

		static void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in tweens.ToArray())
				if (t.active && t.isPlaying) t.Advance(dt);
		}

		/// <summary>Runs act on each live tween with that target (and that id, when id is not null).</summary>
		internal static void ForEach(object target, string id, Action<Tween> act)
		{
			foreach (Tween t in tweens.ToArray())
				if (t.active && ReferenceEquals(t.target, target) && (id == null || t.id == id)) act(t);
		}

		/// <summary>Runs a callback as DOTween's safe mode does: an error is logged and the tweens go on.</summary>
		internal static void Invoke(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogWarning("An error inside a tween callback was taken care of: " + e); }
		}
	}
}
