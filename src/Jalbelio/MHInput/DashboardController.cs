/*
 * Turns device input into messages on a per-instance event bus. The base class creates the bus on
 * first use and offers helpers that publish Move, Submit, Cancel, Swipe, Drag and Button messages;
 * ButtonEvent also hands each button state to IButtonHandler components. Awake enables the
 * component according to ShouldActivate. The generic subclass polls every frame: the
 * Horizontal/Vertical axes or the left stick yield a Move when the direction changes. Its four
 * face buttons feed ButtonPressTimers whose states become Button messages, plus Submit for button
 * 0 and Cancel on the release of button 1.
 */
using Jalbelio.Base;
using UnityEngine;
using Jalbelio.Events;
using UnityEngine.EventSystems;

namespace Jalbelio.MHInput
{
	public class DashboardControllerBase : MHBehaviour
	{
		private const string TAG = "DashboardControllerBase";

		protected IEventBus dashboardBus;

		public IEventBus DashboardBus {
			get {
				// The bus is created on first access and named for debugging; later reads reuse
				// the same bus.
				if (dashboardBus == null) {
					dashboardBus = Jalbelio.Events.EventBus.BusFactory ();
					dashboardBus.SetNameForDebug (TAG);
				}
				return dashboardBus;
			}
		}


		void Awake() {
			// A false result disables the component, so Unity stops calling its Update.
			enabled = ShouldActivate ();
		}

		protected virtual void Process() { }

		protected virtual bool ShouldActivate() {
			return true;
		}


		protected void Move(MoveDirection direction) {
			if (enabledLogging) {
				Logger.Info ("DashboardControllerBase Move " + direction.ToString ());
			}

			DashboardBus.Publish<MainPlayerInputChannel.Move> ( new MainPlayerInputChannel.Move(direction) );
		}

		protected void Submit(ButtonState buttonState, string keyCode = "None") {
			DashboardBus.Publish<MainPlayerInputChannel.Submit> ( new MainPlayerInputChannel.Submit(buttonState) );
		}

		protected void Cancel() {
			this.Log (TAG, "Cancel");
			DashboardBus.Publish<MainPlayerInputChannel.Cancel> (new MainPlayerInputChannel.Cancel()); 
		}

		protected void Swipe(MoveDirection direction) {
			this.Log (TAG, "Swipe " + direction);
			DashboardBus.Publish<MainPlayerInputChannel.Swipe> ( new MainPlayerInputChannel.Swipe(direction) );
		}

		protected void Drag(Vector2 direction, Vector2 normalizedDirecion) {
			this.Log (TAG, "Drag dir:" + direction + " normDir: " + normalizedDirecion);
			DashboardBus.Publish<MainPlayerInputChannel.Drag> ( new MainPlayerInputChannel.Drag(direction, normalizedDirecion) );
		}

		protected void ButtonEvent(ButtonState buttonState, string keyCode) {
			this.Log (TAG, "Button " + keyCode + " " + buttonState);
			// The handlers are looked up on the object the EventSystem currently has selected, for
			// example a ButtonFillBackground.
			DashboardBus.Publish<MainPlayerInputChannel.Button> ( new MainPlayerInputChannel.Button( keyCode, buttonState ) );
			// Handed on to the selected object's IButtonHandler components, as Unity's event system does.
			ExecuteEvents.Execute<IButtonHandler> (EventSystem.current.currentSelectedGameObject, new ButtonEventData (EventSystem.current, buttonState, keyCode), (handler, data) => handler.OnButton ((ButtonEventData)data));
		}
	}


	public class DashboardControllerGenericController : DashboardControllerBase {

		protected bool connected = false;
		protected string controllerName = string.Empty;

		/// <summary>
		/// A release within tapMaxTime of the press is a click, one after longPressMinTime a long click;
		/// releases closer than throttleTime to the last one are dropped.
		/// </summary>
		public float tapMaxTime = .3f;
		public float longPressMinTime = 1f;
		public float throttleTime = .2f;

		MoveDirection lastDirection = MoveDirection.None;
		/// <summary>
		/// Filled lazily on the first ProcessButtons call, with one ButtonPressTimer per key. With
		/// the defaults, a release 0.25 s after the press gives OnClick then OnRelease. A release
		/// at 0.6 s gives only OnRelease, and one at 1.2 s gives OnLongClick then OnRelease.
		/// </summary>
		System.Collections.Generic.Dictionary<KeyCode, ButtonPressTimer> buttonTimers;

		protected override bool ShouldActivate()
		{
			// Runs from Awake, so the list of connected controllers is read when the component
			// wakes.
			CheckController ();
			return true;
		}

		void Update() {
			Process ();
		}

		/// <summary>
		/// Runs every frame from Update: the stick publishes Move, the face buttons their button events.
		/// </summary>
		protected override void Process() {
			ProcessAxis ();
			ProcessDpad ();
			ProcessButtons ();
		}

