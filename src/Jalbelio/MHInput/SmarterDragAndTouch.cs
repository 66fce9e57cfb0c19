using Jalbelio.Base;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Jalbelio.MHInput
{
	/// <summary>
	/// Tells a touch from a drag: a press released without a drag is a touch; a drag reports its
	/// begin, moves and end, and whether it was a short swipe (under shortSwipeSeconds). A click that
	/// follows a drag is not a touch.
	/// </summary>
	public abstract class SmarterDragAndTouch : MHBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public float shortSwipeSeconds = 0.3f;

		protected bool dragging = false;
		protected float dragStartTime;

		protected abstract void AtTouch(MHPointerEventData e);
		protected abstract void AtBeginDrag(MHPointerEventData e);
		protected abstract void AtDrag(MHPointerEventData e);

		/// <summary>
		/// True when the drag was taken.
		/// </summary>
		protected abstract bool AtEndDrag(MHPointerEventData e, bool isShortSwipe);

		public void OnPointerClick(PointerEventData eventData)
		{
			if (dragging)
			{
				return;
			}
			AtTouch(new MHPointerEventData(eventData));
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			dragging = true;
			dragStartTime = Time.unscaledTime;
			AtBeginDrag(new MHPointerEventData(eventData));
		}

		public void OnDrag(PointerEventData eventData)
		{
			AtDrag(new MHPointerEventData(eventData));
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			dragging = false;
			AtEndDrag(new MHPointerEventData(eventData), Time.unscaledTime - dragStartTime < shortSwipeSeconds);
		}
	}
}
