using System;
using DG.Tweening;
using Jalbelio.Base;
using Jalbelio.Events;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// A player's ready toggle on a start ribbon. It stays off until the ribbon's IN animation
	/// (inAnimation, which needs hasOnComplete), started by StartGameModalAnimationIn, has ended;
	/// then AtShow runs. Each press reports the toggled state through OnReadyButtonPressed.
	/// </summary>
	public class VersusPlayerReadyButton : MHBehaviour
	{
		public event Action<bool> OnReadyButtonPressed;

		public UnityEvent AtShow = new UnityEvent();

		public DOTweenAnimation inAnimation;

		private Toggle toggle;

		void Awake()
		{
			toggle = GetComponent<Toggle>();
			toggle.interactable = false;
			toggle.onValueChanged.AddListener(Pressed);
			// Published right after the ribbons are attached, before their Start.
			EventBus.Instance.AddListener<GameVersusChannel.StartGameModalAnimationIn>(this, AtStartGameModalAnimationIn);
		}

		private void AtStartGameModalAnimationIn(GameVersusChannel.StartGameModalAnimationIn e)
		{
			EventBus.Instance.RemoveListener<GameVersusChannel.StartGameModalAnimationIn>(this, AtStartGameModalAnimationIn);
			inAnimation.onComplete.AddListener(Shown);
			inAnimation.tween.Restart();
		}

		private void Shown()
		{
			toggle.interactable = true;
			AtShow.Invoke();
		}

		private void Pressed(bool isOn)
		{
			if (OnReadyButtonPressed != null)
			{
				OnReadyButtonPressed(isOn);
			}
		}

		void OnDestroy()
		{
			EventBus.Instance.RemoveAllListeners(this);
		}
	}
}
