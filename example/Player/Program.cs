// The host's part: `dotnet run --project example/Player -- <program>` starts versus, tournament or
// tower and reads commands from stdin until its end or until the game quits.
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
			return 0;
		}
	}
}
