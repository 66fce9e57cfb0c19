using System;
using System.IO;
using Player;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A program run in the player as a user runs it, in this process: a fresh data folder, bus,
	/// singletons and scene, a fixed random seed, and the player's commands.
	/// </summary>
	public class Play
	{
		private readonly PlayerHost host;

		/// <param name="dataDir">an earlier run's data folder, to start the app again on it</param>
		public Play(string program, int seed = 1, string dataDir = null)
		{
			string dir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			Jalbelio.Events.EventBus.ResetInstance();
			ResetSingletons();
			UnityEngine.Random.InitState(seed);
			host = new PlayerHost(program);
		}

		/// <summary>
		/// The game's lazy singletons (static _instance fields) start empty, as in a new app.
		/// </summary>
		static void ResetSingletons()
		{
			foreach (Type type in typeof(ConfigMain).Assembly.GetTypes())
			{
				System.Reflection.FieldInfo field = type.GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
				if (field != null && field.FieldType == type && !type.ContainsGenericParameters)
					field.SetValue(null, null);
			}
		}

		/// <summary>
		/// Runs the test with the program's game server at a server stand-in of its own.
		/// </summary>
		public static void WithServer(string program, Action run)
		{
			ConfigUrls urls = UnityEngine.Resources.Load<ConfigUrls>("Programs/" + program + "/ConfigUrls");
			string before = urls.Mhapi_base;
			using (GameServer.LocalServer server = new GameServer.LocalServer())
			{
				urls.Mhapi_base = server.BaseUrl;
				try
				{
					run();
				}
				finally
				{
					urls.Mhapi_base = before;
				}
			}
		}

		public bool Ended { get { return host.Ended; } }

		public string Tree()
		{
			return PlayerHost.Tree();
		}

		public Play Wait(float seconds)
		{
			host.Wait(seconds);
			return this;
		}

		/// <summary>
		/// Taps the object at the path, which must be there.
		/// </summary>
		public Play Click(string path)
		{
			Assert.Equal("", host.Command("click " + path));
			return this;
		}

		public Play Command(string line)
		{
			Assert.Equal("", host.Command(line));
			return this;
		}
	}
}
