using UnityEngine;

/** Representation of a slug and prefab pair. */
[System.Serializable]
public class FeatureSkinInventoryElement {

	// INSTANCEVARS ============================================

	public string slug;
	public Object resource;  // It might not be prefab! It might be scriptableobject or anything else.

	// CONSTRUCTOR =============================================

	/** Constructor. */
	public FeatureSkinInventoryElement() {}

	/** Initialize by vars.
	 * @param slug Contentslug of content
	 * @Param resource Prefab or any other assets.
	 */
	public FeatureSkinInventoryElement(string slug, Object resource) {
		// Neither value is checked. A null resource makes lookups for this slug return null.
		this.slug = slug;
		this.resource = resource;
	}
}
