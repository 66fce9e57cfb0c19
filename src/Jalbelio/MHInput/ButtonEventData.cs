/*
 * Event payload carrying a button state and the name of the key that caused it; the two-argument
 * constructor sets that name to "None".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Jalbelio.Events;

namespace Jalbelio.MHInput
{
	public class ButtonEventData : BaseEventData
	{
		public string actionName;
		public ButtonState buttonState;

		public ButtonEventData (EventSystem eventSystem, ButtonState buttonState)
			: base (eventSystem)
		{
			this.actionName = "None";
			this.buttonState = buttonState;
		}

		public ButtonEventData (EventSystem eventSystem, ButtonState buttonState, string keyCode)
			: base (eventSystem)
		{
			this.actionName = keyCode;
			this.buttonState = buttonState;
		}
	}
}
