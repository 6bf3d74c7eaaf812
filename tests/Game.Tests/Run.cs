using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the program from its start, with a PlayerPrefs file of its own; what the host prints is kept.</summary>
public sealed class Run : IDisposable
{
	public readonly StringWriter Output = new StringWriter();
	public readonly List<Exception> Errors = new List<Exception>();
	public readonly GameHost Host;
	/// <summary>Keeps the PlayerPrefs file for a later run of the same device.</summary>
	public bool KeepPrefs;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	public Run() : this(null) { }

	/// <summary>A second start of the same device: the PlayerPrefs of an earlier run.</summary>
	public Run(Run earlier, params object[] prefsBefore)
	{
		if (earlier != null) prefs = earlier.prefs;
		// PlayerPrefs the device holds before the start: pairs of key and int or string.
		PlayerPrefs.FilePath = prefs;
		for (int i = 0; i + 1 < prefsBefore.Length; i += 2)
		{
			if (prefsBefore[i + 1] is int) PlayerPrefs.SetInt((string)prefsBefore[i], (int)prefsBefore[i + 1]);
			else PlayerPrefs.SetString((string)prefsBefore[i], (string)prefsBefore[i + 1]);
		}
		Host = new GameHost(Output, prefs, 1);
		UnityEngine.Debug.ExceptionRaised = e => Errors.Add(e);
		Host.Start();
	}

	public void Frames(int n) { Host.Frames(n); }

	/// <summary>A player who accepted the terms and finished the tutorials, at the given level on the server.</summary>
	public static Run Veteran(int level = 10)
	{
		Run run = new Run(null, "PolicyOK", 1, "TutorStep", 920, "stopTutorStep", 100);
		run.Server.Player(run.Host.Java.AppCenterId).Level = level;
		return run;
	}

	public GameServer Server { get { return Host.Server; } }

	/// <summary>The player's state on the stand-in server.</summary>
	public PlayerState Player { get { return Host.Server.Player(Host.Java.AppCenterId); } }

	/// <summary>Runs frames until the scene loads (at most the given number); true if it did.</summary>
	public bool Until(string scene, int maxFrames = 300)
	{
		for (int i = 0; i < maxFrames && Engine.LoadedScene != scene; i++) Host.Frames(1);
		return Engine.LoadedScene == scene;
	}

	/// <summary>From the start to the main menu: the terms are accepted if asked, then the login runs; the
	/// day's notices and the daily board that the main menu opens first are closed unless asked to stay.</summary>
	public void LogIn(bool keepPopups = false)
	{
		Frames(40);
		if (Screen().Contains("I agree to the terms of service"))
		{
			Click(480, 300);
			Click(480, 570);
		}
		Assert.True(Until("SC_Mainmenu"), "the login did not reach the main menu");
		Frames(5);
		if (keepPopups) return;
		CloseNotices();
		if (!Screen().Contains("Daily Check-in")) return;
		// The stamp's reward popup, its OK, then the board's close.
		Frames(90);
		Click(450, 510);
		Click(700, 580);
		Frames(5);
	}

	/// <summary>Closes the main menu's notices, one after the other.</summary>
	public void CloseNotices()
	{
		for (int i = 0; i < 5 && Screen().Contains("[Common/NoticeBg]"); i++)
		{
			Click(926, 605);
			Frames(20);
		}
	}

	public void Click(float x, float y) { Host.Execute("click " + x + " " + y); }

	/// <summary>What the host's `screen` command prints.</summary>
	public string Screen()
	{
		int start = Output.GetStringBuilder().Length;
		Host.Screenshot();
		return Output.ToString().Substring(start);
	}

	/// <summary>The numbers drawn with a digit strip: runs of adjacent digit cells on one row, read left to right.</summary>
	public List<int> Numbers(string strip)
	{
		List<DrawnControl> digits = new List<DrawnControl>();
		foreach (DrawnControl c in GUI.LastFrame)
			if (c.Text != null && c.Text.StartsWith("[" + strip + "]#")) digits.Add(c);
		digits.Sort((a, b) => a.Rect.y != b.Rect.y ? a.Rect.y.CompareTo(b.Rect.y) : a.Rect.x.CompareTo(b.Rect.x));
		List<int> numbers = new List<int>();
		DrawnControl last = null;
		foreach (DrawnControl d in digits)
		{
			int digit = int.Parse(d.Text.Substring(strip.Length + 3));
			bool joined = last != null && last.Rect.y == d.Rect.y && Math.Abs(last.Rect.x + last.Rect.width - d.Rect.x) < 1f;
			// Cell 10 of a score strip is the thousands comma: it joins the digits on either side.
			if (digit > 9) { if (joined) last = d; continue; }
			if (joined) numbers[numbers.Count - 1] = numbers[numbers.Count - 1] * 10 + digit;
			else numbers.Add(digit);
			last = d;
		}
		return numbers;
	}

	public void Dispose()
	{
		UnityEngine.Debug.ExceptionRaised = null;
		Host.Stop();
		if (!KeepPrefs && File.Exists(prefs)) File.Delete(prefs);
	}
}
