// The host's scenes: for each scene name, the GameObjects that the scripts look up, with their script
// components and the inspector fields a scene would have set (blank skins, styles and textures, arrays
// sized to what the code reads, plain placeholder texts). One file a scene or group of scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
	static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);

	static Scenes()
	{
		foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic))
		{
			if (m.Name.StartsWith("SC_") && m.GetParameters().Length == 0) builders[m.Name] = (Action)Delegate.CreateDelegate(typeof(Action), m);
		}
		prefabs["Prefabs/ResultPage_Sgl"] = ResultPageSglPrefab;
		prefabs["Prefabs/TipGame"] = TipGamePrefab;
	}

	/// <summary>Builds the named scene (names match ignoring case); a scene with no builder is empty.</summary>
	public static void Build(string name)
	{
		Action build;
		if (builders.TryGetValue(name, out build)) build();
	}

	/// <summary>Builds a prefab that the scripts load from Resources; null for a path that is no prefab.</summary>
	public static GameObject BuildPrefab(string path)
	{
		Func<GameObject> build;
		return prefabs.TryGetValue(path, out build) ? build() : null;
	}

	/// <summary>The objects that live from the program's start to its end, created once before SC_Title.</summary>
	public static void BuildPersistent()
	{
		Add<gameManager>(Obj("gameManager"));
		Add<Script_SoundManager>(Obj("SoundManager"));
		Add<AndroidManager>(Obj(JavaSide.Receiver));
		Add<FBInteractive>(Obj("FBInteractive"));
		Add<ConnectServer>(Obj("ConnectServer"));
	}

	// ---- building blocks ----

	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static GameObject Obj(string name, Vector3 localPosition, Transform parent = null)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A screen picture (GUITexture) named after its object, with a blank texture.</summary>
	static GameObject Picture(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, localPosition, parent);
		GUITexture t = go.AddComponent<GUITexture>();
		t.texture = new Texture2D(name);
		return go;
	}

	/// <summary>Adds a script and fills its inspector fields; pairs of (field name, value) set fields, an int
	/// value for an array field gives its size.</summary>
	static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
	{
		T c = go.AddComponent<T>();
		Fill(c, fields);
		return c;
	}

	static void Fill(Component c, object[] fields)
	{
		Dictionary<string, object> given = new Dictionary<string, object>();
		for (int i = 0; i + 1 < fields.Length; i += 2) given[(string)fields[i]] = fields[i + 1];
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				object value;
				if (given.TryGetValue(f.Name, out value))
				{
					if (f.FieldType.IsArray && value is int) f.SetValue(c, Blanks(f.FieldType.GetElementType(), (int)value, f.Name));
					else f.SetValue(c, value);
				}
				else if (f.FieldType.IsArray)
				{
					Array a = f.GetValue(c) as Array;
					f.SetValue(c, a == null ? Blanks(f.FieldType.GetElementType(), 0, f.Name) : Blanks(f.FieldType.GetElementType(), a.Length, f.Name));
				}
				else
				{
					object blank = Blank(f.FieldType, f.Name);
					if (blank != null && f.GetValue(c) == null) f.SetValue(c, blank);
				}
			}
		}
	}

	static Array Blanks(Type element, int size, string name)
	{
		Array a = Array.CreateInstance(element, size);
		for (int i = 0; i < size; i++) a.SetValue(Blank(element, name + i), i);
		return a;
	}

	/// <summary>What an inspector field holds in a scene where the art is missing.</summary>
	static object Blank(Type type, string name)
	{
		if (type == typeof(GUISkin)) return new GUISkin { name = name };
		if (type == typeof(GUIStyle)) return new GUIStyle { name = name };
		if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(name);
		if (type == typeof(Material)) return new Material { name = name };
		if (type == typeof(string)) return "";
		return null;
	}

	/// <summary>Every menu scene's spinner and popup window.</summary>
	static void Common()
	{
		Add<Script_Spinner>(Obj("Spinner"));
		GameObject pop = Obj("PopUpWindow");
		Add<Script_NothingBG>(pop);
		Add<Script_PopupWindow>(pop);
	}

	/// <summary>A script that carries the full-screen blocker beside it, as the popups do.</summary>
	static T Popup<T>(string name, params object[] fields) where T : Component, new()
	{
		GameObject go = Obj(name);
		Add<Script_NothingBG>(go);
		return Add<T>(go, fields);
	}

	static void FlowCup(Transform parent = null)
	{
		Add<backCupFlow>(Obj("BackgroundFlowCup", parent));
	}
}
