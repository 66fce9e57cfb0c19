/*
 * Turns press and release calls for one key into ButtonState events, delivered to its callback
 * together with the key name. Pressed records the time and fires OnPress. Released classifies the
 * hold and fires OnClick or OnLongClick, then OnRelease.
 */
using UnityEngine;

namespace Jalbelio.MHInput
{
	public class ButtonPressTimer
	{
		private float timeStarted;
		private string keyCode = "None";

		public delegate void OnButtonEvent(ButtonState buttonState, string keyCode);

		public event OnButtonEvent callback;

		public ButtonPressTimer(string keyCode, OnButtonEvent callback)
		{
			this.keyCode = keyCode;
			timeStarted = Time.time;

			this.callback -= callback;
			this.callback += callback;
		}

		public void Pressed()
		{
			timeStarted = Time.time;
			FireCallback(ButtonState.OnPress);
		}

		private float lastClickTime;
		public void Released(float tapMaxValue, float longPressMinValue, float throttleTime = 0f)
		{
			bool shouldProcess = false;
			float timeReleased = Time.time;

			// Throttle button clicks
			if (lastClickTime == 0f) {
				shouldProcess = true;
			} else if ( (timeReleased - lastClickTime) >= throttleTime) {
				shouldProcess = true;
			}

			// A release within throttleTime of the last accepted one fires nothing, not even
			// OnRelease. For example, with a throttle of 0.2 and a release accepted at 5.0, a
			// release at 5.1 is dropped. The first release is accepted because lastClickTime
			// starts at 0.
			if (shouldProcess) {
				lastClickTime = timeReleased;

				// Tapped
				if (timeReleased - timeStarted <= tapMaxValue)
				{
					FireCallback(ButtonState.OnClick);
				}
				// Long Press
				else if ((timeReleased - timeStarted >= longPressMinValue ))
				{
					FireCallback(ButtonState.OnLongClick);
				}

				FireCallback(ButtonState.OnRelease);

			}
		}

		private void FireCallback(ButtonState buttonState)
		{
			if (callback != null)
			{
				callback(buttonState, keyCode);
			}
		}
	}
}
