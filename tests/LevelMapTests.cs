using UnityEngine;
using Xunit;

/// <summary>Job 4: the level map "LevelScene" (LevelMenu, CameraEffect, AnimBody, TouchGestureDetector).</summary>
public class LevelMapTests : GameTest {
	const float Bound = 33.855f - 10f * 480 / 320;	// how far the camera may go either way on a 480x320 screen

	static float LevelX(int i) { return -20f + 1.5f * i; }

	static GameObject Part(string name, Transform parent, Vector3 local) {
		GameObject go = Make(name, parent);
		go.transform.localPosition = local;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<AnimBody>();
		return go;
	}

	// The objects of "LevelScene" that LevelMenu looks up: the camera with its two buttons, the 30
	// level indicators (Glow and Icon), and the menu with its gesture detector and bubble prefab.
	static void BuildMap() {
		Host.RegisterScene("Loading", () => { });
		Host.RegisterResource("Level Bubble", () => {
			GameObject b = new GameObject("Level Bubble");
			b.AddComponent<AnimBody>();
			foreach (string n in new[] { "Level", "Score" }) Part(n, b.transform, Vector3.zero).AddComponent<TextMesh>();
			Part("Bg", b.transform, Vector3.zero);
			return b;
		});
		Host.Build(() => {
			GameObject cam = Make("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(-Bound, 0, -10);
			Camera c = cam.AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = 10;
			cam.AddComponent<AnimBody>();
			cam.AddComponent<CameraEffect>();
			Part("Button Return", cam.transform, new Vector3(0, 8, 5)).AddComponent<BoxCollider>();
			Part("Button Start", cam.transform, new Vector3(0, -8, 5)).AddComponent<BoxCollider>();
			GameObject root = Make("Level Indicator");
			for (int i = 0; i < 30; i++) {
				GameObject level = Make("Level " + (i + 1).ToString("00"), root.transform);
				level.transform.position = new Vector3(LevelX(i), 0, 0);
				level.AddComponent<BoxCollider>().size = new Vector3(1.4f, 1.4f, 1);
				Part("Glow", level.transform, Vector3.zero);
				Part("Icon", level.transform, Vector3.zero);
			}
			GameObject m = Make("Level Menu");
			LevelMenu menu = m.AddComponent<LevelMenu>();
			m.AddComponent<TouchGestureDetector>();
			menu.mtlLevelStatus = new[] { new Material(), new Material(), new Material(), new Material() };
			menu.texLevelBubbleBg = new[] { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
			menu.startBtnTex = new[] { new Texture2D(), new Texture2D() };
			menu.levelBubblePrefab = (GameObject)Resources.Load("Level Bubble");
		});
	}

	static Vector3 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }
	static float CameraX() { return Camera.main.transform.position.x; }

	static void Tap(Vector3 screen) {
		Host.Mouse(screen, true);
		Host.Step();
		Host.Mouse(screen, false);
		Host.Step();
	}

	static void Drag(float fromX, float toX, int frames) {
		const float y = 260;	// above the level row and below the Return button
		Host.Mouse(new Vector3(fromX, y, 0), true);
		Host.Step();
		for (int i = 1; i <= frames; i++) {
			Host.Mouse(new Vector3(Mathf.Lerp(fromX, toX, (float)i / frames), y, 0), true);
			Host.Step();
		}
		Host.Mouse(new Vector3(toX, y, 0), false);
		Host.Step();
		Host.Run(1.6f);
	}

	static string BubbleText(string part) {
		return GameObject.Find("Level Bubble(Clone)").transform.Find(part).GetComponent<TextMesh>().text;
	}

	[Fact]
	public void MapEasesToTheCurrentLevelAndStartsThePickedOne() {
		GameData data = GameData.GetInstance();
		for (int i = 0; i < 10; i++) data.GetGameLevelInfo(i).SetStatus(1);
		data.GetGameLevelInfo(9).SetBestScore(1850);
		data.GetGameLevelInfo(10).SetStatus(2);
		data.SetCurLevelIndex(10);
		BuildMap();

		Host.Run(2.5f);
		Assert.Equal(LevelX(10), CameraX(), 3);
		Assert.EndsWith("11", BubbleText("Level"));
		Assert.Equal("0", BubbleText("Score"));

		// An open (done) level: its bubble with its best score, next to it.
		Tap(Screen(new Vector3(LevelX(9), 0, 0)));
		Assert.EndsWith("10", BubbleText("Level"));
		Assert.Equal("1850", BubbleText("Score"));
		Assert.Equal(LevelX(9) + 2.6f, GameObject.Find("Level Bubble(Clone)").transform.position.x, 3);

		// A locked level shakes its icon and leaves the choice as it was.
		Transform lockedIcon = GameObject.Find("/Level Indicator/Level 12/Icon").transform;
		Tap(Screen(new Vector3(LevelX(11), 0, 0)));
		Assert.True(lockedIcon.localPosition.x > 0.1f);
		Host.Run(0.6f);
		Assert.Equal(0, lockedIcon.localPosition.x, 3);
		Assert.Equal("1850", BubbleText("Score"));

		// Pressed while it fades in, Start still ends its fade.
		AnimBody start = GameObject.Find("/Main Camera/Button Start").GetComponent<AnimBody>();
		start.Fade(0, 1, 0.3f, EaseMotionEffect.Linear, 0, WrapMode.ClampForever);
		Host.Mouse(Screen(start.transform.position), true);
		Host.Run(0.5f);
		Assert.Equal(1f, start.GetAlpha());
		Tap(Screen(start.transform.position));
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Desert_029", LoadingScript.levelName);
		Assert.Equal(9, FreshGameData().GetCurLevelIdx());
		NoErrors();
	}

	[Fact]
	public void DragScrollsInBoundsFlingAddsAndUnlockOpensEveryLevel() {
		GameData data = GameData.GetInstance();
		data.GetGameLevelInfo(0).SetStatus(1);
		data.GetAllShopItems()[5].SetObtainStatus(true);	// "Unlock", TYPE_UNLOCKALLLEVEL
		BuildMap();
		Host.Run(2.5f);
		Assert.Equal(-Bound, CameraX(), 3);

		// A slow drag of 460 px (28.75 units) to the left moves the camera as far to the right.
		Drag(470, 10, 115);
		Assert.Equal(-Bound + 28.75f, CameraX(), 2);
		// The same again would pass the right end: it stops there.
		Drag(470, 10, 115);
		Assert.Equal(Bound, CameraX(), 3);
		// A quick 4-unit swipe to the right flings the camera 20 units further.
		Drag(200, 264, 4);
		Assert.Equal(Bound - 4 - 20, CameraX(), 2);

		GameData next = FreshGameData();
		Assert.Equal(1, next.GetGameLevelInfo(0).GetStatus());
		for (int i = 1; i < 30; i++) Assert.Equal(2, next.GetGameLevelInfo(i).GetStatus());

		// A freeze (slow motion at 0) ends after its half second; a focus at -30 degrees comes to rest.
		CameraEffect effect = Camera.main.GetComponent<CameraEffect>();
		effect.SlowMotion(0.5f, 0);
		effect.Focus(1, new Vector3(0, 0, 0), new Vector3(0, 0, -30));
		Host.Run(2f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(330f, Camera.main.transform.eulerAngles.z, 3);

		// Escape goes home through the loading scene, as the Return button does.
		Host.Key(KeyCode.Escape, true);
		Host.Step();
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("cj", LoadingScript.levelName);

		// A saved level past the last one: the map eases to the last level and shows its bubble.
		GameData.GetInstance().SetCurLevelIndex(30);
		BuildMap();
		Host.Run(2.5f);
		Assert.Equal(Bound, CameraX(), 3);
		Assert.EndsWith("30", BubbleText("Level"));
		NoErrors();
	}
}