		/// <summary>
		/// Button 0 is submit and button 1 cancel; each of the four face buttons is timed by its own
		/// ButtonPressTimer.
		/// </summary>
		void ProcessButtons() {
			if (buttonTimers == null) {
				buttonTimers = new System.Collections.Generic.Dictionary<KeyCode, ButtonPressTimer> ();
				// Joystick1Button0 to Joystick1Button3 are consecutive KeyCode values, so this
				// makes four timers, each named by its KeyCode string.
				for (KeyCode key = KeyCode.Joystick1Button0; key <= KeyCode.Joystick1Button3; key++) {
					buttonTimers [key] = new ButtonPressTimer (key.ToString (), OnButtonTimer);
				}
			}
			foreach (var pair in buttonTimers) {
				if (Input.GetKeyDown (pair.Key)) { pair.Value.Pressed (); }
				if (Input.GetKeyUp (pair.Key)) { pair.Value.Released (tapMaxTime, longPressMinTime, throttleTime); }
			}
			// Cancel is published on each release of button 1, whatever that button's timer
			// decides about throttling.
			if (Input.GetKeyUp (KeyCode.Joystick1Button1)) { Cancel (); }
		}

		void OnButtonTimer(ButtonState buttonState, string keyCode) {
			// Key names are compared as strings, so only button 0 adds Submit. Every state from
			// every timer, OnPress included, also goes to ButtonEvent.
			if (keyCode == KeyCode.Joystick1Button0.ToString ()) { Submit (buttonState, keyCode); }
			ButtonEvent (buttonState, keyCode);
		}

		/// <summary>
		/// The direction of the larger axis past half way, else None.
		/// </summary>
		static MoveDirection StickDirection(float horizontal, float vertical) {
			// Example: (0.3, -0.8) passes the 0.5 threshold, and the vertical axis is larger and
			// negative, so the result is Down. A tie such as (0.6, 0.6) goes to the horizontal
			// axis, giving Right.
			if (Mathf.Max (Mathf.Abs (horizontal), Mathf.Abs (vertical)) < .5f) { return MoveDirection.None; }
			if (Mathf.Abs (horizontal) >= Mathf.Abs (vertical)) { return horizontal > 0 ? MoveDirection.Right : MoveDirection.Left; }
			return vertical > 0 ? MoveDirection.Up : MoveDirection.Down;
		}

		void CheckController() {
			string[] connectedControllers = Input.GetJoystickNames ();

			if (connectedControllers != null && connectedControllers.Length > 0) {
				if(enabledLogging) { Logger.Info("Found " + connectedControllers.Length + " controllers");}
			} else {
				if(enabledLogging) { Logger.Info("Found no controllers"); }
			}



			if (connected == false && connectedControllers != null && connectedControllers.Length > 0) {
				connected = true;
				controllerName = connectedControllers [0];

				if(enabledLogging) { Logger.Info("Controller connected " + controllerName); }
			} else if(connected == true && connectedControllers.Length == 0) {
				connected = false;
				if(enabledLogging) { Logger.Info("Controller disconnected " + controllerName);}
			}

		}

		/// <summary>
		/// These are legacy Input Manager axes. Unity throws an ArgumentException if "LeftStickX"
		/// or "LeftStickY" is not defined there. A stick pushed to a new direction publishes one Move.
		/// </summary>
		void ProcessAxis() {
			float vertical = Input.GetAxis ("Vertical");
			float horizontal = Input.GetAxis ("Horizontal");

			if (vertical != 0 && enabledLogging) { Logger.Info ("vertical = " + vertical); }
			if (horizontal != 0 && enabledLogging) { Logger.Info ("horizontal = " + horizontal );}
			// The Horizontal and Vertical axes take priority; the left stick's direction is used
			// only when they give None.
			MoveDirection direction = StickDirection (horizontal, vertical);
		

			horizontal = Input.GetAxis ("LeftStickX");
			vertical = Input.GetAxis ("LeftStickY");
			if (vertical != 0 && enabledLogging) { Logger.Info ("vertical = " + vertical); }
			if (horizontal != 0 && enabledLogging) { Logger.Info ("horizontal = " + horizontal); }

			if (direction == MoveDirection.None) { direction = StickDirection (horizontal, vertical); }
			// Move fires only on a change to a direction other than None. For example, Right,
			// Right, None, Right publishes two Moves, because passing through None resets
			// lastDirection.
			if (direction != lastDirection && direction != MoveDirection.None) { Move (direction); }
			lastDirection = direction;
		}

		void ProcessDpad() {
			// The D-pad buttons only log; they publish nothing.
			if (Input.GetKeyUp (KeyCode.Joystick1Button4) && enabledLogging) { Logger.Info ("4 left dpad"); }
			if (Input.GetKeyUp (KeyCode.Joystick1Button5) && enabledLogging) { Logger.Info ("5 right dpad"); }
			if (Input.GetKeyUp (KeyCode.Joystick1Button6) && enabledLogging) { Logger.Info ("6 up dpad"); }
			if (Input.GetKeyUp (KeyCode.Joystick1Button7) && enabledLogging) { Logger.Info ("7 down dpad"); }
		}
	}
}
