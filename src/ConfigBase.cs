using UnityEngine;

/// <summary>
/// Base of the settings assets (feature inventories, ConfigMain, ConfigUrls). They are loaded from
/// the program's resources and are read-only while the game plays.
/// </summary>
public class ConfigBase : ScriptableObject
{
	protected void RejectChange()
	{
		if (Application.isPlaying)
		{
			throw new System.InvalidOperationException(name + ": settings can't be changed while playing");
		}
	}
}
