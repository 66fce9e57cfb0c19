/*
 * Two-state toggle flipped by a touch or by the end of a drag, both through ChangeState.
 * ChangeState flips the state and publishes a click sound. It then either fires an animator
 * trigger in the children or swaps the ON and OFF images, and invokes onValueChanged with the new
 * state. While animating is set, further flips are ignored until an animation event calls
 * AnimationFinished. SetValue applies a state with neither sound nor onValueChanged.
 */
using System;
using Jalbelio.Events;
using UnityEngine;
using UnityEngine.UI;
using Jalbelio.MHInput;

namespace Jalbelio.UI
{
	[System.Serializable]
	public class DraggableToggleValueChangedEvent : UnityEngine.Events.UnityEvent<bool>
	{

	}

	public class DraggableToggle : SmarterDragAndTouch
	{
		protected bool state = true;

		protected bool animating = false;

		public bool hasAnimation = true;
		public string toggleOnAnimationTriggerName = "ToggleON";
		public string toggleOffAnimationTriggerName = "ToggleOFF";

		public Image toggleImageON;
		public Image toggleImageOFF;

		public DraggableToggleValueChangedEvent onValueChanged;

		protected override void AtTouch( MHPointerEventData e) {
			ChangeState ();
		}

		protected override void AtBeginDrag( MHPointerEventData e)	{}
		protected override void AtDrag( MHPointerEventData e)	{}
		protected override bool AtEndDrag( MHPointerEventData e, bool isShortSwipe )	{
			ChangeState ();

			return true;
		}

		protected void ChangeState() {

			// Without animation the flag is never set, so flips are never blocked. With animation,
			// the toggle stays locked until AnimationFinished runs.
			if (hasAnimation && animating) {
				return;
			}

			state = !state;

			eventBus.Publish<SoundChannel.ButtonClickSoundEvent>( new SoundChannel.ButtonClickSoundEvent () );

			if( hasAnimation ) {
				animating = true;

				var animToggle = state ? toggleOnAnimationTriggerName : toggleOffAnimationTriggerName;
				AnimationHelper.StartAllAnimationsInChildren (gameObject, animToggle);
			} else {
				toggleImageON.enabled = state;
				toggleImageOFF.enabled = !state;
			}


			if (onValueChanged != null) {
				onValueChanged.Invoke (state);
			}
		}

		/// <summary>
		/// Animation event
		/// </summary>
		public void AnimationFinished() {
			animating = false;
		}

		/// <summary>
		/// Sets the toggle state, maintenances animation states.
		/// </summary>
		/// <param name="value">If set to <c>true</c> value.</param>
		public void SetValue(bool value) {
			this.state = value;

			// Starts the trigger without setting animating, so touches during this animation still
			// flip the toggle.
			if (hasAnimation) {
				var animToggle = state ? toggleOnAnimationTriggerName : toggleOffAnimationTriggerName;
				AnimationHelper.StartAllAnimationsInChildren (gameObject, animToggle);
			} else {
				toggleImageON.enabled = state;
				toggleImageOFF.enabled = !state;
			}
				


		}
	}
}
