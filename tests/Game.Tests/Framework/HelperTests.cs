using System;
using System.Collections.Generic;
using System.IO;
using Jalbelio.MHResources;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
	public class HelperTests
	{
		public HelperTests()
		{
			Jalbelio.Events.EventBus.ResetInstance();
			PlayerLoop.Reset();
		}

		[Fact]
		public void ResourceLoaderFindsTheFirstSkinWithTheResourceOrTheNamedSkin()
		{
			FeatureInventory inventory = Resources.Load<FeatureInventory>("SkinsInBuild/MainMenuExtras");
			UnityEngine.Object button = ResourceLoader.Load(new FeatureSkinElementSlugs("MainMenuExtras", "ExtrasBtn"));
			Assert.NotNull(button);
			FeatureSkinInventory alt = new FeatureSkinInventory();
			alt.Slug = "Alt";
			UnityEngine.Object other = ScriptableObject.CreateInstance<ScriptableObject>();
			alt.AddResource("Other", other);
			inventory.Skins.Insert(0, alt);
			try
			{
				Assert.Same(button, ResourceLoader.Load(new FeatureSkinElementSlugs("MainMenuExtras", "ExtrasBtn")));
				Assert.Same(other, ResourceLoader.Load(new FeatureSkinElementSlugs("MainMenuExtras", "Other")));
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
		public void ThrottleDropsTriggersWithinItsTimeOfTheLastRun()
		{
			int runs = 0;
			ThrottleCallback throttle = new ThrottleCallback(() => runs++, "test");
			throttle.throttleTime = 1f;
			throttle.Trigger();
			PlayerLoop.Step(0.5f);
			throttle.Trigger();
			Assert.Equal(1, runs);
			PlayerLoop.Step(0.6f);
			throttle.Trigger();
			PlayerLoop.Step(0.9f);
			throttle.Trigger();
			Assert.Equal(2, runs);
			PlayerLoop.Step(0.2f);
			throttle.Trigger();
			Assert.Equal(3, runs);
		}

		[Fact]
		public void PoolReusesReleasedObjectsAndDestroysStrangers()
		{
			GameObject prefab = Resources.Load<GameObject>("Prefabs/SplashScreenLoader/Splash");
			GameObject first = PoolManager.SpawnObject(prefab);
			PoolManager.ReleaseObject(first);
			Assert.False(first.activeInHierarchy);
			Assert.Same(first, PoolManager.SpawnObject(prefab));
			Assert.True(first.activeInHierarchy);
			Assert.NotSame(first, PoolManager.SpawnObject(prefab));

			GameObject stranger = new GameObject("Stranger");
			PoolManager.ReleaseObject(stranger);
			PlayerLoop.Step(0.1f);
			Assert.True(stranger == null);
		}

		[Fact]
		public void LanguageFillsPlaceholdersAndAMissingKeyReadsAsItself()
		{
			Assert.Equal("Get ready for round 3", Language.Get("GAME_START_ROUND", new Dictionary<string, string> { { "round_number", "3" } }));
			Assert.Equal("NO_SUCH_KEY", Language.Get("NO_SUCH_KEY"));
		}

		[Fact]
		public void PlayerPrefsKeepBoolsAsZeroOrOneAndGiveTheDefaultWhenMissing()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			Assert.Equal(true, MHPlayerPrefs.GetPref(PrefType.BOOL, "sound", true));
			MHPlayerPrefs.SetPref(PrefType.BOOL, "sound", false);
			Assert.Equal(false, MHPlayerPrefs.GetPref(PrefType.BOOL, "sound", true));
			MHPlayerPrefs.SetPref(PrefType.BOOL, "music", true);
			Assert.Equal(1, PlayerPrefs.GetInt("music"));
			MHPlayerPrefs.SetPref(PrefType.INT, "level", 7);
			Assert.Equal(7, MHPlayerPrefs.GetPref(PrefType.INT, "level", 0));
		}
	}
}
