// Stand-in for DOTween (DG.Tweening): a sequence of timed children. Appended tweens leave the
// manager and are moved by the sequence; callbacks fire once when the sequence passes their time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
	/// <summary>
	/// DOTween's Sequence also offers Insert, Join, Prepend and other members that this stub lacks.
	/// </summary>
	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float start;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		readonly List<Item> items = new List<Item>();
		float duration;
		int appliedLoop;

		internal override float Duration { get { return duration; } }

		public Sequence Append(Tween t)
		{
			TweenManager.tweens.Remove(t);
			t.parent = this;
			t.isPlaying = false;
			items.Add(new Item { start = duration + t.delay, tween = t });
			duration += t.delay + t.FullDuration;
			t.delay = 0;
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			items.Add(new Item { start = duration, callback = callback });
			return this;
		}

		internal override void ApplyPosition(float position, int loop)
		{
			if (loop != appliedLoop)
			{
				RewindChildren();
				appliedLoop = loop;
			}
			foreach (Item item in items)
			{
				if (item.start > position) continue;
				if (item.tween != null)
				{
					if (item.tween.active && !item.tween.isComplete)
						item.tween.Goto(Math.Min(position - item.start, item.tween.FullDuration), true);
				}
				else if (!item.fired)
				{
					item.fired = true;
					TweenManager.Invoke(item.callback);
				}
				if (!active) return;
			}
		}

		void RewindChildren()
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (items[i].tween != null) { if (items[i].tween.active && items[i].tween.startupDone) items[i].tween.Rewind(true); }
				else items[i].fired = false;
			}
		}

		internal override void Rewind(bool includeDelay)
		{
			isPlaying = false;
			isComplete = false;
			if (includeDelay) elapsedDelay = 0;
			startupDone = true;
			elapsed = 0;
			completedLoops = 0;
			appliedLoop = 0;
			RewindChildren();
		}

		internal override void OnKilled()
		{
			foreach (Item item in items)
				if (item.tween != null) item.tween.active = false;
		}
	}
}
