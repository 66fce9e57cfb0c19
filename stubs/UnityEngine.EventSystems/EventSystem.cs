// Stand-in for the Unity engine: the event system's pointer interfaces and event data. The player's
// click command sends pointer down, up and click to the handlers on the clicked object; ExecuteEvents
// hands an event to the handlers on an object, as Unity's input modules do for the selected object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem shared;

		/// <summary>The scene's event system; one is made when none exists.</summary>
		public static EventSystem current
		{
			get
			{
				if (shared == null) shared = new GameObject("EventSystem").AddComponent<EventSystem>();
				return shared;
			}
			set { shared = value; }
		}

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }

		/// <summary>Down, up and click on every enabled handler of an active object, as a tap does.</summary>
		public static bool Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			PointerEventData data = new PointerEventData(current) { pointerPress = go, pointerEnter = go };
			bool handled = false;
			foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(go)) h.OnPointerDown(data);
			foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(go)) h.OnPointerUp(data);
			foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(go)) { handled = true; h.OnPointerClick(data); }
			return handled;
		}

		internal static List<T> Handlers<T>(GameObject go)
		{
			List<T> list = new List<T>();
			foreach (T h in go.GetComponents<T>())
				if (!(h is Behaviour b) || b.isActiveAndEnabled) list.Add(h);
			return list;
		}
	}

	public enum MoveDirection { Left, Up, Right, Down, None }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		/// <summary>Runs the function on every enabled T of an active target; false when none ran.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			List<T> handlers = EventSystem.Handlers<T>(target);
			foreach (T h in handlers) functor(h, eventData);
			return handlers.Count > 0;
		}
	}

	public class BaseEventData
	{
		protected readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public bool used { get; private set; }
		public void Use() { used = true; }
		public GameObject selectedObject { get; set; }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 delta { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerDrag { get; set; }
		public int pointerId { get; set; }
		public int clickCount { get; set; } = 1;
		public InputButton button { get; set; }
	}
}
