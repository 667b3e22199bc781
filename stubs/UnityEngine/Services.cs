// Stand-in for Unity's services (Resources, PlayerPrefs, Application, Debug, Random, Time, Input,
// WWW); no Unity here. Each does the real work the game needs, on files of this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		static string data;

		// The project's Assets folder, looked for upwards from the working and program folders.
		public static string dataPath {
			get {
				if (data != null) return data;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent) {
						if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return data = Path.Combine(d.FullName, "Assets");
					}
				}
				return data = "Assets";
			}
		}

		// The phone would open the address; here it is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("ERROR " + message); }
	}

	public static class Resources
	{
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static Dictionary<Object, string> paths = new Dictionary<Object, string>();

		// path without extension, under Assets/Resources: .bytes gives a TextAsset, .png a Sprite.
		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out Object found)) return found;
			string file = Path.Combine(Application.dataPath, "Resources", path);
			Object asset = null;
			if (File.Exists(file + ".bytes")) {
				asset = new TextAsset { bytes = File.ReadAllBytes(file + ".bytes") };
			} else if (File.Exists(file + ".png")) {
				Texture2D t = WWW.Png(File.ReadAllBytes(file + ".png"));
				asset = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
			}
			if (asset == null) return null;
			asset.name = Path.GetFileName(path);
			cache[path] = asset;
			paths[asset] = path;
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			string dir = Path.Combine(Application.dataPath, "Resources", path);
			if (!Directory.Exists(dir)) return list.ToArray();
			List<string> names = new List<string>();
			foreach (string f in Directory.GetFiles(dir)) {
				if (f.EndsWith(".png") || f.EndsWith(".bytes")) names.Add(Path.GetFileNameWithoutExtension(f));
			}
			names.Sort(StringComparer.Ordinal);
			foreach (string n in names) {
				if (Load(path + "/" + n) is T t) list.Add(t);
			}
			return list.ToArray();
		}

		// Not Unity's: where a loaded asset came from, for the host's screen.
		public static string PathOf(Object asset)
		{
			return asset != null && paths.TryGetValue(asset, out string p) ? p : null;
		}
	}

	// Kept in the file that PLAYERPREFS_FILE names (by default in the user's home), written on each
	// change: one "key<TAB>i|s<TAB>value" line a key.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data = new Dictionary<string, object>();
		static string loaded;

		static string FilePath {
			get {
				string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mahjong-playerprefs") : p;
			}
		}

		static Dictionary<string, object> Data {
			get {
				string p = FilePath;
				if (p == loaded) return data;
				loaded = p;
				data = new Dictionary<string, object>();
				if (File.Exists(p)) {
					foreach (string line in File.ReadAllLines(p)) {
						string[] f = line.Split('\t');
						if (f.Length == 3) data[f[0]] = f[1] == "i" ? int.Parse(f[2]) : (object)f[2];
					}
				}
				return data;
			}
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Data) lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static int GetInt(string key) { return Data.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return Data.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
		public static void SetInt(string key, int value) { Data[key] = value; Save(); }
		public static void SetString(string key, string value) { Data[key] = value; Save(); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool click;

		public static bool GetMouseButtonDown(int button) { return button == 0 && click; }

		// Not Unity's: the host's click, seen by the next frame.
		public static void Click(float x, float y) { mousePosition = new Vector3(x, y, 0); click = true; }
	}

	// file:// reads a file, http(s) makes a real request. WWW_MAP ("prefix=replacement", several
	// separated by ';') sends an address prefix elsewhere.
	public class WWW
	{
		Task<byte[]> task;
		static HttpClient http;

		public WWW(string url)
		{
			foreach (string pair in (Environment.GetEnvironmentVariable("WWW_MAP") ?? string.Empty).Split(';')) {
				int eq = pair.IndexOf('=');
				if (eq > 0 && url.StartsWith(pair.Substring(0, eq))) { url = pair.Substring(eq + 1) + url.Substring(eq); break; }
			}
			this.url = url;
			if (url.StartsWith("file://")) {
				task = Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath));
			} else {
				if (http == null) http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				task = http.GetByteArrayAsync(url);
			}
		}

		public string url;
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(task.Result); } }

		public Texture2D texture {
			get {
				Texture2D t = Png(task.Result);
				t.name = Path.GetFileName(new Uri(url).AbsolutePath);
				return t;
			}
		}

		// Width and height from the PNG header; anything else gives Unity's 8x8 "error" texture.
		internal static Texture2D Png(byte[] b)
		{
			if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return new Texture2D(8, 8);
			return new Texture2D((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
		}
	}
}
