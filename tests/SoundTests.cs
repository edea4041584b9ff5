using UnityEngine;
using Xunit;

/// <summary>Job 7: SoundManager, kept across scenes, music and effects as the settings say.</summary>
public class SoundTests : GameTest {
	static void SceneWithSoundManager(string name) {
		Host.RegisterScene(name, () => Make("Sound Manager").AddComponent<AudioSource>().gameObject.AddComponent<SoundManager>());
	}

	static int SoundManagers() {
		return Host.world.FindAll(go => go.GetComponent<SoundManager>() != null).Count;
	}

	[Fact]
	public void OneSoundManagerIsKeptAndPlaysAsTheSettingsSay() {
		GameData.GetInstance().SetSfxSound(0);	// effects off, music on
		AudioClip button = new AudioClip();
		Host.RegisterResource("Sound/button", () => button);
		SceneWithSoundManager("cj");
		SceneWithSoundManager("LevelScene");
		Host.Start("cj");
		Host.Step();
		AudioSource source = GameObject.Find("Sound Manager").GetComponent<AudioSource>();
		Assert.True(source.enabled);
		SoundManager.PlaySound("button");
		Assert.Equal(0, source.playCount);

		SoundManager.SetSfSound(true);	// as the sound menu's toggle does
		SoundManager.PlaySound("button");
		Assert.Same(button, source.lastPlayed);

		// The next scene has its own SoundManager: the first one stays and goes on playing.
		Application.LoadLevel("LevelScene");
		Host.Steps(2);
		Assert.Equal(1, SoundManagers());
		Assert.Same(source, GameObject.Find("Sound Manager").GetComponent<AudioSource>());
		SoundManager.PlaySound("button");
		Assert.Equal(2, source.playCount);

		SoundManager.SetBackSound(false);
		Assert.False(source.enabled);
		NoErrors();
	}
}
