// The host's part: `dotnet run --project example/Player -- <program>` starts versus, tournament or
// tower and reads commands from stdin until its end or until the game quits; the game server stand-in runs
// beside it.
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: Player <versus|tournament|tower>");
				return 2;
			}
			PlayerHost host;
			GameServer.LocalServer server = StartGameServer(args[0]);
			try
			{
				host = new PlayerHost(args[0]);
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
				return 2;
			}
			string line;
			while (!host.Ended && (line = Console.ReadLine()) != null)
				Console.Write(host.Command(line));
			server?.Dispose();
			return 0;
		}

		/// <summary>
		/// The game server stand-in, on the port that the program's ConfigUrls.Mhapi_base names (none for port 0).
		/// </summary>
		static GameServer.LocalServer StartGameServer(string program)
		{
			ConfigUrls urls = UnityEngine.Resources.Load<ConfigUrls>("Programs/" + program + "/ConfigUrls");
			Uri uri;
			if (urls == null || !Uri.TryCreate(urls.Mhapi_base, UriKind.Absolute, out uri) || uri.Port <= 0)
				return null;
			try
			{
				return new GameServer.LocalServer(uri.Port);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Game server stand-in cannot listen on " + urls.Mhapi_base + ": " + e.Message);
				return null;
			}
		}
	}
}
