// Stand-in for the engine's Application (scene loads through Engine's registry, OpenURL/Quit printed, a
// desktop player), AsyncOperation, Resources/TextAsset (host assets, then files under Resources/),
// PlayerPrefs (kept in a file, UNITY_PLAYERPREFS), WWW (a real HTTP GET; UNITY_WWW_HOST replaces the host)
// and Debug (printed to Engine.Out).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static int targetFrameRate { get; set; } = -1;

		/// Loads at the end of the current frame.
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.pendingLoad = name;
			Engine.loadOps.Add(op);
			return op;
		}

		public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }

		public static void Quit()
		{
			Engine.Print("Quit");
			Engine.QuitRequested = true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public byte[] bytes { get; private set; }

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			this.bytes = bytes;
			text = System.Text.Encoding.UTF8.GetString(bytes);
		}
	}

	public static class Resources
	{
		/// A host-registered asset of that name, else Resources/name.json|.txt|.bytes as a TextAsset, else null.
		public static Object Load(string path)
		{
			if (Engine.Assets.TryGetValue(path, out var asset)) return asset;
			foreach (var ext in new[] { ".json", ".txt", ".bytes" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
			}
			return null;
		}
	}

	/// Every Set writes the file, so a stored key survives a restart.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = Read();

		static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.prefs"; } }

		static Store Read()
		{
			try { return JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store(); }
			catch (Exception) { return new Store(); }
		}

		internal static void Load() { store = Read(); }

		static void Write() { File.WriteAllText(FilePath, JsonSerializer.Serialize(store)); }

		public static int GetInt(string key, int defaultValue = 0) { return store.Ints.TryGetValue(key, out var v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return store.Strings.TryGetValue(key, out var v) ? v : defaultValue; }

		public static void SetInt(string key, int value)
		{
			store.Ints[key] = value;
			Write();
		}

		public static void SetString(string key, string value)
		{
			store.Strings[key] = value;
			Write();
		}
	}

	/// A GET on a background task; a coroutine that yields it resumes in the next frame with the answer
	/// (the frame loop waits for it, so runs repeat).
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string body, fault;
		internal readonly Task task;

		public WWW(string url)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			if (!string.IsNullOrEmpty(host))
			{
				var b = new UriBuilder(url);
				string[] hp = host.Split(':');
				b.Host = hp[0];
				b.Port = hp.Length > 1 ? int.Parse(hp[1]) : -1;
				url = b.Uri.ToString();
			}
			task = Task.Run(async () =>
			{
				try
				{
					using (var r = await client.GetAsync(url))
					{
						body = await r.Content.ReadAsStringAsync();
						if (!r.IsSuccessStatusCode) fault = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					fault = e.Message;
				}
				done = true;
			});
		}

		public bool isDone { get { return done; } }
		public string text { get { return done ? body ?? "" : ""; } }
		public string error { get { return done ? fault : null; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("Log: " + message); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
