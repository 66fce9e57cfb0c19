// Stand-in for the Unity engine: the scene and its frame loop on a simulated clock. Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable and OnDestroy are sent as Unity sends them; Destroy takes
// effect at the end of the frame. The host (example/Player, the tests) calls Step for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// <summary>Raised once a frame after Update and coroutines, before LateUpdate (tweens run here).</summary>
		public static event Action Tick;

		/// <summary>Raised by Reset, so that what lives beside the scene (tweens) starts fresh too.</summary>
		public static event Action Cleared;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static readonly List<Action> answers = new List<Action>();

		class InvokeCall { public MonoBehaviour owner; public string method; public float at, repeat; }

		public static IReadOnlyList<GameObject> Roots { get { return roots; } }

		/// <summary>Clears the scene and the clock, so that a new run (a test) starts fresh; frames keep their count.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); answers.Clear();
			Input.down.Clear(); Input.up.Clear(); Input.held.Clear(); Input.axes.Clear();
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Application.Reset();
			Cleared?.Invoke();
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.unscaledTime += dt;
			Time.time += Time.deltaTime;
			Time.frameCount++;

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled) Call(b, "Update");

			foreach (InvokeCall call in invokes.ToArray())
			{
				if (Time.time < call.at || !invokes.Contains(call)) continue;
				if (call.repeat >= 0f) call.at += Math.Max(call.repeat, 0.0001f); else invokes.Remove(call);
				if (call.owner.isActiveAndEnabled || call.repeat < 0f) CallMessage(call.owner, call.method, null);
			}

			ResumeCoroutines(false);
			RunAnswers();
			Tick?.Invoke();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
			ResumeCoroutines(true);

			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				if (pendingDestroy[i].Value > Time.time) continue;
				Object o = pendingDestroy[i].Key;
				pendingDestroy.RemoveAt(i--);
				DestroyNow(o);
			}
			Input.down.Clear(); Input.up.Clear();
		}

		/// <summary>An outside service's answer: it runs once this frame's updates and coroutines have run,
		/// as plugin callbacks come on the game thread; an exception in it is logged, not thrown.</summary>
		internal static void Answer(Action answer) { answers.Add(answer); }

		static void RunAnswers()
		{
			Action[] now = answers.ToArray();
			answers.Clear();
			foreach (Action answer in now)
			{
				try { answer(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		/// <summary>Holds a key down for the next frame (the player's back command).</summary>
		public static void PressKey(KeyCode key) { Input.down.Add(key); Input.up.Add(key); }

		/// <summary>Presses a key or controller button: down for the next frame, held until released.</summary>
		public static void HoldKey(KeyCode key) { if (Input.held.Add(key)) Input.down.Add(key); }

		/// <summary>Lets go a held key: up for the next frame.</summary>
		public static void ReleaseKey(KeyCode key) { if (Input.held.Remove(key)) Input.up.Add(key); }

		/// <summary>Sets an axis (-1 to 1) until it is set again.</summary>
		public static void SetAxis(string axis, float value) { Input.axes[axis] = Mathf.Clamp(value, -1f, 1f); }

		/// <summary>Sends a message to every active behaviour (OnApplicationPause, OnApplicationQuit).</summary>
		public static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.isActiveAndEnabled) CallMessage(b, message, arg);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !c.Ready(endOfFrame)) continue;
				if (c.waitingFor is IEnumerator custom && custom.MoveNext()) continue;
				if (!c.Step()) coroutines.Remove(c);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, name);
			coroutines.Add(c);
			if (!c.Step()) coroutines.Remove(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeCall { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }

		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		internal static void SetInScene(GameObject go, bool inScene)
		{
			go.inScene = inScene;
			foreach (Transform c in go.transform.children) SetInScene(c.gameObject, inScene);
		}

		/// <summary>Awake (once) and OnEnable for the components of an object that became active, parents first.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) Awaken(m);
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		internal static void Awaken(Component c)
		{
			if (!(c is MonoBehaviour m)) return;
			if (!m.awoken)
			{
				m.awoken = true;
				behaviours.Add(m);
				Call(m, "Awake");
			}
			if (m.m_Enabled && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
		}

		/// <summary>OnDisable for an object about to leave the active hierarchy; its coroutines stop.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour m) || !m.awoken) continue;
				if (m.m_Enabled) Call(m, "OnDisable");
				StopCoroutines(m, x => true);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour m)) return;
			if (m.m_Enabled) Awaken(m);
			else if (m.awoken) Call(m, "OnDisable");
		}

		internal static void DestroyAtFrameEnd(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				Transform p = go.transform.parentTransform;
				if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
				go.transform.parentTransform = null;
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour m && m.awoken)
				{
					if (m.isActiveAndEnabled) Call(m, "OnDisable");
					Forget(m);
					Call(m, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>OnDestroy for the whole tree first, while its components can still be found; then it is gone.</summary>
		static void DestroyTree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour m && m.awoken) { Forget(m); Call(m, "OnDestroy"); }
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, tree);
			tree.Add(go);
		}

		static void Forget(MonoBehaviour m)
		{
			behaviours.Remove(m);
			StopCoroutines(m, x => true);
			CancelInvoke(m, null);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.activeInHierarchy) continue;
				if (type == typeof(GameObject) || type == typeof(Object)) yield return root;
				foreach (Object o in root.GetComponentsInChildren<Component>())
					if (type.IsInstanceOfType(o) && (!(o is Behaviour b) || b.enabled)) yield return o;
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + "::" + name + "/" + argCount;
			if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
			methodCache[key] = found;
			return found;
		}

		static void Call(MonoBehaviour b, string message) { CallMessage(b, message, null); }

		/// <summary>Calls a message method by name, as Unity does; an exception is logged, not thrown.</summary>
		internal static void CallMessage(MonoBehaviour b, string message, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), message, arg == null ? 0 : 1) ?? (arg == null ? null : FindMethod(b.GetType(), message, 0));
			if (m == null) return;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine && b.gameObject.activeInHierarchy) StartCoroutine(b, routine, message);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}
}
