using System;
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
	static readonly Type[] gameStatics = {
		typeof(GameData), typeof(GameState), typeof(GameSceneMenu), typeof(SoundManager), typeof(LoadingScript),
		typeof(ShopMenu), typeof(StartMenu), typeof(iTween), typeof(StoreKitBinding), typeof(MobclixBinding)
	};
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");

	protected GameTest() {
		Host.Reset();
		Host.platform = RuntimePlatform.WindowsEditor;
		Host.language = SystemLanguage.English;
		Host.SetScreen(480, 320);
		PlayerPrefs.Reset(prefsFile);
		foreach (Type t in gameStatics) t.TypeInitializer?.Invoke(null, null);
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
