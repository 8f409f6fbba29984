// Stands in for UnityEngine.Application (records what the game asks of the device), AsyncOperation,
// Resources (text from the Resources folder beside the program, other assets from the host) and
// JsonUtility (over System.Text.Json).
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		static readonly string defaultDataPath = Path.Combine(Path.GetTempPath(), "ArcheryData");

		public static string persistentDataPath = defaultDataPath;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return false; } }

		/// <summary>Recorded: the last URL opened, whether Quit was asked, the last level loaded.</summary>
		public static string openedURL { get; private set; }
		public static bool quitRequested { get; private set; }
		public static string loadedLevelName { get; private set; }

		static Application() { Directory.CreateDirectory(defaultDataPath); }

		public static void OpenURL(string url)
		{
			openedURL = url;
			Console.WriteLine("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			quitRequested = true;
			Console.WriteLine("Application.Quit");
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			loadedLevelName = levelName;
			return new AsyncOperation();
		}

		// Host.Reset: the recorded state and the platform.
		internal static void Reset()
		{
			openedURL = loadedLevelName = null;
			quitRequested = false;
			platform = RuntimePlatform.LinuxPlayer;
		}
	}

	/// <summary>Progress reaches 1 four frames after the start.</summary>
	public class AsyncOperation : YieldInstruction
	{
		readonly int startFrame = Host.frame;
		public float progress { get { return Math.Min(1f, (Host.frame - startFrame) / 4f); } }
		public bool isDone { get { return progress >= 1f; } }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from Resources/path.* beside the program (null if missing); other types: the
		/// host's registered asset, else a blank placeholder named by the path.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if(typeof(T) == typeof(TextAsset))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
				if(files.Length == 0) return null;
				return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(files[0]) };
			}
			if(!Host.assets.TryGetValue(path, out Object asset))
			{
				asset = typeof(T) == typeof(GameObject) ? Host.NewPrefab(path) : (Object)Activator.CreateInstance(typeof(T), true);
				asset.name = path;
				Host.assets[path] = asset;
			}
			return asset as T;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}
}
