/*
 * Checks how resources are found and reused. ResourceLoader chooses a skin that has the resource,
 * or only the named skin when one is given. PoolManager hands released objects out again and
 * destroys objects it never spawned. Each test starts from a reset bus and player loop.
 */
using Jalbelio.MHResources;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
	public class ResourceTests
	{
		public ResourceTests()
		{
			Jalbelio.Events.EventBus.ResetInstance();
			PlayerLoop.Reset();
		}

		[Fact]
		public void ResourceLoaderFindsTheFirstSkinWithTheResourceOrTheNamedSkin()
		{
			Rules.Fresh.Start(); // no program, so no build skin
			FeatureInventory inventory = Resources.Load<FeatureInventory>("SkinsInBuild/MainMenuExtras");
			UnityEngine.Object button = ResourceLoader.Load(new FeatureSkinElementSlugs("MainMenuExtras", "ExtrasBtn"));
			Assert.NotNull(button);
			FeatureSkinInventory alt = new FeatureSkinInventory();
			alt.Slug = "Alt";
			UnityEngine.Object other = ScriptableObject.CreateInstance<ScriptableObject>();
			alt.AddResource("Other", other);
			// The inserted skin comes first in the inventory that ResourceLoader reads. The
			// finally block removes it even when an assertion fails.
			inventory.Skins.Insert(0, alt);
			try
			{
				// Alt lacks ExtrasBtn, so the search goes on to the skin that has it.
				Assert.Same(button, ResourceLoader.Load(new FeatureSkinElementSlugs("MainMenuExtras", "ExtrasBtn")));
				Assert.Same(other, ResourceLoader.Load(new FeatureSkinElementSlugs("MainMenuExtras", "Other")));
				// When a skin is named, only that skin is searched, with no fallback.
				Assert.Null(ResourceLoader.Load(new FeatureSkinElementSlugs("MainMenuExtras", "ExtrasBtn", "Alt")));
				Assert.Same(button, ResourceLoader.LoadPrefab("MainMenuExtras", "ExtrasBtn", "Default"));
				Assert.Null(ResourceLoader.Load(new FeatureSkinElementSlugs("NoSuchFeature", "ExtrasBtn")));
			}
			finally
			{
				inventory.Skins.Remove(alt);
			}
		}

		[Fact]
		public void PoolReusesReleasedObjectsAndDestroysStrangers()
		{
			GameObject prefab = Resources.Load<GameObject>("Prefabs/SplashScreenLoader/Splash");
			GameObject first = PoolManager.SpawnObject(prefab);
			PoolManager.ReleaseObject(first);
			// Releasing deactivates the object and keeps it for reuse.
			Assert.False(first.activeInHierarchy);
			Assert.Same(first, PoolManager.SpawnObject(prefab));
			Assert.True(first.activeInHierarchy);
			// The pool is empty again, so a new object is made.
			Assert.NotSame(first, PoolManager.SpawnObject(prefab));

			GameObject stranger = new GameObject("Stranger");
			PoolManager.ReleaseObject(stranger);
			PlayerLoop.Step(0.1f);
			// The stranger is destroyed by the next step; Unity's == operator reports a destroyed
			// object as null.
			Assert.True(stranger == null);
		}
	}
}
