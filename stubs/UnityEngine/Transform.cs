// Stand-in for the Unity engine: Transform and RectTransform, the parent/child tree of the scene
// with plain positions (no rotation math beyond Euler angles kept as given).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }

		/// <summary>
		/// worldPositionStays is ignored and localPosition is never changed, so the world position
		/// follows the new parent; Unity by default adjusts the local values to keep the world
		/// pose.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (parentTransform == p) return;
			GameObject go = gameObject;
			bool was = go.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else PlayerLoop.RemoveRoot(go);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			else if (go.inScene) PlayerLoop.AddRoot(go);
			if (p != null && p.gameObject.inScene != go.inScene) PlayerLoop.SetInScene(go, p.gameObject.inScene);
			bool now = go.activeInHierarchy;
			if (was && !now) { PlayerLoop.Deactivate(go); }
			else if (!was && now) PlayerLoop.Activate(go);
		}

		public Vector3 position
		{
			// Sums parent positions only and ignores parent rotation and scale, which Unity
			// applies.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : Quaternion.Euler(parentTransform.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = parentTransform == null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.eulerAngles); }
		}

		/// <summary>
		/// Returns this transform's own scale, without the parent scales that Unity multiplies in.
		/// </summary>
		public Vector3 lossyScale { get { return localScale; } }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(Math.Max(0, Math.Min(index, parentTransform.children.Count)), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentTransform) if (t == p) return true;
			return false;
		}

		public void Translate(Vector3 v) { localPosition += v; }

		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 offsetMin;
		public Vector2 offsetMax;

		/// <summary>
		/// The size is sizeDelta alone; Unity adds the parent's anchor span, so the two agree only
		/// when the anchors coincide.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }

		public enum Axis { Horizontal, Vertical }

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
		}

		public void GetLocalCorners(Vector3[] corners) { Corners(corners, Vector3.zero); }

		public void GetWorldCorners(Vector3[] corners) { Corners(corners, position); }

		void Corners(Vector3[] corners, Vector3 p)
		{
			Rect r = rect;
			corners[0] = p + new Vector3(r.xMin, r.yMin, 0);
			corners[1] = p + new Vector3(r.xMin, r.yMax, 0);
			corners[2] = p + new Vector3(r.xMax, r.yMax, 0);
			corners[3] = p + new Vector3(r.xMax, r.yMin, 0);
		}
	}
}
