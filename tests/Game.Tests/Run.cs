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
	public Run(Run earlier)
	{
		if (earlier != null) prefs = earlier.prefs;
		Host = new GameHost(Output, prefs, 1);
		UnityEngine.Debug.ExceptionRaised = Errors.Add;
		Host.Start();
	}

	public void Frames(int n) { Host.Frames(n); }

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
