// Stand-ins for Unity's runtime services (Unity engine, not rebuilt): Time (from the stand-in's frame loop),
// Debug (to the console), Application (paths in a folder), PlayerPrefs (a file in that folder),
// ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float timeScale { get; set; } = 1f;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return time; }
		}

		public static float fixedTime
		{
			get { return time; }
		}

		/// <summary>The player's real time: the frames the loop has run (it runs them faster than the clock when nothing waits), never reset.</summary>
		public static float realtimeSinceStartup { get; private set; }

		public static int frameCount { get; internal set; }

		internal static void Advance(float frame)
		{
			unscaledDeltaTime = frame;
			unscaledTime += frame;
			realtimeSinceStartup += frame;
			deltaTime = frame * timeScale;
			time += deltaTime;
		}

		internal static void ResetClock()
		{
			time = 0f;
			deltaTime = 0f;
			unscaledTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static bool developerConsoleVisible { get; set; }

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void Log(object message, Object context)
		{
			Console.WriteLine(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Console.WriteLine(format, args);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			LogWarning(string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine("Exception: " + exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		public static void Break()
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true)
		{
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum SystemLanguage { Japanese = 22, English = 10, Unknown = 42 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		private static string dataFolder;

		/// <summary>The folder the player's files (save data, PlayerPrefs, cache) go in: setting UNITY_PERSISTENT_DATA_PATH.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					dataFolder = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(dataFolder))
					{
						dataFolder = Path.Combine(Path.GetTempPath(), "unity-player-data");
					}
					Directory.CreateDirectory(dataFolder);
				}
				return dataFolder;
			}
			set
			{
				dataFolder = value;
				Directory.CreateDirectory(value);
				PlayerPrefs.Forget();
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath
		{
			get { return Resources.ProjectRoot; }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isMobilePlatform
		{
			get { return true; }
		}

		public static string version
		{
			get { return "1.0.0"; }
		}

		public static string unityVersion
		{
			get { return "5.6.0f1"; }
		}

		public static string bundleIdentifier
		{
			get { return "com.example.game"; }
		}

		public static string identifier
		{
			get { return bundleIdentifier; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.Japanese; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static int targetFrameRate { get; set; } = 30;

		public static bool runInBackground { get; set; }

		public static int loadedLevel { get; private set; }

		public static string loadedLevelName { get; private set; } = string.Empty;

		/// <summary>Set once the game asked to quit; the player program then ends.</summary>
		public static bool isQuitting { get; private set; }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			isQuitting = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
		}

		/// <summary>Scenes are not written: loading one destroys the scene objects not kept across loads.</summary>
		public static void LoadLevel(string name)
		{
			Debug.Log("Application.LoadLevel " + name);
			foreach (GameObject go in GameObject.SceneObjects())
			{
				if (go.transform.parent == null && !go.dontDestroyOnLoad)
				{
					Object.Destroy(go);
				}
			}
			loadedLevelName = name;
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(index.ToString());
			loadedLevel = index;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}

		public static void LoadLevelAdditive(string name)
		{
			loadedLevelName = name;
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		internal static void Forget()
		{
			values = null;
		}

		private static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		private static void Put(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		public static void SetInt(string key, int value)
		{
			Put(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Put(key, value);
		}

		public static void SetString(string key, string value)
		{
			Put(key, value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}
}
