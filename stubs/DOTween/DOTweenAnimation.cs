// Stand-in for DOTween (DG.Tweening): DOTweenAnimation, the component DOTween Pro puts on prefab
// objects. Its serialized fields come from the prefab; it builds its tween in Awake (targeting its
// GameObject, paused) and plays it at Start when autoPlay is set. With hasOnStart / hasOnStepComplete
// / hasOnComplete, the UnityEvent of that name is invoked by the tween (listeners added later fire too).
// The DO* methods act as in DOTween: on every tween whose target is this GameObject (and whose id
// matches, for the ById ones).
//
// target: the component animated; when null (or of another type) the component of the type the
// animation needs is taken from target's GameObject, else from this GameObject:
//   Move          Transform.position (endValueV3; the engine stand-in gives every object a RectTransform
//                 whose anchoredPosition is a plain value, so the world position is what moves)
//   LocalMove     Transform.localPosition (endValueV3)
//   Rotate        Transform.eulerAngles (endValueV3, optionalRotationMode)
//   LocalRotate   Transform.localEulerAngles (endValueV3, optionalRotationMode)
//   Scale         Transform.localScale (endValueV3, or endValueFloat on all axes with optionalBool0)
//   Color         Graphic.color (endValueColor)
//   Fade          CanvasGroup.alpha, else Graphic.color's alpha (endValueFloat)
//   UIWidthHeight RectTransform.sizeDelta (endValueV2, or endValueFloat on both with optionalBool0)
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
	public enum DOTweenAnimationType
	{
		None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade, UIWidthHeight
	}
}

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public DOTweenAnimationType animationType;
		public Component target;
		public float duration = 1;
		public float delay;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		public bool autoPlay = true;
		public bool autoKill = true;
		public bool isRelative;
		public bool isFrom;
		public float endValueFloat;
		public Vector3 endValueV3;
		public Vector2 endValueV2;
		public Color endValueColor = new Color(1, 1, 1, 1);
		public bool optionalBool0;
		public RotateMode optionalRotationMode = RotateMode.Fast;

		public bool hasOnStart;
		public bool hasOnStepComplete;
		public bool hasOnComplete;
		public UnityEvent onStart = new UnityEvent();
		public UnityEvent onStepComplete = new UnityEvent();
		public UnityEvent onComplete = new UnityEvent();

		public Tween tween;

		void Awake()
		{
			CreateTween();
		}

		void Start()
		{
			if (autoPlay && tween != null) tween.Play();
		}

		void OnDestroy()
		{
			if (tween != null) tween.Kill();
			tween = null;
		}

		public void CreateTween()
		{
			Tweener t = null;
			switch (animationType)
			{
				case DOTweenAnimationType.Move:
					Transform tr = Find<Transform>();
					t = ShortcutExtensions.ToVector3(() => tr.position, x => tr.position = x, endValueV3, duration);
					break;
				case DOTweenAnimationType.LocalMove:
					Transform lm = Find<Transform>();
					t = ShortcutExtensions.ToVector3(() => lm.localPosition, x => lm.localPosition = x, endValueV3, duration);
					break;
				case DOTweenAnimationType.Rotate:
					Transform ro = Find<Transform>();
					t = ShortcutExtensions.Rotation(() => ro.eulerAngles, x => ro.eulerAngles = x, endValueV3, duration, optionalRotationMode);
					break;
				case DOTweenAnimationType.LocalRotate:
					Transform lr = Find<Transform>();
					t = ShortcutExtensions.Rotation(() => lr.localEulerAngles, x => lr.localEulerAngles = x, endValueV3, duration, optionalRotationMode);
					break;
				case DOTweenAnimationType.Scale:
					Transform sc = Find<Transform>();
					t = ShortcutExtensions.ToVector3(() => sc.localScale, x => sc.localScale = x, optionalBool0 ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);
					break;
				case DOTweenAnimationType.Color:
					Graphic co = Find<Graphic>();
					t = ShortcutExtensions.ToColor(() => co.color, x => co.color = x, endValueColor, duration);
					break;
				case DOTweenAnimationType.Fade:
					CanvasGroup cg = Find<CanvasGroup>();
					if (cg != null) t = DOTween.To(() => cg.alpha, x => cg.alpha = x, endValueFloat, duration);
					else
					{
						Graphic fa = Find<Graphic>();
						t = DOTween.To(() => fa.color.a, x => { Color c = fa.color; c.a = x; fa.color = c; }, endValueFloat, duration);
					}
					break;
				case DOTweenAnimationType.UIWidthHeight:
					RectTransform wh = Find<RectTransform>();
					t = ShortcutExtensions.ToVector2(() => wh.sizeDelta, x => wh.sizeDelta = x, optionalBool0 ? new Vector2(endValueFloat, endValueFloat) : endValueV2, duration);
					break;
			}
			if (t == null) return;

			if (isFrom) t.From(isRelative);
			else t.isRelative = isRelative;
			t.target = gameObject;
			t.delay = delay;
			t.loops = loops;
			t.loopType = loopType;
			t.autoKill = autoKill;
			t.onKill = () => tween = null;
			t.ease = easeType;
			if (!string.IsNullOrEmpty(id)) t.id = id;
			if (hasOnStart) t.onStart = () => onStart.Invoke();
			if (hasOnStepComplete) t.onStepComplete = () => onStepComplete.Invoke();
			if (hasOnComplete) t.onComplete = () => onComplete.Invoke();
			t.Pause();
			tween = t;
		}

		T Find<T>() where T : Component
		{
			if (target is T own) return own;
			return target != null ? target.GetComponent<T>() : GetComponent<T>();
		}

		public void DOPlay() { TweenManager.ForEach(gameObject, null, t => t.Play()); }

		public void DOPlayById(string id) { TweenManager.ForEach(gameObject, id, t => t.Play()); }

		public void DOPause() { TweenManager.ForEach(gameObject, null, t => t.Pause()); }

		public void DORestart() { TweenManager.ForEach(gameObject, null, t => t.Restart()); }

		public void DORestartById(string id) { TweenManager.ForEach(gameObject, id, t => t.Restart()); }

		public void DOComplete() { TweenManager.ForEach(gameObject, null, t => t.Complete()); }

		public void DOKill()
		{
			TweenManager.ForEach(gameObject, null, t => t.Kill());
			tween = null;
		}
	}
}
