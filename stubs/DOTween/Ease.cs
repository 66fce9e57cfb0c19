// Stand-in for DOTween (DG.Tweening): the ease, loop and rotate-mode enums, and the ease formulas
// (Robert Penner's, with DOTween's defaults: overshoot 1.70158, elastic period 0.3 of the duration).
using System;

namespace DG.Tweening
{
	/// <summary>
	/// DOTween's Ease also starts with Unset and has the Flash eases, so this stub lacks those and
	/// its numeric values differ from DOTween's.
	/// </summary>
	public enum Ease
	{
		Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	/// <summary>
	/// DOTween's LoopType also has Incremental, which this stub lacks.
	/// </summary>
	public enum LoopType { Restart, Yoyo }

	/// <summary>
	/// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which this stub lacks.
	/// </summary>
	public enum RotateMode { Fast, FastBeyond360 }
}

namespace DG.Tweening.Core
{
	internal static class EaseManager
	{
		/// <summary>
		/// Fixed in this stub, unlike DOTween, where SetEase can pass another overshoot or
		/// amplitude and period for each tween.
		/// </summary>
		const double Overshoot = 1.70158;
		const double TwoPi = Math.PI * 2;

		/// <summary>Eased progress for t in 0..1.</summary>
		internal static float Evaluate(Ease ease, float time)
		{
			double t = time;
			switch (ease)
			{
				case Ease.Linear: return time;
				case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
				case Ease.InQuad: return (float)(t * t);
				case Ease.OutQuad: return (float)(-t * (t - 2));
				case Ease.InOutQuad: return (float)(t < 0.5 ? 2 * t * t : -1 + (4 - 2 * t) * t);
				case Ease.InCubic: return (float)(t * t * t);
				case Ease.OutCubic: t -= 1; return (float)(t * t * t + 1);
				case Ease.InOutCubic: return (float)(t < 0.5 ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1);
				case Ease.InQuart: return (float)(t * t * t * t);
				case Ease.OutQuart: t -= 1; return (float)(1 - t * t * t * t);
				case Ease.InOutQuart: if (t < 0.5) return (float)(8 * t * t * t * t); t -= 1; return (float)(1 - 8 * t * t * t * t);
				case Ease.InQuint: return (float)(t * t * t * t * t);
				case Ease.OutQuint: t -= 1; return (float)(t * t * t * t * t + 1);
				case Ease.InOutQuint: if (t < 0.5) return (float)(16 * t * t * t * t * t); t -= 1; return (float)(1 + 16 * t * t * t * t * t);
				case Ease.InExpo: return t == 0 ? 0f : (float)Math.Pow(2, 10 * (t - 1));
				case Ease.OutExpo: return t == 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
				case Ease.InOutExpo:
					if (t == 0 || t == 1) return time;
					return (float)(t < 0.5 ? 0.5 * Math.Pow(2, 20 * t - 10) : 1 - 0.5 * Math.Pow(2, -20 * t + 10));
				case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
				case Ease.OutCirc: t -= 1; return (float)Math.Sqrt(1 - t * t);
				case Ease.InOutCirc:
					return (float)(t < 0.5 ? 0.5 * (1 - Math.Sqrt(1 - 4 * t * t)) : 0.5 * (Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1));
				case Ease.InElastic:
				{
					if (t == 0 || t == 1) return time;
					double p = 0.3, s = p / TwoPi * Math.Asin(1 / Overshoot);
					t -= 1;
					return (float)(-(Overshoot * Math.Pow(2, 10 * t) * Math.Sin((t - s) * TwoPi / p)));
				}
				case Ease.OutElastic:
				{
					if (t == 0 || t == 1) return time;
					double p = 0.3, s = p / TwoPi * Math.Asin(1 / Overshoot);
					return (float)(Overshoot * Math.Pow(2, -10 * t) * Math.Sin((t - s) * TwoPi / p) + 1);
				}
				case Ease.InOutElastic:
				{
					if (t == 0 || t == 1) return time;
					double p = 0.3 * 1.5, s = p / TwoPi * Math.Asin(1 / Overshoot);
					t = t * 2 - 1;
					if (t < 0) return (float)(-0.5 * (Overshoot * Math.Pow(2, 10 * t) * Math.Sin((t - s) * TwoPi / p)));
					return (float)(Overshoot * Math.Pow(2, -10 * t) * Math.Sin((t - s) * TwoPi / p) * 0.5 + 1);
				}
				case Ease.InBack: return (float)(t * t * ((Overshoot + 1) * t - Overshoot));
				case Ease.OutBack: t -= 1; return (float)(t * t * ((Overshoot + 1) * t + Overshoot) + 1);
				case Ease.InOutBack:
				{
					double s = Overshoot * 1.525;
					t *= 2;
					if (t < 1) return (float)(0.5 * (t * t * ((s + 1) * t - s)));
					t -= 2;
					return (float)(0.5 * (t * t * ((s + 1) * t + s) + 2));
				}
				case Ease.InBounce: return 1f - OutBounce(1 - t);
				case Ease.OutBounce: return OutBounce(t);
				case Ease.InOutBounce: return t < 0.5 ? (1f - OutBounce(1 - 2 * t)) * 0.5f : OutBounce(2 * t - 1) * 0.5f + 0.5f;
			}
			return time;
		}

		static float OutBounce(double t)
		{
			if (t < 1 / 2.75) return (float)(7.5625 * t * t);
			if (t < 2 / 2.75) { t -= 1.5 / 2.75; return (float)(7.5625 * t * t + 0.75); }
			if (t < 2.5 / 2.75) { t -= 2.25 / 2.75; return (float)(7.5625 * t * t + 0.9375); }
			t -= 2.625 / 2.75;
			return (float)(7.5625 * t * t + 0.984375);
		}
	}
}
