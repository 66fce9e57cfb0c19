using UnityEngine;

public static class GameObjectHelper
{
	/// <summary>
	/// Destroys every child; they are gone at the end of the frame.
	/// </summary>
	public static void ClearChildren(Transform parent)
	{
		foreach (Transform child in parent)
		{
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Unit scale and no rotation; the local position goes to zero too unless resetPosition is false
	/// (a layout places the object).
	/// </summary>
	public static void ResetLocalPositionScaleRotation(GameObject go, bool resetPosition = true)
	{
		if (resetPosition)
		{
			go.transform.localPosition = Vector3.zero;
		}
		go.transform.localScale = Vector3.one;
		go.transform.localRotation = Quaternion.identity;
	}
}
