using UnityEngine;

/** This serves as a unique identifier of any item from inventory.
 * That is kinda flexible.
  */
public class FeatureSkinElementSlugs
{
	/// <summary>
	/// Key by slugs. skinSlug defaults to null and directReference is null in this form.
	/// </summary>
	public FeatureSkinElementSlugs(string featureSlug, string resourceSlug, string skinSlug = null)
	{
		this.featureSlug = featureSlug;
		this.resourceSlug = resourceSlug;
		this.skinSlug = skinSlug;
		this.directReference = null;
	}
	/// <summary>
	/// Key by object. All slugs are null, so two such keys are equal only when their references are
	/// equal.
	/// </summary>
	public FeatureSkinElementSlugs(Object directReference)
	{
		this.directReference = directReference;

		this.featureSlug = null;
		this.resourceSlug = null;
		this.skinSlug = null;
	}
	public string featureSlug { get; private set; }
	public string skinSlug { get; private set; }
	public string resourceSlug { get; private set; }
	public Object directReference { get; private set; }

	public override bool Equals(object obj)
	{
		// If parameter is null return false.
		if (obj == null)
		{
			return false;
		}

		// If parameter cannot be cast to FeatureSkinElementSlugs return false.
		FeatureSkinElementSlugs castedObj = obj as FeatureSkinElementSlugs;
		if ((object)castedObj == null)
		{
			return false;
		}

		// Return true if the fields match.
		return (featureSlug == castedObj.featureSlug) && (resourceSlug == castedObj.resourceSlug) && (skinSlug == castedObj.skinSlug)  && (directReference == castedObj.directReference);
	}

	public bool Equals(FeatureSkinElementSlugs p)
	{
		// If parameter is null return false:
		if ((object)p == null)
		{
			return false;
		}

		// Return true if the fields match:
		return (featureSlug == p.featureSlug) && (resourceSlug == p.resourceSlug) && (skinSlug == p.skinSlug) && (directReference == p.directReference);
	}

	/// <summary>
	/// directReference is left out, so every object-only key hashes to 0. This still agrees with
	/// Equals, because equal keys always have equal slugs.
	/// </summary>
	public override int GetHashCode()
	{
		return (featureSlug == null ? 0 : featureSlug.GetHashCode())
			^ (resourceSlug == null ? 0 : resourceSlug.GetHashCode())
			^ (skinSlug == null ? 0 : skinSlug.GetHashCode());
	}

	public override string ToString()
	{
		return string.Format("[FeatureSkinElementSlugs: featureSlug={0}, skinSlug={1}, resourceSlug={2}, reference={3}]",
			featureSlug == null ? "null" : featureSlug,
			skinSlug == null ? "null" : skinSlug,
			resourceSlug == null ? "null" : resourceSlug,
			directReference == null ? "null" : directReference.ToString()
		);
	}

	/// <summary>
	/// directReference is typed UnityEngine.Object, so its == is Unity's overload. A destroyed
	/// object compares equal to null.
	/// </summary>
	public static bool operator ==(FeatureSkinElementSlugs a, FeatureSkinElementSlugs b)
	{
		// If both are null, or both are same instance, return true.
		if (System.Object.ReferenceEquals(a, b))
		{
			return true;
		}

		// If one is null, but not both, return false.
		if (((object)a == null) || ((object)b == null))
		{
			return false;
		}

		// Return true if the fields match:
		return a.featureSlug == b.featureSlug && a.resourceSlug == b.resourceSlug && a.skinSlug == b.skinSlug && a.directReference == b.directReference;
	}

	public static bool operator !=(FeatureSkinElementSlugs a, FeatureSkinElementSlugs b)
	{
		return !(a == b);
	}
}
