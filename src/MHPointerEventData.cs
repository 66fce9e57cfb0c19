/*
 * Wraps a Unity PointerEventData and, when built, converts its current and press screen positions
 * to world space through Camera.main.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class MHPointerEventData
{
	public MHPointerEventData(PointerEventData e)
	{
		originalEvent = e;
		worldPositionCurrent = Camera.main.ScreenToWorldPoint(e.position);
		worldPositionPress = Camera.main.ScreenToWorldPoint(e.pressPosition);
	}

	public PointerEventData originalEvent{ get; private set; }
	public Vector3 worldPositionCurrent{ get; private set; }
	public Vector3 worldPositionPress{ get; private set; }
}
