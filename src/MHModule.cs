using Jalbelio.Framework.Modules;

/// <summary>
/// A feature module of the build. Its MHModuleProperty fields hold the values the program's build
/// carries; AtStartApp runs once at start, and is where a module creates the manager that belongs to it.
/// </summary>
[System.Serializable]
public class MHModule
{
	public MHModuleProperty enabled = new MHModuleProperty("enabled", "true");

	public virtual void AtStartApp()
	{
	}
}
