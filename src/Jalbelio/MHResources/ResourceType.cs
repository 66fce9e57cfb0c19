namespace Jalbelio.MHResources
{
	/// <summary>
	/// Required resources are loaded before a node attaches; pooled ones are spawned from the pool
	/// when used.
	/// </summary>
	public enum ResourceType
	{
		Required,
		Pooled
	}
}
