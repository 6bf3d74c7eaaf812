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
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	public Run()
	{
		Host = new GameHost(Output, prefs, 1);
		UnityEngine.Debug.ExceptionRaised = Errors.Add;
		Host.Start();
	}

	public void Frames(int n) { Host.Frames(n); }

	public void Dispose()
	{
		UnityEngine.Debug.ExceptionRaised = null;
		if (File.Exists(prefs)) File.Delete(prefs);
	}
}
