// Stand-in for Unity's Time, Input, Screen, Application, PlayerPrefs, Resources and Debug, set and read by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float unscaled;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; }
		public static float realtimeSinceStartup { get { return unscaled; } }

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			unscaled = 0;
			timeScale = 1;
		}

		internal static void Advance(float step)
		{
			unscaled += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		static Time() { Reset(); }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>The host sets what the player does: a click (a tap on the device), a held drag, the back key.</summary>
	public static class Input
	{
		static bool nextDown, nextUp, nextEscape, held;
		static Vector3 nextPosition;
		static string nextTyped;
		static bool down, up, escape;
		static bool nextDrag, nextMove;
		static readonly List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Count; } }
		public static int accelerationEventCount { get { return 0; } }
		/// <summary>The characters typed in this frame; '\b' is a backspace.</summary>
		public static string inputString { get; private set; }

		internal static void Reset()
		{
			nextDown = nextUp = nextEscape = held = down = up = escape = false;
			touches.Clear();
			nextDrag = nextMove = false;
			mousePosition = Vector3.zero;
			nextTyped = null;
			inputString = "";
		}

		/// <summary>A tap at a GUI point (y down) in the next frame: pressed in that frame, released in the one after.</summary>
		public static void Click(float x, float y)
		{
			nextPosition = new Vector3(x, Screen.height - y, 0);
			nextDown = true;
			nextUp = true;
		}

		/// <summary>The start of a drag: pressed at a GUI point (y down) in the next frame, with no click.</summary>
		public static void Press(float x, float y)
		{
			nextPosition = new Vector3(x, Screen.height - y, 0);
			nextDown = true;
			nextDrag = true;
		}

		/// <summary>Moves the held press to a GUI point (y down) in the next frame.</summary>
		public static void Move(float x, float y)
		{
			nextPosition = new Vector3(x, Screen.height - y, 0);
			nextMove = true;
		}

		/// <summary>Releases the held press in the next frame.</summary>
		public static void Release() { nextUp = true; }

		/// <summary>Presses the device's back key (Escape) in the next frame.</summary>
		public static void Back() { nextEscape = true; }

		/// <summary>Types the text on the keyboard in the next frame ('\b' deletes a character).</summary>
		public static void Type(string text) { nextTyped = text; }

		/// <summary>The GUI point (y down) of this frame's click, if there is one.</summary>
		public static Vector2? ClickPoint { get; private set; }

		internal static void BeginFrame()
		{
			touches.Clear();
			down = false;
			escape = nextEscape;
			nextEscape = false;
			inputString = nextTyped ?? "";
			nextTyped = null;
			ClickPoint = null;
			up = false;
			if (nextDown)
			{
				mousePosition = nextPosition;
				down = true;
				held = true;
				nextDown = false;
				if (!nextDrag) ClickPoint = new Vector2(nextPosition.x, Screen.height - nextPosition.y);
				nextDrag = false;
				AddTouch(TouchPhase.Began);
			}
			else if (nextMove)
			{
				nextMove = false;
				mousePosition = nextPosition;
				AddTouch(TouchPhase.Moved);
			}
			else if (nextUp)
			{
				nextUp = false;
				held = false;
				up = true;
				AddTouch(TouchPhase.Ended);
			}
		}

		/// <summary>The finger on the screen this frame, where the mouse is.</summary>
		static void AddTouch(TouchPhase phase)
		{
			Touch t = new Touch();
			t.position = new Vector2(mousePosition.x, mousePosition.y);
			t.phase = phase;
			touches.Add(t);
		}

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		static Screen() { width = 960; height = 640; }

		public static int width { get; set; }
		public static int height { get; set; }
		public static int sleepTimeout { get; set; }

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }

		public static void OpenURL(string url)
		{
			if (Engine.UrlOpened != null) Engine.UrlOpened(url);
		}

		public static void Quit() { Engine.QuitRequested = true; }
	}

	/// <summary>Kept in a small file that the host names, as the device keeps them, so a second start sees them.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

		public static string FilePath
		{
			get { return file; }
			set
			{
				file = value;
				values = new Dictionary<string, JsonElement>();
				if (file != null && File.Exists(file))
					values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
			}
		}

		static void Put(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values));
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement e;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			JsonElement e;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetString(string key, string value) { Put(key, value); }
		public static void Save() { }
	}

	/// <summary>Text files under the game's Resources folder become TextAssets; prefabs come from the host;
	/// any other path is missing art and gives a blank texture named after it.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv" };

		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void Reset() { cache.Clear(); }

		public static Object Load(string path)
		{
			Object o;
			if (cache.TryGetValue(path, out o)) return o;
			o = LoadText(path);
			if (o == null && Engine.PrefabBuilder != null)
			{
				bool saved = Engine.buildingAssets;
				Engine.buildingAssets = true;
				try { o = Engine.PrefabBuilder(path); }
				finally { Engine.buildingAssets = saved; }
			}
			if (o == null) o = new Texture2D(path);
			cache[path] = o;
			return o;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (type.IsInstanceOfType(o)) return o;
			if (!(o is Texture2D) || type.GetConstructor(Type.EmptyTypes) == null) return null;
			// Missing art or sound: a blank asset of the asked type, named after the path.
			o = (Object)Activator.CreateInstance(type);
			o.name = path;
			cache[path] = o;
			return o;
		}

		static TextAsset LoadText(string path)
		{
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			return op;
		}
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the host points it at its output, or at nothing.</summary>
		public static Action<string> Sink;

		public static void Log(object message) { if (Sink != null) Sink("log: " + message); }
		public static void LogWarning(object message) { if (Sink != null) Sink("warning: " + message); }

		internal static void LogException(Exception e, string where)
		{
			if (Sink != null) Sink("exception in " + where + ": " + e);
			if (ExceptionRaised != null) ExceptionRaised(e);
		}

		/// <summary>Told of every exception a script throws (Unity logs it and goes on).</summary>
		public static Action<Exception> ExceptionRaised;
	}
}
