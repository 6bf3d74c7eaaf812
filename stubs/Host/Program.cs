// The program's start: `dotnet run --project stubs/Host [-- --prefs FILE] [--seed N] [--level N] [--rival-leaves N]`,
// commands on standard input.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game", "PlayerPrefs.json");
		int seed = 1, level = 1, rivalLeaves = 0;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
			else if (args[i] == "--level") level = int.Parse(args[i + 1]);
			else if (args[i] == "--rival-leaves") rivalLeaves = int.Parse(args[i + 1]);
		}
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
		UnityEngine.Debug.Sink = Console.Error.WriteLine;
		GameHost host = new GameHost(Console.Out, prefs, seed);
		// The test player's level at its first login, and the stand-in rival's leaving (after N steps of a match).
		host.Server.Player(host.Java.AppCenterId).Level = level;
		host.Server.OpponentLeavesAfterSteps = rivalLeaves;
		host.Run(Console.In);
		return 0;
	}
}
