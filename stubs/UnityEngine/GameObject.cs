// Stand-in for the Unity engine: GameObject, a named node of the scene holding components, with
// SetActive driving OnEnable/OnDisable and the Awake of components not yet awake.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool intoScene)
		{
			this.name = name;
			// Every object carries a RectTransform, so UI lookups of it always succeed.
			components.Add(new RectTransform());
			components[0].gameObject = this;
			inScene = intoScene;
			if (intoScene) PlayerLoop.AddRoot(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!inScene || !active || destroyed) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public bool CompareTag(string t) { return tag == t; }

		/// <summary>Sets the active flag with no messages (objects being built by Instantiate or a prefab load).</summary>
		internal void SetActiveRaw(bool value) { active = value; }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			if (was && !value) PlayerLoop.Deactivate(this);
			active = value;
			if (!was && activeInHierarchy) PlayerLoop.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			// This stub adds only the type asked for, while Unity also adds the components the
			// type names in [RequireComponent].
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) PlayerLoop.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if ((object)c != null && !c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeSelf) return;
			foreach (Component c in go.components)
				if (c is T t && !c.destroyed) list.Add(t);
			foreach (Transform child in go.transform) Collect(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			// Inactive parents are searched too, while Unity's GetComponentInParent<T>() looks
			// only at active objects.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			// includeInactive is ignored here, so inactive parents always count, while Unity skips
			// them when it is false.
			for (Transform t = transform; t != null; t = t.parent)
				list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// options is ignored here, while with RequireReceiver Unity logs an error when no
			// component has the method.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m) PlayerLoop.CallMessage(m, methodName, value);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>()) PlayerLoop.CallMessage(m, methodName, value);
		}

		/// <summary>Finds an active object by name, or by a path of names from a root.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject root in PlayerLoop.Roots)
			{
				if (!root.activeInHierarchy) continue;
				if (parts.Length > 1)
				{
					if (root.name != parts[0]) continue;
					Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					continue;
				}
				GameObject hit = FindByName(root, name);
				if (hit != null) return hit;
			}
			return null;
		}

		static GameObject FindByName(GameObject go, string name)
		{
			if (!go.activeInHierarchy) return null;
			if (go.name == name) return go;
			foreach (Transform child in go.transform)
			{
				GameObject hit = FindByName(child.gameObject, name);
				if (hit != null) return hit;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			// A tag that is not defined just gives no match here, unlike Unity, which throws.
			foreach (Transform t in FindObjectsOfType<Transform>())
				if (t.gameObject.tag == tag) list.Add(t.gameObject);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
