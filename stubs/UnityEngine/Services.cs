// Stand-in for Unity 3.x's platform services (not the real engine): Application, PlayerPrefs (kept in
// memory and in a file), WWW (real HTTP), the Android Java bridge and iPhoneSettings (calls recorded, no
// device behind them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android }

	public enum SystemLanguage { Chinese, English }

	public sealed class Application {
		// Set by the host: the platform, the language, the level loaded, where data is kept.
		internal static RuntimePlatform platformValue = RuntimePlatform.WindowsEditor;
		internal static SystemLanguage languageValue = SystemLanguage.English;
		static string loadedLevel = "";
		internal static string persistentDataValue = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
		// Recorded for the host and tests.
		internal static readonly List<string> openedUrls = new List<string>();
		internal static bool quitCalled;

		public static RuntimePlatform platform { get { return platformValue; } }
		public static SystemLanguage systemLanguage { get { return languageValue; } }
		public static bool isEditor { get { return platformValue == RuntimePlatform.WindowsEditor || platformValue == RuntimePlatform.OSXEditor; } }
		public static string loadedLevelName { get { return loadedLevel; } internal set { loadedLevel = value; } }
		public static string persistentDataPath { get { return persistentDataValue; } }

		// The host loads the level at the end of the frame.
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { quitCalled = true; Debug.Log("Application.Quit"); }
	}

	public sealed class PlayerPrefs {
		// A flat JSON object of the keys: numbers for ints, strings for strings. Read on first use,
		// written on every Set.
		internal static string path = "game.prefs";
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
		static bool loaded;

		// For tests: forget what is in memory and use the file at this path from now on.
		internal static void Reset(string path) {
			PlayerPrefs.path = path;
			ints.Clear();
			strings.Clear();
			loaded = false;
		}

		static void Load() {
			if (loaded) return;
			loaded = true;
			if (!File.Exists(path)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path))) {
				foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
					if (p.Value.ValueKind == JsonValueKind.Number) ints[p.Name] = p.Value.GetInt32();
					else strings[p.Name] = p.Value.GetString();
				}
			}
		}

		static void Write() {
			using (FileStream file = File.Create(path))
			using (Utf8JsonWriter w = new Utf8JsonWriter(file, new JsonWriterOptions { Indented = true })) {
				w.WriteStartObject();
				foreach (KeyValuePair<string, int> pair in ints) w.WriteNumber(pair.Key, pair.Value);
				foreach (KeyValuePair<string, string> pair in strings) w.WriteString(pair.Key, pair.Value);
				w.WriteEndObject();
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			Load();
			int v;
			return ints.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue) {
			Load();
			string v;
			return strings.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) {
			Load();
			strings.Remove(key);
			ints[key] = value;
			Write();
		}
		public static void SetString(string key, string value) {
			Load();
			ints.Remove(key);
			strings[key] = value;
			Write();
		}
	}

	public sealed class WWW {
		// Stand-in setting (not Unity's). The addresses the scripts name are on hosts ending in
		// ".example", which can't be reached from here. When serverOverride is set (a base such as
		// "http://127.0.0.1:8085"), such a URL is re-pointed at it, keeping its path and query; when it
		// is null, the request fails at once with error "unreachable" and nothing is sent. Other URLs
		// are fetched as they are.
		public static string serverOverride;
		static readonly HttpClient client = new HttpClient();

		// A coroutine that yields this WWW waits until isDone.
		internal volatile bool isDone;
		string body = "";
		string failure;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData) {
			Uri uri = new Uri(url);
			if (uri.Host.EndsWith(".example")) {
				if (serverOverride == null) { failure = "unreachable"; isDone = true; return; }
				url = serverOverride.TrimEnd('/') + uri.PathAndQuery;
			}
			Task.Run(() => Fetch(url, postData));
		}

		// Without post data it is a GET; with it a form POST, as Unity sends raw data.
		async Task Fetch(string url, byte[] postData) {
			try {
				HttpResponseMessage response;
				if (postData == null) response = await client.GetAsync(url);
				else {
					ByteArrayContent content = new ByteArrayContent(postData);
					content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					response = await client.PostAsync(url, content);
				}
				using (response) {
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				failure = e.Message;
			}
			isDone = true;
		}

		public string text { get { return isDone ? body : ""; } }
		public string error { get { return failure; } }

		// Percent-escapes UTF-8, with '+' for spaces as Unity does.
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public class AndroidJavaObject {
		// Every call made on a Java object: (class or object name, method, arguments).
		public static readonly List<(string className, string method, object[] args)> calls = new List<(string, string, object[])>();
		internal readonly string className;

		internal AndroidJavaObject(string className) { this.className = className; }

		// An object field answers with an object named "class.field"; other field types read as default.
		public FieldType GetStatic<FieldType>(string fieldName) {
			if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(FieldType);
		}

		public void Call(string methodName, params object[] args) { calls.Add((className, methodName, args)); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}

	public enum iPhoneGeneration { Unknown, iPad1Gen }

	public enum iPhoneNetworkReachability { NotReachable, ReachableViaWiFiNetwork }

	public sealed class iPhoneSettings {
		// Set by the host: the device this would be.
		internal static iPhoneGeneration generationValue = iPhoneGeneration.Unknown;
		internal static iPhoneNetworkReachability reachabilityValue = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
		internal static string uniqueIdentifierValue = "0000000000000000000000000000000000000000";

		public static iPhoneGeneration generation { get { return generationValue; } }
		public static iPhoneNetworkReachability internetReachability { get { return reachabilityValue; } }
		public static string uniqueIdentifier { get { return uniqueIdentifierValue; } }
	}
}
