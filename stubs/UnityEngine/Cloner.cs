// Stand-in for the Unity engine: Instantiate. It copies an object tree and the serialized fields of
// its components (public or [SerializeField], not [NonSerialized]); references that point inside the
// copied tree are pointed at the copy, others (assets) are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent)
		{
			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(sourceGo, map);
			clone.name = sourceGo.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			PlayerLoop.SetInScene(clone, true);
			if (parent != null) clone.transform.SetParent(parent, false);
			else PlayerLoop.AddRoot(clone);
			PlayerLoop.Activate(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.SetActiveRaw(source.activeSelf);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		internal static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (t.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(Copy(src.GetValue(i), map), i);
				return dst;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in list) dst.Add(Copy(item, map));
				return dst;
			}
			// A struct is returned as it stands, so object references inside it keep pointing at
			// the original tree, unlike Unity, which remaps them to the copy.
			if (t.IsValueType) return value;
			if (t.IsSerializable)
			{
				object dst = New(t);
				CopyFields(value, dst, map);
				return dst;
			}
			return value;
		}
	}
}
