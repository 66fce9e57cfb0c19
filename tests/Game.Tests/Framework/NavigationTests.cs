/*
 * Runs a navigation Manager over a fake screen flow. Each test screen has a node that attaches a
 * modal from a template object. The templates carry a Listener that logs modal events and a slot
 * labelled after the screen. Tests fill the flow's screen lists and node validity before Start,
 * because Setup registers the nodes from them. Finish ends a modal's view, which lets navigation
 * move on.
 */
using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.Navigation;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
	public class NavigationTests
	{
		public class Meta : MHScreen { public Meta() : base(true) { } }
		public class Root : RootScreen { public Root() : base(false) { } }
		public class A : MHScreen { public A() : base(false) { } }
		public class B : MHScreen { public B() : base(false, Manager.ScreenType.Modal) { } }
		public class Skip : MHScreen { public Skip() : base(false) { } }
		public class Self : MHScreen { public Self() : base(false) { } }

		/// <summary>
		/// On the test modals: writes what the modal hears to the log, by the modal's name.
		/// </summary>
		public class Listener : MonoBehaviour, IModalEventListener
		{
			/// <summary>
			/// Static and shared by every template, so the constructor clears it before each test.
			/// </summary>
			public static List<string> log = new List<string>();

			private void Add(string what) { log.Add(name + " " + what); }
			public void AtModalAttach(ModalChannel.AtModalAttach e) { Add("attach"); }
			public void AtModalShow(ModalChannel.AtModalShow e) { Add("show"); }
			public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e) { }
			public void AtModalClickClose(ModalChannel.AtModalTouchClose e) { Add(e.isBackButton ? "back" : "close"); }
			public void AtModalHide(ModalChannel.AtModalHide e) { Add("hide"); }
			public void AtModalDetach(ModalChannel.AtModalDetach e) { Add("detach"); }
			public void AtModalEnter(ModalChannel.AtModalEnter e) { Add("enter"); }
			public void AtModalExit(ModalChannel.AtModalExit e) { Add("exit"); }
			public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e) { Add("in"); }
			public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e) { Add("out"); }
		}

		private class TestNode : Node
		{
			/// <summary>
			/// Tests set this to false to make navigation pass over the screen.
			/// </summary>
			public bool valid = true;
			public ModalViewModel view;
			private readonly GameObject prefab;

			public TestNode(GameObject prefab)
			{
				this.prefab = prefab;
			}

			public override bool IsValid(object args) { return valid; }

			public override void Attach(MHScreen screen, object args)
			{
				// Logs "open" plus the template name, with the args when given, before attaching.
				Listener.log.Add("open " + prefab.name + (args == null ? "" : " " + args));
				// The modal is keyed by the template object itself, so lookup is by reference.
				AttachModalWithCallback(new FeatureSkinElementSlugs(prefab), screen);
			}

			/// <summary>
			/// Keeps the attached view so the tests' Finish can end this modal later.
			/// </summary>
			protected override void AfterAttachOnScene(Modal model, ModalViewModel modalView) { view = modalView; }
		}

		private class Flow : IScreenFlow
		{
			public Dictionary<string, MHScreen[]> screens = new Dictionary<string, MHScreen[]>();
			public Dictionary<string, TestNode> nodes = new Dictionary<string, TestNode>();

			/// <summary>
			/// Publishes each node as a sticky registration under its screen name, so listeners
			/// added later still receive them.
			/// </summary>
			public void Setup(Manager nav, IEventBus bus)
			{
				foreach (KeyValuePair<string, TestNode> node in nodes)
				{
					bus.Publish(new StickyChannel.RegisterNode(node.Key, node.Value));
				}
			}

			/// <summary>
			/// Maps a screen name to the screens it opens in order.
			/// </summary>
			public Dictionary<string, MHScreen[]> GetScreens() { return screens; }
		}

		private readonly Flow flow = new Flow();
		private readonly GameObject prefabs;
		private readonly EventBus bus;

		public NavigationTests()
		{
			EventBus.ResetInstance();
			PlayerLoop.Reset();
			Listener.log.Clear();
			bus = EventBus.Instance;
			prefabs = new GameObject("Prefabs");
			// The parent is inactive, so every template under it is inactive in the hierarchy.
			prefabs.SetActive(false);
			foreach (string name in new[] { "Meta", "Root", "A", "B", "Skip", "Self" })
			{
				GameObject prefab = new GameObject(name);
				prefab.transform.SetParent(prefabs.transform, false);
				prefab.AddComponent<Listener>();
				// The "slot_" labels are the targets of the AttachPrefab test.
				prefab.AddComponent<Slot>().labels = new[] { "slot_" + name };
				flow.nodes[name] = new TestNode(prefab);
			}
		}

		/// <summary>
		/// Only call this after flow is filled, since Setup publishes the nodes it holds at that
		/// moment.
		/// </summary>
		private void Start()
		{
			new Manager(flow).Setup();
		}

		private void Finish(string screen)
		{
			// Fails if that screen's modal has not been attached, because view is still null.
			flow.nodes[screen].view.Finish();
		}

		[Fact]
		public void AMetaScreenOpensItsOwnNodeThenItsValidScreensOneAfterAnother()
		{
			flow.screens["Meta"] = new MHScreen[] { new A(), new Skip(), new Self() };
			flow.screens["Self"] = new MHScreen[] { new Self(), new B() };
			flow.nodes["Skip"].valid = false;
			Start();
			bus.Publish(new NavigationChannel.Open(new Meta(), "args"));
			// Only Meta's own node opens until it is finished.
			Assert.Equal(new[] { "open Meta args" }, Listener.log.FindAll(l => l.StartsWith("open")));
			// Order: Meta, then A, then Skip is passed over as invalid, then Self, whose list is
			// Self then B, so B comes next.
			foreach (string screen in new[] { "Meta", "A", "Self", "B" })
			{
				Finish(screen);
			}
			Assert.Equal(new[] { "open Meta args", "open A", "open Self", "open B" }, Listener.log.FindAll(l => l.StartsWith("open")));
		}

		[Fact]
		public void ContinueCloseAndResetStackKeepTheRootOpen()
		{
			List<string> events = new List<string>();
			bus.AddListener<NavigationChannel.AutoOpen>(this, e => events.Add("+" + e.screen.GetType().Name));
			bus.AddListener<NavigationChannel.AutoClose>(this, e => events.Add("-" + e.sender.GetType().Name));
			flow.screens["Self"] = new MHScreen[] { new A(), new Skip() };
			Start();
			bus.Publish(new NavigationChannel.Open(new Root()));
			bus.Publish(new NavigationChannel.Open(new A()));
			// Continue opens nothing while A is open; B waits until A closes.
			bus.Publish(new NavigationChannel.Continue(new B()));
			Assert.Equal(new[] { "+Root", "+A" }, events);

			bus.Publish(new NavigationChannel.Close(flow.nodes["A"].screen));
			Assert.Equal(new[] { "+Root", "+A", "-A", "+B" }, events);

			events.Clear();
			bus.Publish(new NavigationChannel.Open(new Self()));
			bus.Publish(new NavigationChannel.Continue(new B()));
			bus.Publish(new NavigationChannel.ResetStack());
			// Opening Self opens A, its first listed screen. ResetStack closes A, the continued B
			// and Root, then opens Root again.
			Assert.Equal(new[] { "+A", "-A", "-B", "-Root", "+Root" }, events);

			events.Clear();
			Finish("Root");
			// Finishing the root closes it and opens it again at once.
			Assert.Equal(new[] { "-Root", "+Root" }, events);
		}

		[Fact]
		public void ModalListenersHearTheirModalAndTheBackKeyReachesOnlyTheTop()
		{
			Start();
			bus.Publish(new NavigationChannel.Open(new A()));
			bus.Publish(new NavigationChannel.Open(new B()));
			// Each modal hears attach, show, enter and its in-animation end, in that order.
			Assert.Equal(new[] { "A attach", "A show", "A enter", "A in", "B attach", "B show", "B enter", "B in" }, Listener.log.FindAll(l => !l.StartsWith("open")));
			Assert.Contains("ModalLayer/B", Player.PlayerHost.Tree());

			Listener.log.Clear();
			// Escape, handled during the next step, reaches only the top modal, B, as a
			// back-button close.
			PlayerLoop.PressKey(KeyCode.Escape);
			PlayerLoop.Step(0.1f);
			Assert.Equal(new[] { "B back" }, Listener.log);

			Finish("B");
			// Finishing B gives exit, out-animation end, hide and detach; after that A is the top.
			Assert.Equal(new[] { "B back", "B exit", "B out", "B hide", "B detach" }, Listener.log);
			PlayerLoop.PressKey(KeyCode.Escape);
			PlayerLoop.Step(0.1f);
			Assert.Equal("A back", Listener.log[Listener.log.Count - 1]);
		}

		[Fact]
		public void AttachPrefabFillsTheLabelledSlotBeforePublishReturns()
		{
			Start();
			bus.Publish(new NavigationChannel.Open(new A()));
			GameObject attached = null;
			// The callback runs during Publish, given the instance attached under the slot
			// labelled slot_A.
			bus.Publish(new SlotChannel.AttachPrefab("SplashScreenLoader", "SplashScreenLoaderPrefab", "slot_A", go => attached = go));
			Assert.NotNull(attached);
			Assert.Same(flow.nodes["A"].view.transform, attached.transform.parent);
			Assert.Contains("ScreenLayer/A/Splash/Loading  \"Loading...\"", Player.PlayerHost.Tree());

			bool called = false;
			// B is not open, so no slot has this label; the callback still runs, with null.
			bus.Publish(new SlotChannel.AttachPrefab("SplashScreenLoader", "SplashScreenLoaderPrefab", "slot_B", go => { called = true; attached = go; }));
			Assert.True(called);
			Assert.Null(attached);
		}
	}
}
