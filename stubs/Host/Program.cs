// The program's start: `dotnet run --project stubs/Host [-- --prefs FILE] [--seed N]`, commands on standard input.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game", "PlayerPrefs.json");
		int seed = 1;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
		}
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
		UnityEngine.Debug.Sink = Console.Error.WriteLine;
		GameHost host = new GameHost(Console.Out, prefs, seed);
		host.Run(Console.In);
		return 0;
	}
}
