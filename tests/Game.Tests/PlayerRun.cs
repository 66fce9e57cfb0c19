using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	/// <summary>
	/// Runs a program in the player, as a user does, in a process of its own with a fresh data
	/// folder, and returns what it printed.
	/// </summary>
	public static class PlayerRun
	{
		public static string Run(string program, string commands, string dataDir = null)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" " + program)
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			};
			start.Environment["GAME_DATA_DIR"] = dataDir ?? NewDataDir();
			using (Process p = Process.Start(start))
			{
				p.StandardInput.Write(commands.Replace("\r", ""));
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				string errors = p.StandardError.ReadToEnd();
				p.WaitForExit();
				return output + errors;
			}
		}

		public static string NewDataDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
