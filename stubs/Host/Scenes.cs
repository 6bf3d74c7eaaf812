// The host's scenes: for each scene name, the GameObjects that the scripts look up, with their script
// components and the inspector fields a scene would have set.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);

	/// <summary>Builds the named scene; a scene with no builder is empty.</summary>
	public static void Build(string name)
	{
		Action build;
		if (builders.TryGetValue(name, out build)) build();
	}

	/// <summary>Builds a prefab that the scripts load from Resources; null for a path that is no prefab.</summary>
	public static GameObject BuildPrefab(string path)
	{
		return null;
	}
}
