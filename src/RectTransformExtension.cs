/*
 * Extension methods that read and change a RectTransform's size. SetWidth and SetHeight route
 * through SetSize, which keeps the pivot point fixed.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public static class RectTransformExtension 
{
	public static float GetWidthFromLocalCorners(this RectTransform self)
	{
		Vector3[] corners = new Vector3[4];
		self.GetLocalCorners(corners);
		if (corners != null && corners.Length == 4)
		{
			// Local corners run bottom-left, top-left, top-right, bottom-right, so corner 2 minus
			// corner 1 gives the width.
			return corners[2].x - corners[1].x;
		}
		return 0.0f;
	}

	public static void SetSize(this RectTransform trans, Vector2 newSize)
	{
		Vector2 oldSize = trans.rect.size;
		Vector2 deltaSize = newSize - oldSize;
		// The size change is split around the pivot. For example, growing the width by 100 with
		// pivot x 0.5 moves offsetMin.x by -50 and offsetMax.x by +50, while with pivot x 0 only
		// the right edge moves.
		trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
		trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
	}
	
	public static void SetWidth(this RectTransform trans, float newSize)
	{
		SetSize(trans, new Vector2(newSize, trans.rect.size.y));
	}
	
	public static void SetHeight(this RectTransform trans, float newSize)
	{
		SetSize(trans, new Vector2(trans.rect.size.x, newSize));
	}
}
