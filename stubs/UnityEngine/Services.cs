// Stand-in for the Unity engine's services: Time, Debug, PlayerPrefs (in memory), Resources
// (assets that the host registers by path), Application, Screen, and the device parts (Input's
// accelerometer and gyro, Handheld.Vibrate).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime => deltaTime;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			time = realtimeSinceStartup = deltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		/// <summary>Every message, kept so that a host can show or check them.</summary>
		public static readonly List<string> messages = new List<string>();
		/// <summary>Where messages go besides the list; the host may silence it.</summary>
		public static Action<string> output = Console.WriteLine;

		static void Write(string kind, object message)
		{
			var line = kind + message;
			messages.Add(line);
			output?.Invoke(line);
		}

		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("warning: ", message);
		public static void LogError(object message) => Write("error: ", message);
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int fallback = 0) => values.TryGetValue(key, out var v) && v is int i ? i : fallback;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string fallback = "") => values.TryGetValue(key, out var v) && v is string s ? s : fallback;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
		public static void Save() { }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The host's part: an asset under Resources/ at path (without extension).</summary>
		public static void Register(string path, Object asset)
		{
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = asset;
		}

		internal static void Clear() => assets.Clear();

		public static Object Load(string path) => assets.TryGetValue(path, out var a) ? a : null;
		public static Object Load(string path, Type type) => Load(path) is Object a && type.IsInstanceOfType(a) ? a : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
		public static Object[] LoadAll(string folder) =>
			assets.Where(p => p.Key.StartsWith(folder + "/")).OrderBy(p => p.Key).Select(p => p.Value).ToArray();
	}

	public enum RuntimePlatform { Android, WindowsEditor }

	public static class Application
	{
		public static bool isPlaying = true;
		/// <summary>The platform the game runs on: the pretend device is an Android phone unless the host says otherwise.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistent-data");
		/// <summary>The scenes of the build, in build order; the host fills it.</summary>
		public static List<string> levels = new List<string>();
		/// <summary>Builds a scene by name: the host's part, as the engine reads scene files.</summary>
		public static Action<string> sceneBuilder;
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; } = "";
		/// <summary>The last address OpenURL was asked for; a device would open it in a browser.</summary>
		public static string openedUrl;
		/// <summary>How long, in real seconds, an asynchronous load takes.</summary>
		public static float loadSeconds = 0.5f;
		static readonly List<(string name, AsyncOperation op, float at)> loads = new List<(string, AsyncOperation, float)>();

		public static void OpenURL(string url)
		{
			openedUrl = url;
			Debug.Log("OpenURL " + url);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			loads.Add((name, op, Time.realtimeSinceStartup + loadSeconds));
			return op;
		}

		/// <summary>
		/// Loads the level synchronously, as the engine does with LoadLevel. The first level, which
		/// the player starts in, gets no OnLevelWasLoaded.
		/// </summary>
		public static void LoadLevel(string name)
		{
			bool first = loadedLevelName == "";
			Engine.UnloadScene();
			loadedLevel = levels.IndexOf(name);
			loadedLevelName = name;
			sceneBuilder?.Invoke(name);
			if (!first) Engine.LevelWasLoaded(loadedLevel);
		}

		internal static void Reset()
		{
			platform = RuntimePlatform.Android;
			loadedLevelName = "";
			loads.Clear();
		}

		/// <summary>An asynchronous load finishes at the end of the frame in which its time is up.</summary>
		internal static void FinishLoads()
		{
			foreach (var load in loads.ToArray())
			{
				if (load.at > Time.realtimeSinceStartup) continue;
				loads.Remove(load);
				LoadLevel(load.name);
				load.op.isDone = true;
			}
		}
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
	}

	/// <summary>The device's sensors; the host sets the readings.</summary>
	public static class Input
	{
		public static Vector3 acceleration;
		public static readonly Gyroscope gyro = new Gyroscope();
	}

	public static class Handheld
	{
		/// <summary>How many times the device was asked to vibrate.</summary>
		public static int vibrations;
		public static void Vibrate() => vibrations++;
	}
}
