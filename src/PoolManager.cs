using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of prefab instances: SpawnObject reuses a released instance of the prefab or makes a new
/// one; ReleaseObject puts an instance back, inactive, under the pool's root.
/// </summary>
public static class PoolManager
{
	private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
	private static readonly Dictionary<GameObject, Stack<GameObject>> free = new Dictionary<GameObject, Stack<GameObject>>();
	private static Transform root;

	public static GameObject SpawnObject(GameObject prefab)
	{
		Stack<GameObject> stack;
		if (free.TryGetValue(prefab, out stack))
		{
			while (stack.Count > 0)
			{
				GameObject pooled = stack.Pop();
				if (pooled != null)
				{
					pooled.transform.SetParent(null);
					pooled.SetActive(true);
					return pooled;
				}
			}
		}
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		prefabOf[go] = prefab;
		return go;
	}

	/// <summary>
	/// An object that did not come from a pool is destroyed.
	/// </summary>
	public static void ReleaseObject(GameObject go)
	{
		GameObject prefab;
		if (!prefabOf.TryGetValue(go, out prefab))
		{
			Object.Destroy(go);
			return;
		}
		if (root == null)
		{
			root = new GameObject("Pool").transform;
			root.gameObject.SetActive(false);
		}
		go.SetActive(false);
		go.transform.SetParent(root, false);
		if (!free.ContainsKey(prefab))
		{
			free[prefab] = new Stack<GameObject>();
		}
		free[prefab].Push(go);
	}
}
