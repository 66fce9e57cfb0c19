/*
 * Covers the asset keys and lists behind skins and icons. Slug keys compare by their slugs, and
 * object keys compare by reference. The feature inventory looks up skins, resources and keywords.
 * Local corners yield the rect width. The icon set keeps one icon for each accepted size.
 */
using Jalbelio.IconSets;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
	public class InventoryTests
	{
		[Fact]
		public void SlugKeysAreEqualBySlugsAndObjectKeysByReference()
		{
			FeatureSkinElementSlugs a = new FeatureSkinElementSlugs("feature", "resource");
			// A null skin slug equals the two-argument form.
			FeatureSkinElementSlugs b = new FeatureSkinElementSlugs("feature", "resource", null);
			Assert.True(a == b);
			Assert.True(a.Equals((object)b));
			Assert.Equal(a.GetHashCode(), b.GetHashCode());
			Assert.False(a == new FeatureSkinElementSlugs("feature", "resource", "skin"));
			Assert.False(a.Equals(null));

			Object one = ScriptableObject.CreateInstance<ScriptableObject>();
			Object two = ScriptableObject.CreateInstance<ScriptableObject>();
			Assert.True(new FeatureSkinElementSlugs(one) == new FeatureSkinElementSlugs(one));
			Assert.True(new FeatureSkinElementSlugs(one) != new FeatureSkinElementSlugs(two));
			// The object form always hashes to 0 here, so equal objects share a hash code.
			Assert.Equal(0, new FeatureSkinElementSlugs(one).GetHashCode());
		}

		[Fact]
		public void FeatureInventoryFindsSkinsResourcesAndKeywords()
		{
			FeatureInventory inventory = ScriptableObject.CreateInstance<FeatureInventory>();
			// Surrounding spaces are trimmed and the repeated "Dark" is not added, so two skins
			// remain.
			inventory.AddSkin(" Common ");
			inventory.AddSkin("Dark");
			inventory.AddSkin("Dark");
			Assert.Equal(2, inventory.Skins.Count);
			Assert.Equal("Common", inventory.GetSkin().Slug);
			// Skin lookup is case-sensitive, so "dark" finds nothing.
			Assert.Null(inventory.GetSkin("dark"));

			Object prefab = ScriptableObject.CreateInstance<ScriptableObject>();
			inventory.GetSkin("Dark").AddResource("Button", prefab);
			// The resource sits in the second skin, Dark, yet it is found: the lookup goes on past
			// Common, which lacks it.
			Assert.Same(prefab, inventory.GetResourceReferenceFromFirstSkin("Button"));
			Assert.Null(inventory.GetResourceReferenceFromFirstSkin("Missing"));

			// Keyword checks ignore case. "unnamed" counts as a keyword although no skin carries
			// that name.
			Assert.True(inventory.HasKeyword("DARK"));
			Assert.True(inventory.HasKeyword("unnamed"));
			Assert.False(inventory.HasKeyword("light"));
			// The inventory's slug cannot be changed once set.
			Assert.Throws<System.InvalidOperationException>(() => inventory.Slug = "changed");
		}

		[Fact]
		public void TheWidthFromLocalCornersIsTheRectsWidth()
		{
			RectTransform rect = new GameObject("Rect").GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(120, 40);
			// With the default pivot of 0.5, the corners run from x -60 to 60, so 60 - (-60) =
			// 120.
			Assert.Equal(120f, rect.GetWidthFromLocalCorners());
		}

		[Fact]
		public void IconSetKeepsOneIconPerKnownSize()
		{
			IconSet set = ScriptableObject.CreateInstance<IconSet>();
			Object first = ScriptableObject.CreateInstance<ScriptableObject>();
			Object second = ScriptableObject.CreateInstance<ScriptableObject>();
			set.SetAndroidIcon(48, first);
			// The second icon set for size 48 replaces the first.
			set.SetAndroidIcon(48, second);
			// Size 50 is not accepted, so nothing is stored for it.
			set.SetAndroidIcon(50, first);
			set.SetAndroidNotificationIcon(24, first);
			Assert.Same(second, set.GetAndroidIcon(48));
			Assert.Null(set.GetAndroidIcon(50));
			Assert.Same(first, set.GetAndroidNotificationIcon(24));
			// Notification icons are kept apart from app icons, so size 48 has no notification
			// icon.
			Assert.Null(set.GetAndroidNotificationIcon(48));
		}
	}
}
