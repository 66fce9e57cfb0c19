using System.Collections.Generic;
using UnityEngine;
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.MHResources;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Navigation: keeps the nodes the flow registers and the open screens. Open expands a meta
	/// screen through the flow table and opens its screens one after another: each concrete screen's
	/// node is asked IsValid, its required resources are loaded, then it attaches; when its modal
	/// finishes, the next screen of the sequence opens.
	/// </summary>
	public class Manager
	{
		public enum ScreenType
		{
			Screen,
			Modal,
			Popup
		}

		/// <summary>
		/// The screens one Open stands for, and how far they have been opened.
		/// </summary>
		internal class Sequence
		{
			public MHScreen opened;
			public object args;
			public List<MHScreen> screens;
			public int next;
		}

		public static Manager Instance { get; private set; }

		private readonly IScreenFlow flow;
		private readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();
		private readonly List<Modal> open = new List<Modal>();
		private readonly Dictionary<ScreenType, Transform> layers = new Dictionary<ScreenType, Transform>();
		private readonly List<AlraVex.NodeTransition> transitions = new List<AlraVex.NodeTransition>();
		/// <summary>
		/// Closed screens whose modal is still on the scene (until the end of the frame).
		/// </summary>
		private readonly List<Modal> left = new List<Modal>();
		private Dictionary<string, MHScreen[]> screenFlow;
		private MHScreen rootScreen;

		public Manager(IScreenFlow flow)
		{
			this.flow = flow;
			Instance = this;
			EventBus bus = EventBus.Instance;
			bus.AddListener<StickyChannel.RegisterNode>(this, e => nodes[e.screenName] = e.node);
			bus.AddListener<StickyChannel.RegisterTransition>(this, e => transitions.Add(e.transition));
			bus.AddListener<NavigationChannel.Open>(this, e => Open(e.screen, e.args));
			bus.AddListener<NavigationChannel.Close>(this, e => Close(e.screen));
			bus.AddListener<NavigationChannel.Continue>(this, AtContinue);
			bus.AddListener<NavigationChannel.ResetStack>(this, e => ResetStack());
			bus.AddListener<SlotChannel.AttachPrefab>(this, AtAttachPrefab);
			bus.AddListener<SlotChannel.ForceAttachGameObject>(this, AtForceAttachGameObject);
		}

		/// <summary>
		/// Makes the layers and lets the flow register its nodes.
		/// </summary>
		public void Setup()
		{
			screenFlow = flow.GetScreens();
			foreach (ScreenType type in new[] { ScreenType.Screen, ScreenType.Modal, ScreenType.Popup })
			{
				layers[type] = new GameObject(type + "Layer").transform;
				layers[type].gameObject.AddComponent<Canvas>();
			}
			flow.Setup(this, EventBus.Instance);
		}

		public ModalViewModel TopModal()
		{
			for (int i = open.Count - 1; i >= 0; i--)
			{
				if (open[i].view != null)
				{
					return open[i].view;
				}
			}
			return null;
		}

		private void Open(MHScreen screen, object args)
		{
			if (rootScreen == null && screen is RootScreen)
			{
				rootScreen = screen;
			}
			Sequence sequence = new Sequence { opened = screen, args = args, screens = Expand(screen, new HashSet<string>()) };
			OpenNext(sequence);
		}

		/// <summary>
		/// A screen whose name is a key of the flow table stands for its list, after itself when it is
		/// a meta screen with a node of its own. A list that names its own key holds that screen.
		/// </summary>
		private List<MHScreen> Expand(MHScreen screen, HashSet<string> expanding)
		{
			string name = screen.GetType().Name;
			MHScreen[] list;
			if (expanding.Contains(name) || !screenFlow.TryGetValue(name, out list))
			{
				return new List<MHScreen>() { screen };
			}
			List<MHScreen> result = new List<MHScreen>();
			Node node;
			if (screen.isMeta && nodes.TryGetValue(name, out node) && node != null)
			{
				result.Add(screen);
			}
			expanding.Add(name);
			foreach (MHScreen item in list)
			{
				result.AddRange(Expand(item, expanding));
			}
			expanding.Remove(name);
			return result;
		}

		private void OpenNext(Sequence sequence)
		{
			while (sequence.next < sequence.screens.Count)
			{
				MHScreen screen = sequence.screens[sequence.next++];
				object args = screen == sequence.opened && sequence.args != null ? sequence.args : screen.args;
				if (OpenScreen(screen, args, sequence))
				{
					return;
				}
			}
		}

		/// <summary>
		/// True when the screen stays open, so that its sequence waits for it to close.
		/// </summary>
		private bool OpenScreen(MHScreen screen, object args, Sequence sequence)
		{
			string name = screen.GetType().Name;
			Node node;
			if (!nodes.TryGetValue(name, out node))
			{
				Logger.Error("Navigation: no node is registered for " + name);
				return false;
			}
			if (node == null || !node.IsValid(args))
			{
				return false;
			}
			foreach (ResourceOptions resource in node.GetResourcePaths().resources)
			{
				if (resource.type == ResourceType.Required && ResourceLoader.Load(resource.slugs) == null)
				{
					Logger.Error("Navigation: " + name + " is missing " + resource.slugs);
				}
			}
			Modal modal = new Modal(screen, node, args, sequence);
			open.Add(modal);
			node.screen = screen;
			node.Attach(screen, args);
			EventBus.Instance.Publish(new NavigationChannel.AutoOpen(screen));
			if (!node.HasModal)
			{
				open.Remove(modal);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Instantiates a node's modal on its screen's layer (or in an open slot that its
		/// ModalInsertable labels name) and tells its listeners Attach, Show, Enter and
		/// InAnimationFinished.
		/// </summary>
		internal void AttachModal(Node node, FeatureSkinElementSlugs slugs, MHScreen screen)
		{
			Modal modal = open.FindLast(m => m.screen == screen);
			GameObject prefab = ResourceLoader.LoadPrefab(slugs);
			GameObject go = Object.Instantiate(prefab, layers[screen.screenType]);
			go.name = prefab.name;
			node.SetUpModal(go);
			ModalInsertable insertable = go.GetComponent<ModalInsertable>();
			if (insertable != null)
			{
				Slot slot = FindSlot(insertable.labels, null);
				if (slot != null)
				{
					go.transform.SetParent(slot.transform, false);
				}
			}
			ModalViewModel view = go.GetComponent<ModalViewModel>() ?? go.AddComponent<ModalViewModel>();
			view.node = node;
			view.myContentGO = go;
			view.modal = modal;
			modal.view = view;
			node.modalView = view;

			node.ModalOnScene(modal, view);
			foreach (IModalEventListener listener in view.Listeners())
			{
				listener.AtModalAttach(new ModalChannel.AtModalAttach(view));
			}
			foreach (IModalEventListener listener in view.Listeners())
			{
				listener.AtModalShow(new ModalChannel.AtModalShow());
			}
			foreach (IModalEventListener listener in view.Listeners())
			{
				listener.AtModalEnter(new ModalChannel.AtModalEnter());
			}
			foreach (IModalEventListener listener in view.Listeners())
			{
				listener.AtModalInAnimationFinished(new ModalChannel.AtModalInAnimationFinished());
			}
			RunTransitions(node, view);
			EventBus.Instance.Publish(new SlotChannel.CurrentModalChanged(TopModal()));
		}

		/// <summary>
		/// Runs the registered transitions from the nodes of the modals just left to this node.
		/// </summary>
		private void RunTransitions(Node node, ModalViewModel view)
		{
			left.RemoveAll(m => m.view == null);
			foreach (Modal from in left.ToArray())
			{
				foreach (AlraVex.NodeTransition transition in transitions)
				{
					transition.Run(from.node, from.view.gameObject, node, view.gameObject);
				}
			}
		}

		/// <summary>
		/// Closes a screen: its modal's listeners hear Exit, OutAnimationFinished, Hide and Detach (after
		/// the node's AfterExitAnimationFinished where it waits for that), the node detaches and the
		/// modal goes; then what waits for it opens. When nothing is left open,
		/// the root screen opens again.
		/// </summary>
		internal void FinishModal(Modal modal)
		{
			if (modal == null || modal.finishing)
			{
				return;
			}
			modal.finishing = true;
			ModalViewModel view = modal.view;
			if (view != null)
			{
				foreach (IModalEventListener listener in view.Listeners())
				{
					listener.AtModalExit(new ModalChannel.AtModalExit());
				}
				if (modal.node.FinishesAfterExitAnimation)
				{
					return;
				}
			}
			EndModal(modal);
		}

		/// <summary>
		/// The rest of FinishModal, after the modal's exit.
		/// </summary>
		internal void EndModal(Modal modal)
		{
			ModalViewModel view = modal.view;
			if (view != null)
			{
				foreach (IModalEventListener listener in view.Listeners())
				{
					listener.AtModalOutAnimationFinished(new ModalChannel.AtModalOutAnimationFinished());
				}
				foreach (IModalEventListener listener in view.Listeners())
				{
					listener.AtModalHide(new ModalChannel.AtModalHide());
				}
				foreach (IModalEventListener listener in view.Listeners())
				{
					listener.AtModalDetach(new ModalChannel.AtModalDetach());
				}
			}
			modal.node.Deattach(modal.screen, modal.args);
			open.Remove(modal);
			if (view != null && !modal.node.DestroysModalImmediately)
			{
				left.Add(modal);
			}
			if (view != null)
			{
				if (modal.node.DestroysModalImmediately)
				{
					Object.DestroyImmediate(view.gameObject);
				}
				else
				{
					Object.Destroy(view.gameObject);
				}
			}
			EventBus.Instance.Publish(new NavigationChannel.AutoClose(modal.screen));
			EventBus.Instance.Publish(new SlotChannel.CurrentModalChanged(TopModal()));
			if (modal.continuation != null)
			{
				Open(modal.continuation, null);
			}
			if (modal.sequence != null)
			{
				OpenNext(modal.sequence);
			}
			if (open.Count == 0 && rootScreen != null)
			{
				Open(rootScreen, null);
			}
		}

		private void Close(MHScreen screen)
		{
			FinishModal(open.FindLast(m => m.screen == screen));
		}

		private void AtContinue(NavigationChannel.Continue e)
		{
			if (open.Count == 0)
			{
				Open(e.screen, null);
				return;
			}
			open[open.Count - 1].continuation = e.screen;
		}

		/// <summary>
		/// Closes every open screen, top first, without going on with their sequences, so that the
		/// root screen opens again.
		/// </summary>
		private void ResetStack()
		{
			for (int i = open.Count - 1; i >= 0; i--)
			{
				if (i >= open.Count)
				{
					continue;
				}
				Modal modal = open[i];
				modal.continuation = null;
				modal.sequence.next = modal.sequence.screens.Count;
				FinishModal(modal);
			}
			if (open.Count == 0 && rootScreen != null)
			{
				Open(rootScreen, null);
			}
		}

		private void AtAttachPrefab(SlotChannel.AttachPrefab e)
		{
			GameObject prefab = ResourceLoader.LoadPrefab(e.targetSlug, e.id, null);
			Slot slot = FindSlot(new[] { e.prefabResourceName }, e.parentThisGO);
			if (prefab == null || slot == null)
			{
				Logger.Error("Slot " + e.prefabResourceName + ": cannot attach " + e.targetSlug + "/" + e.id);
				if (e.customModalSetup != null)
				{
					e.customModalSetup(null);
				}
				return;
			}
			GameObject go = Object.Instantiate(prefab, slot.transform);
			go.name = prefab.name;
			if (e.customModalSetup != null)
			{
				e.customModalSetup(go);
			}
		}

		private void AtForceAttachGameObject(SlotChannel.ForceAttachGameObject e)
		{
			Transform layer = layers[e.layer];
			Slot slot = FindSlot(new[] { e.slotName }, layer.gameObject);
			if (slot == null)
			{
				slot = new GameObject(e.slotName).AddComponent<Slot>();
				slot.labels = new[] { e.slotName };
				slot.transform.SetParent(layer, false);
			}
			AtAttachPrefab(new SlotChannel.AttachPrefab(e.targetSlug, e.id, e.slotName, e.customModalSetup, slot.gameObject));
		}

		/// <summary>
		/// A slot carrying one of the labels: under the parent when one is given, else in the open
		/// modals, top first.
		/// </summary>
		private Slot FindSlot(string[] labels, GameObject parent)
		{
			List<GameObject> places = new List<GameObject>();
			if (parent != null)
			{
				places.Add(parent);
			}
			else
			{
				for (int i = open.Count - 1; i >= 0; i--)
				{
					if (open[i].view != null)
					{
						places.Add(open[i].view.gameObject);
					}
				}
			}
			foreach (GameObject place in places)
			{
				foreach (Slot slot in place.GetComponentsInChildren<Slot>(true))
				{
					foreach (string label in slot.GetLabels())
					{
						if (System.Array.IndexOf(labels, label) >= 0)
						{
							return slot;
						}
					}
				}
			}
			return null;
		}
	}
}
