using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as the player does: an empty world on the engine stand-in, fresh prefs and the game's
/// statics as they are when it loads.
/// </summary>
public abstract class GameTest : IDisposable {
	// The game's statics as they are when it loads, taken before the first test and put back before each.
	static readonly List<KeyValuePair<FieldInfo, object>> loadedStatics = new List<KeyValuePair<FieldInfo, object>>();
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");

	protected GameTest() {
		Host.Reset();
		Host.platform = RuntimePlatform.WindowsEditor;
		Host.language = SystemLanguage.English;
		Host.SetScreen(480, 320);
		UnityEngine.Random.seed = 1;
		PlayerPrefs.Reset(prefsFile);
		if (loadedStatics.Count == 0) {
			foreach (Type t in typeof(GameData).Assembly.GetTypes()) {
				if (t.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) loadedStatics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}
		foreach (KeyValuePair<FieldInfo, object> s in loadedStatics) s.Key.SetValue(null, Copy(s.Value));
	}

	static object Copy(object value) {
		return value is Array ? ((Array)value).Clone() : value;
	}

	public void Dispose() {
		File.Delete(prefsFile);
	}

	/// <summary>A GameData read back from the stored prefs, as the next start of the game makes it.</summary>
	protected static GameData FreshGameData() {
		typeof(GameData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		PlayerPrefs.Reset(PlayerPrefs.path);
		return GameData.GetInstance();
	}

	protected static GameObject Make(string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	protected static void NoErrors() {
		Assert.True(Host.errors.Count == 0, string.Join("\n", Host.errors));
	}
}
