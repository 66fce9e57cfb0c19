/*
 * Drives the tournament program through player commands and checks how raw input becomes dashboard
 * events. Buttons give press, click, long-click and release events, and a quick second tap reports
 * no release. The stick gives one move for each new direction. Holding submit fills the selected
 * button. Channel events are heard on the dashboard's own bus, and navigation requests are
 * published on the shared instance.
 */
using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.MHInput;
using Jalbelio.Navigation;
using Player;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests.Framework
{
	public class InputTests
	{
		const string PlayButton = "ScreenLayer/MainMenu/Panel/play";

		public class EndGameMenu : MHScreen { public EndGameMenu() : base(false, Manager.ScreenType.Modal) { } }

		/// <summary>
		/// Every test begins after three seconds of player time, from the screen that holds
		/// PlayButton.
		/// </summary>
		static Play AtMenu()
		{
			return new Play("tournament").Wait(3);
		}

		/// <summary>
		/// Input channel events arrive on the bus of the controller on the Root object, not on
		/// EventBus.Instance.
		/// </summary>
		static IEventBus Dashboard()
		{
			return PlayerHost.Find("Root").GetComponent<DashboardControllerGenericController>().DashboardBus;
		}

		[Fact]
		public void HoldingSubmitOnTheSelectedPlayButtonFillsItsBackgroundAndReleasingClearsIt()
		{
			// With nothing selected yet, holding submit leaves the play button's fill at zero.
			Play play = AtMenu().Command("hold Joystick1Button0").Wait(1.5f);
			Assert.Contains(PlayButton + "/Fill  [fill 0.00]", play.Tree());

			play.Command("release Joystick1Button0").Command("select " + PlayButton).Command("hold Joystick1Button0").Wait(1.5f);
			Assert.Contains(PlayButton + "/Fill  [fill 1.00]", play.Tree());
			Assert.Contains(PlayButton + "  [button]  [selected]", play.Tree());

			play.Command("release Joystick1Button0").Wait(0.5f);
			Assert.Contains(PlayButton + "/Fill  [fill 0.00]", play.Tree());
		}

		[Fact]
		public void ButtonTimerToldTapLongPressAndPlainReleaseAndThrottlesQuickReleases()
		{
			Play play = AtMenu();
			List<string> events = new List<string>();
			Dashboard().AddListener<MainPlayerInputChannel.Button>(this, e => events.Add(e.keyCode + " " + e.buttonState));
			List<ButtonState> submits = new List<ButtonState>();
			Dashboard().AddListener<MainPlayerInputChannel.Submit>(this, e => submits.Add(e.buttonState));

			// A 0.1 s tap gives press, click and release. Button0 also publishes the same three
			// states as Submit.
			play.Command("hold Joystick1Button0").Wait(0.1f).Command("release Joystick1Button0").Wait(0.5f);
			Assert.Equal(new[] { "Joystick1Button0 OnPress", "Joystick1Button0 OnClick", "Joystick1Button0 OnRelease" }, events);
			Assert.Equal(new[] { ButtonState.OnPress, ButtonState.OnClick, ButtonState.OnRelease }, submits);

			events.Clear();
			// A 1.2 s hold gives a long click in place of a click.
			play.Command("hold Joystick1Button2").Wait(1.2f).Command("release Joystick1Button2").Wait(0.5f);
			Assert.Equal(new[] { "Joystick1Button2 OnPress", "Joystick1Button2 OnLongClick", "Joystick1Button2 OnRelease" }, events);

			events.Clear();
			// A 0.6 s hold gives neither a click nor a long click.
			play.Command("hold Joystick1Button2").Wait(0.6f).Command("release Joystick1Button2");
			Assert.Equal(new[] { "Joystick1Button2 OnPress", "Joystick1Button2 OnRelease" }, events);

			events.Clear();
			// A hold and release straight after the previous release report only the press.
			// Button2 never publishes Submit, so the count stays at 3.
			play.Command("hold Joystick1Button2").Command("release Joystick1Button2");
			Assert.Equal(new[] { "Joystick1Button2 OnPress" }, events);
			Assert.Equal(3, submits.Count);
		}

		[Fact]
		public void TheStickPublishesOneMoveForEachNewDirection()
		{
			Play play = AtMenu();
			List<MoveDirection> moves = new List<MoveDirection>();
			Dashboard().AddListener<MainPlayerInputChannel.Move>(this, e => moves.Add(e.direction));

			// Horizontal held at 1 for 0.5 s gives one Right. Dropping to 0.2 with LeftStickY at
			// -0.9 gives one Down.
			play.Command("axis Horizontal 1").Wait(0.5f).Command("axis Horizontal 0.2").Command("axis LeftStickY -0.9").Wait(0.5f);
			// After both axes return to 0, LeftStickY 0.8 counts as a new direction and gives Up.
			play.Command("axis Horizontal 0").Command("axis LeftStickY 0").Command("axis LeftStickY 0.8");
			Assert.Equal(new[] { MoveDirection.Right, MoveDirection.Down, MoveDirection.Up }, moves);
		}

		[Fact]
		public void MenuNavNodeOpensTheEndGamePopupWhereItIsRegistered()
		{
			Play play = AtMenu();
			// The node is registered under the screen's type name, and the Open below finds it by
			// that name.
			EventBus.Instance.Publish(new StickyChannel.RegisterNode(typeof(EndGameMenu).Name, new MenuNavNode()));
			EventBus.Instance.Publish(new NavigationChannel.Open(new EndGameMenu()));
			play.Wait(0.5f);
			Assert.Contains("ModalLayer/EndGamePopup/Title  \"Game over\"", play.Tree());

			play.Click("ModalLayer/EndGamePopup/Close").Wait(0.5f);
			Assert.DoesNotContain("EndGamePopup", play.Tree());
		}
	}
}
