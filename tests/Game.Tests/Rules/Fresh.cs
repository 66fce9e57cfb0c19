using System;
using System.IO;
using UnityEngine;

namespace Game.Tests.Rules
{
	/// <summary>
	/// For tests that run no program: a fresh bus, scene, clock and data folder, and frames on the
	/// simulated clock.
	/// </summary>
	internal static class Fresh
	{
		public static string Start()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			Jalbelio.Events.EventBus.ResetInstance();
			PlayerLoop.Reset();
			return dir;
		}

		/// <summary>
		/// Quarter-second frames, which the float clock adds up exactly.
		/// </summary>
		public static void Run(int seconds)
		{
			for (int i = 0; i < seconds * 4; i++)
			{
				PlayerLoop.Step(0.25f);
			}
		}
	}
}
