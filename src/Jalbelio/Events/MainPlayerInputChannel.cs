/*
 * Event classes for the main player's input, each carrying only what its gesture needs: a
 * direction for Move and Swipe, a button state for Submit and Button, a raw and a normalized
 * vector for Drag, and nothing for Cancel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Jalbelio.MHInput;

namespace Jalbelio.Events
{
	/// <summary>
	/// The main player's input, published on a dashboard controller's own bus.
	/// </summary>
	public class MainPlayerInputChannel : GameEvent
	{
		public class Move : MainPlayerInputChannel
		{
			public MoveDirection direction;
			public Move(MoveDirection direction) { this.direction = direction; }
		}

		public class Submit : MainPlayerInputChannel
		{
			public ButtonState buttonState;
			public Submit(ButtonState buttonState) { this.buttonState = buttonState; }
		}

		public class Cancel : MainPlayerInputChannel
		{
		}

		public class Swipe : MainPlayerInputChannel
		{
			public MoveDirection direction;
			public Swipe(MoveDirection direction) { this.direction = direction; }
		}

		public class Drag : MainPlayerInputChannel
		{
			public Vector2 direction;
			/// <summary>
			/// Drag carries both vectors, so a listener can read the length of the drag from
			/// direction and its heading from normalizedDirection.
			/// </summary>
			public Vector2 normalizedDirection;
			public Drag(Vector2 direction, Vector2 normalizedDirection) { this.direction = direction; this.normalizedDirection = normalizedDirection; }
		}

		public class Button : MainPlayerInputChannel
		{
			/// <summary>
			/// The key is named as text, not as a KeyCode value.
			/// </summary>
			public string keyCode;
			public ButtonState buttonState;
			public Button(string keyCode, ButtonState buttonState) { this.keyCode = keyCode; this.buttonState = buttonState; }
		}
	}
}
