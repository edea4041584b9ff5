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
		Assert.False(source.isPlaying);
		SoundManager.PlaySound("button");	// music off, effects on: the effect still plays
		Assert.Equal(3, source.playCount);
		NoErrors();
	}

	// The music of each screen, on the host's own scenes: the home screen's, each level's track by its
	// index, the result screen's; with music off the clip is set and nothing plays.
	[Fact]
	public void EachScreenStartsItsMusicAndMusicOffIsSilent() {
		Scenes.RegisterAll(null);
		GameData data = GameData.GetInstance();
		Host.Start("cj");
		Host.Step();
		AudioSource source = GameObject.Find("SoundManager").GetComponent<AudioSource>();
		System.Action<string, string> plays = (scene, clip) => {
			if (scene != null) {
				Application.LoadLevel(scene);
				Host.Steps(2);
			}
			Assert.Same(Resources.Load("Sound/" + clip), source.clip);
			Assert.True(source.isPlaying);
		};
		plays(null, "startScene");
		data.SetCurLevelIndex(0);
		plays(data.GetCurLevelInfo().GetLevelName(), "greenBg1");
		data.SetCurLevelIndex(1);
		plays(data.GetCurLevelInfo().GetLevelName(), "greenBg2");
		plays("EndScene", "score");
		SoundManager.SetBackSound(false);	// as the sound menu's toggle does
		Application.LoadLevel(data.GetCurLevelInfo().GetLevelName());
		Host.Steps(2);
		Assert.Same(Resources.Load("Sound/greenBg2"), source.clip);
		Assert.False(source.isPlaying);
		NoErrors();
	}
}
