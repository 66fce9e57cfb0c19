using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Config for one feature: a slug, an iteration, a description and its skins. Code finds resources
/// through the feature, skin and resource slugs.
/// </summary>
[System.Serializable]
public class FeatureInventory : ConfigBase {

	public static string buildFolderResources = "SkinsInBuild";

	// PROPERTIES ==============================================

	/** What feature is it. A special slug. The other code can refer to inventory with this slug. It can also contain .-s to indicate hierarchy. */
	[SerializeField] protected string slug = "unnamed_feature";
	/// <summary>
	/// RejectChange runs before the assignment. The value is trimmed, so null throws.
	/// </summary>
	public string Slug {    get { return slug;	} 		set {RejectChange(); slug = value.Trim(); }
	}

	/** Major components or behaviour is changed. */
	[SerializeField] protected byte iteration = 1;
	public byte Iteration
	{    get { return iteration;	} 		set {RejectChange(); iteration = value; }
	}
	public string Description = string.Empty;

	/** List of skins. */
	[SerializeField] public List<FeatureSkinInventory> Skins = new List<FeatureSkinInventory>();

	// METHODS =================================================

	/** Query content of this feature's first skin. */
	public FeatureSkinInventory GetSkin()
	{
		if (Skins.Count > 0)
		{
			return Skins[0];
		}

		return null;
	}

	/** Query content of this feature. */
	public FeatureSkinInventory GetSkin(string skinSlug)
	{
		// The match is exact and case-sensitive. With duplicate slugs the first one wins.
		for (int i = 0; i < Skins.Count; i++)
		{
			if (Skins[i].Slug == skinSlug)	
			{
				return Skins[i];
			}
		}

		return null;
	}
	/// <summary>
	/// Looks through the skins in order and returns the first hit, not only skin 0. `if (rv)`
	/// treats destroyed objects as missing. Each miss logs in play mode.
	/// </summary>
	public UnityEngine.Object GetResourceReferenceFromFirstSkin(string resourceSlug) {
		UnityEngine.Object rv = null;
		for (int i = 0; i < Skins.Count; i++)
		{
			rv = Skins[i].GetResourceReference(resourceSlug);
			if (rv) {return rv;}
		}

		return null;
	}

	/** Checks for ease where skin slug is contentId */
	public bool HasSkin(string skinSlug) {
		return GetSkin(skinSlug) != null;
	}

	/** Add a new skin with this name to feature if it is not existing yet. */
	public void AddSkin(string skinSlug)
	{
		// The check uses the slug as given, but the setter trims it, so " a " is checked untrimmed
		// and stored as "a". With a null slug the skin keeps "unnamed_skin".
		if (false == HasSkin(skinSlug)) {
			FeatureSkinInventory skin = new FeatureSkinInventory();
			if (skinSlug != null) { skin.Slug = skinSlug; }
			Skins.Add(skin);
		}
	}

	/** making possible removing a skin using inspector. */
	public void RemoveSkin(int index)
	{
		// An index out of range is ignored.
		if (index >= 0 && index < Skins.Count) {
			Skins.RemoveAt(index);
		}
	}

	public bool HasKeyword(string searchTerm)
	{
		bool result = false;

		// Case-insensitive substring search over the feature slug, the description and then the
		// skin slugs. A null searchTerm throws.
		searchTerm = searchTerm.ToLower();

		result = Slug.ToLower().Contains(searchTerm) || Description.ToLower().Contains(searchTerm);

		if (result == false)
		{
			foreach (var skin in Skins)
			{
				if (skin.Slug.ToLower().Contains(searchTerm))
					return true;
			}
		}

		return result;
	}
}
