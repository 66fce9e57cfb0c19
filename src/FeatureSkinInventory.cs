using System.Collections.Generic;
using UnityEngine;

/** Represents a collection of assets that can be resolved by code. */
[System.Serializable]
public class FeatureSkinInventory{

	// PROPERTIES ==============================================

	/** What feature is it. A special slug. The other code can refer to inventory with this slug. It can also contain .-s to indicate hierarchy. */
	[SerializeField] protected string slug = "unnamed_skin";
	/// <summary>
	/// Trimmed like the feature slug, but with no RejectChange call.
	/// </summary>
	public string Slug {    get { return slug;	} 		set {slug = value.Trim(); }
	}

	/** Map of slug and referrence pairs. */
	[SerializeField] public List<FeatureSkinInventoryElement> Resources = new List<FeatureSkinInventoryElement>();

	// METHODS =================================================
	/** Show resource. */
	public Object GetResourceReference(string resourceSlug) {
		// The first element with an equal slug wins. A miss logs only while playing, so lookups
		// made in the editor stay silent.
		foreach (var element in Resources) {
			if (resourceSlug == element.slug)
				return element.resource;
		}
		if (Application.isPlaying) {
			Logger.Warn(Slug + ": Searching for resource slug "+ resourceSlug + " returned null!");
		}

		return null;
	}

	/// <summary>
	/// Also false when the slug exists but its resource is null.
	/// </summary>
	public bool HasResource(string resourceSlug) {
		return GetResourceReference(resourceSlug) != null;
	}

	public void AddResource(string slug, Object objref)
	{
		if (!HasResource(slug))
		{
			Resources.Add(new FeatureSkinInventoryElement(slug, objref));
		}
	}

	public void RemoveResource(string slug)
	{
		FeatureSkinInventoryElement toRemove = null;
		// Only the first element with this slug is removed.
		foreach (var element in Resources)
		{
			if (element.slug == slug)
			{
				toRemove = element;
				break;
			}
		}

		if (toRemove != null)
		{
			Resources.Remove(toRemove);
		}
	}

	public void RemoveResource(int index)
	{
		if (index >= 0 && index < Resources.Count)
		{
			Resources.RemoveAt(index);
		}
	}
}
