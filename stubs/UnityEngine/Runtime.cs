// Stand-in for the Unity engine's runtime services (UnityEngine): time, input, application, prefs, resources, logging, downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, Android }

	public enum KeyCode { None, Escape }

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = time = 0f;
			frameCount = 0;
		}
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return Host.keysUp.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, while Unity reports the actual screen or window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		/// <summary>
		/// The platform is fixed at Android and persistentDataPath is the system temp folder,
		/// whereas Unity reports the running platform and a per-application data folder.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string persistentDataPath = Path.GetTempPath();
		public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets");
		public static string loadedLevelName = string.Empty;
		public static bool isPlaying = true;

		// As in Unity, the load happens at the end of the current frame.
		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		public static void Quit()
		{
			foreach (Behaviour b in Engine.behaviours.ToArray())
			{
				if (b.awoken) Engine.Call(b, "OnApplicationQuit");
			}
			Host.HasQuit = true;
		}
	}

	/// <summary>
	/// Values live only in memory and Save does nothing, so they are lost when the process ends;
	/// Unity writes them to persistent storage.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			foreach (string ext in new[] { ".txt", ".bytes", ".png", ".jpg" })
			{
				string file = Path.Combine(root, path + ext);
				if (!File.Exists(file)) continue;
				byte[] data = File.ReadAllBytes(file);
				// Textures carry only a width and height, read from the PNG header for .png files
				// and zero for .jpg, with no pixel data, unlike Unity, which loads the image.
				Object found = ext == ".png" ? new Texture2D(data.Length > 24 ? BigEndian(data, 16) : 0, data.Length > 24 ? BigEndian(data, 20) : 0)
					: ext == ".jpg" ? (Object)new Texture2D(0, 0) : new TextAsset { bytes = data };
				found.name = Path.GetFileName(path);
				if (type.IsInstanceOfType(found)) return found;
			}
			return null;
		}
		static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
		public static void UnloadUnusedAssets() { }
	}

	public class AssetBundle : Object
	{
		public byte[] data;
		public Object mainAsset;
		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path)) return null;
			return new AssetBundle { data = File.ReadAllBytes(path), name = Path.GetFileName(path) };
		}
		/// <summary>
		/// Always null in this stub; Unity returns the named asset from the bundle.
		/// </summary>
		public Object Load(string name, Type type) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { data = null; }
	}

	/// <summary>
	/// A download: http(s) through HttpClient (so the standard proxy setting applies), or a file:// read.
	/// </summary>
	public class WWW : IDisposable
	{
		public string url;
		volatile bool finished;
		public float progress;
		public byte[] bytes;
		public string error;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://"))
					{
						bytes = File.ReadAllBytes(new Uri(url).LocalPath);
					}
					else
					{
						// A client per download, so it takes the proxy setting in force now.
						using (HttpClient client = new HttpClient())
						using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
						{
							response.EnsureSuccessStatusCode();
							long total = response.Content.Headers.ContentLength ?? -1;
							MemoryStream data = new MemoryStream();
							Stream stream = await response.Content.ReadAsStreamAsync();
							byte[] buffer = new byte[16384];
							int n;
							while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
							{
								data.Write(buffer, 0, n);
								if (total > 0) progress = Math.Min(0.99f, (float)data.Length / total);
							}
							bytes = data.ToArray();
						}
					}
					progress = 1f;
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				finished = true;
			});
		}

		public bool isDone { get { return finished; } }
		public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes); } }
		public void Dispose() { }
	}
}
