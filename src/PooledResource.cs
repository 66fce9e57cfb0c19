using UnityEngine;

/// <summary>
/// A pooled piece with nothing of its own to clean up: released, it goes back to the pool as it is
/// (the main menu's Facebook buttons).
/// </summary>
public class PooledResource : MonoBehaviour, IPoolRelease
{
	public void ReleaseObject()
	{
		PoolManager.ReleaseObject(gameObject);
	}
}
