namespace AlraVex.Models
{
	/// <summary>
	/// Holds the AlraVex.Models namespace that MenuNavNode imports; no model of the game lives here.
	/// </summary>
	static class ModelsNamespace
	{
	}
}
