using UnityEngine;

/// <summary>
/// Scene component of a program's root that holds its settings assets and serves them to the code
/// while it lives.
/// </summary>
public class ConfigManager : MonoBehaviour
{
	public ConfigMain configMain;
	public ConfigUrls configUrls;

	public static ConfigMain ConfigMain { get; private set; }
	public static ConfigUrls ConfigUrls { get; private set; }

	void Awake()
	{
		ConfigMain = configMain;
		ConfigUrls = configUrls;
	}

	void OnDestroy()
	{
		ConfigMain = null;
		ConfigUrls = null;
	}
}
