// Stand-in for DOTween (DG.Tweening): the shortcut the game calls on a Transform (DOMove), and
// the value math the tweens of Unity types use.
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>Tweens the world position to endValue.</summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Tweener t = ToVector3(() => target.position, x => target.position = x, endValue, duration);
			t.target = target;
			return t;
		}

		internal static TweenerCore<Vector3> ToVector3(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3>(getter, setter, endValue, duration,
				(a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t),
				(a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z));
		}

		internal static TweenerCore<Vector2> ToVector2(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return new TweenerCore<Vector2>(getter, setter, endValue, duration,
				(a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t),
				(a, b) => new Vector2(a.x + b.x, a.y + b.y));
		}

		internal static TweenerCore<Color> ToColor(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new TweenerCore<Color>(getter, setter, endValue, duration,
				(a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
				(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
		}

		/// <summary>Euler angles tween; RotateMode.Fast takes the shortest way on each axis, as DOTween's DORotate.</summary>
		internal static TweenerCore<Vector3> Rotation(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
		{
			TweenerCore<Vector3> t = ToVector3(getter, setter, endValue, duration);
			if (mode == RotateMode.Fast)
				t.fixEnd = (s, e) => new Vector3(s.x + Shortest(e.x - s.x), s.y + Shortest(e.y - s.y), s.z + Shortest(e.z - s.z));
			return t;
		}

		static float Shortest(float change)
		{
			change %= 360f;
			if (change > 180f) change -= 360f;
			else if (change < -180f) change += 360f;
			return change;
		}
	}
}
