// Stand-in for DOTween (DG.Tweening): a tweener drives one value from its start to its end value
// through a getter and a setter. The start is read when it first moves (or at once for From), a
// relative end is added to the start, and the eased value is set each frame. As in DOTween's safe
// mode, a setter that fails (its target gone) kills the tween quietly.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public abstract class Tweener : Tween
	{
		internal float duration;
		internal override float Duration { get { return duration; } }

		/// <summary>Makes it a FROM tween: the target jumps to the end value (start + end when relative) and tweens back.</summary>
		internal abstract void From(bool relative);
	}
}

namespace DG.Tweening.Core
{
	internal sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		/// <summary>Adjusts a non-relative end value to its start (the shortest way of a rotation).</summary>
		internal Func<T, T, T> fixEnd;
		T startValue, endValue;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
			this.add = add;
		}

		internal override void Startup()
		{
			base.Startup();
			startValue = getter();
			if (isRelative) endValue = add(startValue, endValue);
			else if (fixEnd != null) endValue = fixEnd(startValue, endValue);
		}

		internal override void From(bool relative)
		{
			base.Startup();
			T current = getter();
			startValue = relative ? add(current, endValue) : endValue;
			endValue = current;
			Set(startValue);
		}

		internal override void ApplyPosition(float position, int loop)
		{
			if (loopType == LoopType.Yoyo && loop % 2 == 1) position = duration - position;
			float t = duration > 0 ? EaseManager.Evaluate(ease, position / duration) : 1f;
			Set(lerp(startValue, endValue, t));
		}

		void Set(T value)
		{
			try { setter(value); }
			catch (Exception) { Kill(); }
		}
	}
}
