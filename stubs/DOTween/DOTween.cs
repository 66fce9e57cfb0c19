// Stand-in for DOTween (DG.Tweening): the static entry points the game calls, DOTween.To and
// DOTween.Sequence. New tweens play at once, from the next PlayerLoop.Tick, with DOTween's
// default ease (OutQuad).
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}
	}
}
