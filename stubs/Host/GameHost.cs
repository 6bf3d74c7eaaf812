// The host: stands in for the Unity player. It sets the screen, seeds the random generator, names the
// PlayerPrefs file, builds the scenes the scripts expect, runs the fixed-step frame loop and reads the
// commands of a session (frames N, click X Y, back, screen, quit).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.IO;
using UnityEngine;

public class GameHost
{
	public const string FirstScene = "SC_Title";

	readonly TextWriter output;

	/// <summary>The game server's stand-in, on this machine.</summary>
	public readonly GameServer Server = new GameServer();
	/// <summary>The Android Java side's stand-in.</summary>
	public readonly JavaSide Java = new JavaSide();

	public GameHost(TextWriter output, string prefsFile, int seed)
	{
		this.output = output;
		RestoreStatics();
		Engine.Reset();
		Server.Requested = request => { lock (output) output.WriteLine(request); };
		// The stand-in server's clock is the game's: the time the frames have run since the start.
		DateTime started = DateTime.UtcNow;
		Server.Clock = () => started.AddSeconds(Time.realtimeSinceStartup);
		Server.Random = new System.Random(seed);
		Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", Server.Address);
		AndroidJavaObject.JavaSide = Java.Call;
		Java.Called = call => { lock (output) output.WriteLine("java " + call); };
		FB.Logout();
		Screen.SetResolution(960, 640, true);
		UnityEngine.Random.seed = seed;
		PlayerPrefs.FilePath = prefsFile;
		Engine.UrlOpened = url => output.WriteLine("open " + url);
		Engine.SceneBuilder = Scenes.Build;
		Engine.PrefabBuilder = Scenes.BuildPrefab;
	}

	public bool Quit { get; private set; }

	// The scripts' static fields as a fresh program has them (taken before the first start), put back
	// at each start, so a start in the same process begins as a new one (game select's tab, the
	// carried net result page).
	static List<KeyValuePair<FieldInfo, object>> statics;

	static void RestoreStatics()
	{
		if (statics == null)
		{
			statics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in typeof(gameManager).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
			}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, s.Value);
	}

	/// <summary>Creates the persistent objects, then builds what the title scene holds and loads it.</summary>
	public void Start()
	{
		Engine.BeginLoading();
		Scenes.BuildPersistent();
		Engine.EndLoading();
		Engine.LoadScene(FirstScene);
	}

	/// <summary>Stops the stand-in server.</summary>
	public void Stop()
	{
		Server.Dispose();
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step();
	}

	public void Screenshot()
	{
		output.WriteLine("scene " + Engine.LoadedScene);
		foreach (DrawnControl c in GUI.LastFrame) output.WriteLine(c.ToString());
	}

	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Presses at (x1, y1), moves to (x2, y2) in even steps over n frames and releases there.</summary>
	public void Drag(float x1, float y1, float x2, float y2, int n)
	{
		Input.Press(x1, y1);
		Frames(1);
		for (int i = 1; i <= n; i++)
		{
			Input.Move(x1 + (x2 - x1) * i / n, y1 + (y2 - y1) * i / n);
			Frames(1);
		}
		Input.Release();
		Frames(1);
	}

	/// <summary>Carries out one command line; false once the session ends.</summary>
	public bool Execute(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return true;
		switch (parts[0])
		{
		case "frames":
			Frames(int.Parse(parts[1], CultureInfo.InvariantCulture));
			break;
		case "click":
			Input.Click(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
			Frames(1);
			break;
		case "drag":
			Drag(Float(parts[1]), Float(parts[2]), Float(parts[3]), Float(parts[4]), int.Parse(parts[5], CultureInfo.InvariantCulture));
			break;
		case "back":
			Input.Back();
			Frames(1);
			break;
		case "type":
			// The rest of the line, typed into the text field last clicked; \b is a backspace.
			Input.Type(line.Trim().Substring(4).TrimStart().Replace("\\b", "\b"));
			Frames(1);
			break;
		case "screen":
			Screenshot();
			break;
		case "quit":
			Engine.Broadcast("OnApplicationQuit");
			Quit = true;
			return false;
		default:
			output.WriteLine("unknown command: " + parts[0]);
			break;
		}
		if (Engine.QuitRequested)
		{
			output.WriteLine("application quit");
			Quit = true;
			return false;
		}
		return true;
	}

	public void Run(TextReader input)
	{
		Start();
		string line;
		while ((line = input.ReadLine()) != null)
			if (!Execute(line)) break;
		Stop();
		output.Flush();
	}
}
