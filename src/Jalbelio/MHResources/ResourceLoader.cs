using UnityEngine;

namespace Jalbelio.MHResources
{
	/// <summary>
	/// Resolves feature, skin and resource slugs through the feature inventories in
	/// Resources/SkinsInBuild. Without a skin slug the first skin that has the resource wins.
	/// </summary>
	public static class ResourceLoader
	{
		public static Object Load(FeatureSkinElementSlugs slugs)
		{
			if (slugs.directReference != null)
			{
				return slugs.directReference;
			}
			// The program's own inventories (ConfigMain.Skins_in_build) come first, as the build's
			// skins would; a resource they lack comes from the shared ones.
			string programFolder = ConfigManager.ConfigMain == null ? null : ConfigManager.ConfigMain.Skins_in_build;
			if (!string.IsNullOrEmpty(programFolder))
			{
				Object own = Find(Resources.Load<FeatureInventory>(programFolder + "/" + slugs.featureSlug), slugs);
				if (own != null)
				{
					return own;
				}
			}
			FeatureInventory inventory = Resources.Load<FeatureInventory>(FeatureInventory.buildFolderResources + "/" + slugs.featureSlug);
			if (inventory == null)
			{
				Logger.Error("No feature inventory " + slugs.featureSlug + " for " + slugs);
				return null;
			}
			return Find(inventory, slugs);
		}

		private static Object Find(FeatureInventory inventory, FeatureSkinElementSlugs slugs)
		{
			if (inventory == null)
			{
				return null;
			}
			if (slugs.skinSlug == null)
			{
				return inventory.GetResourceReferenceFromFirstSkin(slugs.resourceSlug);
			}
			FeatureSkinInventory skin = inventory.GetSkin(slugs.skinSlug);
			return skin == null ? null : skin.GetResourceReference(slugs.resourceSlug);
		}

		public static T Load<T>(FeatureSkinElementSlugs slugs) where T : Object
		{
			return Load(slugs) as T;
		}

		public static GameObject LoadPrefab(FeatureSkinElementSlugs slugs)
		{
			return Load<GameObject>(slugs);
		}

		public static GameObject LoadPrefab(string featureSlug, string resourceSlug, string skinSlug)
		{
			return LoadPrefab(new FeatureSkinElementSlugs(featureSlug, resourceSlug, skinSlug));
		}
	}
}
