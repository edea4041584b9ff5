/*
 * Drives the game's menus, old level map and loading screen through the test host. The constructor
 * registers stub scenes and resources, and builder callbacks create the scene objects. The tests
 * then feed simulated mouse, key and touch input frame by frame and assert on object state, loaded
 * level names and saved settings. Tap, Press, Drag and Swipe each end on a host step, so the input
 * has been seen by at least one frame before the next assertion. The fields menu and menuCam are
 * only set once the "cj" scene has been started or loaded.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-3 of issue 7: the home menu, the older home menu and map, the loading screen.</summary>
public class HomeMenuTests : GameTest {
	/// <summary>
	/// Child names of the squirrel model. The ComboSquirrel resource creates one child with a
	/// MeshRenderer per entry. The costume test expects only the robot parts and the joint to stay
	/// active once shop item 4 is equipped.
	/// </summary>
	static readonly string[] squirrelParts = {
		"squrrel_body_mo", "squrrel_head_mo", "squrrel_hair_mo", "squrrel_tail_mo", "squrrel_joint",
		"squrrel_body_clown_mo", "squrrel_hat_clown_mo", "squrrel_candy_clown_mo", "squrrel_india_mo",
		"squrrel_body_robot_mo", "squrrel_head_robot_mo", "squrrel_light_robot_mo", "squrrel_tail_robot_mo"
	};

	/// <summary>
	/// Assigned only in HomeScene, which runs each time "cj" starts or loads. After
	/// Application.LoadLevel("cj"), these fields point at the new scene's objects.
	/// </summary>
	StartMenu menu;
	Camera menuCam;

	/// <summary>
	/// xUnit builds a new instance per test, so these registrations are made fresh for every test.
	/// The empty "Loading" scene only changes the loaded level name; the loading-screen test
	/// registers it again with a real LoadingScript.
	/// </summary>
	public HomeMenuTests() {
		Host.RegisterScene("Loading", () => { });
		Host.RegisterScene("cj", HomeScene);
		Host.RegisterResource("Player/Samll/ComboSquirrel", () => {
			GameObject model = new GameObject("ComboSquirrel");
			foreach (string part in squirrelParts) Make(part, model.transform).AddComponent<MeshRenderer>();
			return model;
		});
		// The costume test expects the robot body's material texture to be the very object
		// Resources.Load returns for this path.
		Host.RegisterResource("Player/Samll/squrrel_body_robot", () => new Texture());
	}

	/// <summary>
	/// With size 10, the view spans 10 world units above and below the camera's centre. Tap
	/// converts world positions to screen points through this camera, so every button must lie
	/// inside that span.
	/// </summary>
	static Camera OrthoCamera(string name) {
		Camera cam = Make(name).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 10;
		return cam;
	}

	/// <summary>
	/// A z of 5 puts the part in front of a camera at its parent's origin. Only parts with button
	/// left true get an AnimBody; the title, the panels and the labels pass false.
	/// </summary>
	static GameObject Part(string name, Transform parent, float x, float y, bool button = true) {
		GameObject go = Make(name, parent);
		go.transform.localPosition = new Vector3(x, y, 5);
		go.AddComponent<MeshRenderer>();
		if (button) go.AddComponent<AnimBody>();
		return go;
	}

	/// <summary>
	/// A non-button part at its parent's origin with a TextMesh, used for the about panel's credit
	/// lines.
	/// </summary>
	static GameObject Label(string name, Transform parent) {
		GameObject go = Part(name, parent, 0, 0, false);
		go.AddComponent<TextMesh>();
		return go;
	}

	/// <summary>
	/// The AudioSource is added first, so it already exists when the SoundManager component is
	/// added. The tests find this object by the name "SoundManager".
	/// </summary>
	static GameObject SoundManagerObject() {
		GameObject go = Make("SoundManager");
		go.AddComponent<AudioSource>();
		go.AddComponent<SoundManager>();
		return go;
	}

	// The home screen "cj" as the scene holds it: the menu camera with its buttons, the about panel, the
	// opening squirrel and the sound manager.
	void HomeScene() {
		// Continue, Play and Store sit at y 2, -1 and -4. Rank, Sound, Music, Sfx and Info all
		// start stacked at -7.5, and the Sound button later slides Music up to -4.5 and Sfx up to
		// -1.5.
		menuCam = OrthoCamera("Menu Camera");
		Transform c = menuCam.transform;
		menu = Make("Menu").AddComponent<StartMenu>();
		menu.camera = menuCam;
		menu.title = Part("Title", c, 0, 5, false);
		menu.continueBtn = Part("Button Continue", c, 0, 2);
		menu.playBtn = Part("Button Play", c, 0, -1);
		menu.storeBtn = Part("Button Store", c, 0, -4);
		menu.rankBtn = Part("Button Rank", c, 0, -7.5f);
		menu.musicBgBtn = Part("Button Sound", c, 0, -7.5f);
		menu.musicBtn = Part("Button Music", c, 0, -7.5f);
		menu.sfxBtn = Part("Button Sfx", c, 0, -7.5f);
		menu.infoBtn = Part("Button Info", c, 0, -7.5f);
		// The about panel is a child of the camera at its centre; its Back button and labels are
		// children of the panel.
		menu.AboutLayer = Part("About", c, 0, 0, false);
		Transform a = menu.AboutLayer.transform;
		menu.aboutBackBtn = Part("Button Back", a, 0, -7.5f);
		menu.companyName = Label("Company", a);
		menu.producerLabel = Label("Producer", a); menu.producerName = Label("Producer Name", a);
		menu.artistLabel = Label("Artist", a); menu.artistName = Label("Artist Name", a);
		menu.animatorLabel = Label("Animator", a); menu.animatorName = Label("Animator Name", a);
		menu.levelLabel = Label("Level", a); menu.levelDName = Label("Level Name", a);
		menu.programmerLabel = Label("Programmer", a); menu.programmerName = Label("Programmer Name", a);
		menu.testerLabel = Label("Tester", a); menu.testerName = Label("Tester Name", a);
		// Twelve distinct textures, so assertions can tell which slot a button shows: the test
		// expects tex[9] on the music button once music is off. The two credit arrays hold six
		// roles in the same order as the label pairs above.
		menu.tex = new Texture[12];
		for (int i = 0; i < menu.tex.Length; i++) menu.tex[i] = new Texture();
		menu.creditEn = new string[] { "Producer", "Artist", "Animator", "Level", "Programmer", "Tester" };
		menu.creditCn = new string[] { "制作", "美术", "动画", "关卡", "程序", "测试" };
		// The costume test reads this object's first child as the squirrel model.
		Make("Opening").AddComponent<OpeningMenu>();
		SoundManagerObject();
	}

	// A tap as the player makes it: down and up on the object's spot on the screen, one frame each.
	static void Tap(Camera cam, GameObject target) {
		// The press and the release each get their own frame at the same screen point, so a
		// handler that acts on release has seen both.
		Vector3 p = cam.WorldToScreenPoint(target.transform.position);
		Host.Mouse(p, true);
		Host.Step();
		Host.Mouse(p, false);
		Host.Step();
	}

	/// <summary>
	/// The key is held for exactly one frame, then released for one more.
	/// </summary>
	static void Press(KeyCode key) {
		Host.Key(key, true);
		Host.Step();
		Host.Key(key, false);
		Host.Step();
	}

	/// <summary>
	/// Covers the home menu in order: quit on Escape, the sound toggles, the about panel, the store
	/// and play.
	/// </summary>
	[Fact]
	public void HomeMenuSoundAboutEscapeShopAndPlay() {
		// The extra step runs the first frame. Continue is expected hidden because no game has
		// been played in fresh data.
		Host.Start("cj");
		Host.Step();
		Assert.False(menu.continueBtn.active);	// never played yet
		Press(KeyCode.Escape);	// Escape on the plain menu quits
		// The flag is cleared so that the later assertion that Escape did not quit is meaningful.
		Assert.True(Application.quitCalled);
		Application.quitCalled = false;

		// The sound button slides the music and sfx buttons out; each toggle flips and saves its setting.
		Tap(menuCam, menu.musicBgBtn);
		// The toggles appear at once but start at -7.5. After three frames Music is partway up;
		// after 0.6 s it rests 3 units higher at -4.5, and Sfx rests 6 units higher at -1.5.
		Assert.True(menu.musicBtn.active && menu.sfxBtn.active);
		Host.Steps(3);
		float y = menu.musicBtn.transform.position.y;
		Assert.True(y > -7.5f && y < -4.5f, "sliding: " + y);
		Host.Run(0.6f);
		Assert.Equal(-4.5f, menu.musicBtn.transform.position.y, 2);
		Assert.Equal(-1.5f, menu.sfxBtn.transform.position.y, 2);
		// The first Music tap stops the manager's AudioSource, shows tex[9] and clears the saved
		// background setting. Sfx then turns off both the static flag and its saved setting, and a
		// second Music tap turns music back on.
		AudioSource music = GameObject.Find("SoundManager").GetComponent<AudioSource>();
		Tap(menuCam, menu.musicBtn);
		Assert.False(music.isPlaying);
		Assert.Same(menu.tex[9], menu.musicBtn.renderer.material.mainTexture);
		Assert.False(FreshGameData().IsBgSoundEnable());
		Tap(menuCam, menu.sfxBtn);
		Assert.False(SoundManager.sfSound);
		Assert.False(FreshGameData().IsSfxSoundEnable());
		Tap(menuCam, menu.musicBtn);
		Assert.True(SoundManager.bgSoundB);
		Assert.True(FreshGameData().IsBgSoundEnable());

		// Info swings the about panel in; the menu under it is shut; Back, then Escape, close it.
		Tap(menuCam, menu.infoBtn);
		// 1.1 s lets the swing finish: a z rotation of 0 means the panel is fully in. A Play tap
		// while it is open leaves the level at "cj", so the menu underneath ignores taps.
		Host.Run(1.1f);
		Assert.True(menu.AboutLayer.active);
		Assert.Equal(0f, menu.AboutLayer.transform.eulerAngles.z, 1);
		Tap(menuCam, menu.playBtn);
		Assert.Equal("cj", Application.loadedLevelName);
		Tap(menuCam, menu.aboutBackBtn);
		Host.Run(1.1f);
		Assert.False(menu.AboutLayer.active);
		// With the panel open, Escape closes it instead of quitting.
		Tap(menuCam, menu.infoBtn);
		Press(KeyCode.Escape);
		Host.Run(1.1f);
		Assert.False(menu.AboutLayer.active);
		Assert.False(Application.quitCalled);

		// Store and Play both go through the Loading scene and only name their target in
		// LoadingScript.levelName. Reloading "cj" in between brings back a menu that takes taps.
		Tap(menuCam, menu.storeBtn);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Shop", LoadingScript.levelName);
		Application.LoadLevel("cj");
		Host.Step();
		Tap(menuCam, menu.playBtn);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("LevelScene", LoadingScript.levelName);
		NoErrors();
	}

	[Fact]
	public void AfterAPlayContinueLoadsTheCurrentLevelAndTheSquirrelWearsTheCostume() {
		// Saved state before the scene starts: one game played, current level index 3, shop item 4
		// obtained and equipped.
		GameData data = GameData.GetInstance();
		data.accumulatePlayGameCount();
		data.SetCurLevelIndex(3);
		EquipmentInfo ironMan = data.GetAllShopItems()[4];
		ironMan.SetObtainStatus(true);
		ironMan.SetEquipStatus(true);
		data.Save(null);
		FreshGameData();

		Host.Start("cj");
		Host.Step();
		// The squirrel's active parts must follow the equipped costume: robot parts and the joint
		// stay active, all others are off. The robot body also wears the texture from its resource
		// path.
		Transform squirrel = GameObject.Find("Opening").transform.GetChild(0);
		foreach (string part in squirrelParts)
			Assert.True(squirrel.Find(part).gameObject.active == (part.Contains("robot") || part == "squrrel_joint"), part);
		Assert.Same(Resources.Load("Player/Samll/squrrel_body_robot"), squirrel.Find("squrrel_body_robot_mo").renderer.material.mainTexture);

		// A play count above zero shows Continue, which targets the level at the saved index: here
		// "Desert_023".
		Assert.True(menu.continueBtn.active);
		Tap(menuCam, menu.continueBtn);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Desert_023", LoadingScript.levelName);
		NoErrors();
	}

	// Job 2: the older home menu. Its EZ GUI buttons call their handler by name on the menu: SendMessage.
	[Fact]
	public void OldHomeMenuHandlersDoWhatTheySay() {
		// Settings made before the build: Android platform, sound effects off and three completed
		// levels. The mascot assertions below expect the all-complete mascot to have come down
		// from y 20 to 0.
		Host.platform = RuntimePlatform.Android;
		GameData.GetInstance().SetSfxSound(0);
		GameState.levelComplete = new bool[] { true, true, true };
		Camera cam = null;
		MusicMenu menu = null;
		LayoutMenu layout = null;
		Host.Build(() => {
			cam = OrthoCamera("Camera");
			SoundManagerObject().GetComponent<AudioSource>().clip = new AudioClip();	// the menu music
			menu = Make("Music Menu").AddComponent<MusicMenu>();
			menu.transform.position = new Vector3(-10, -6, 5);
			menu.ButtonBgTop = Make("Bg Top");
			menu.musicSettingBtn = Part("Button Setting", null, -10, -7, false);
			menu.BgSoundButton = Part("Button Music", null, -10, -7, false);
			menu.SfxButton = Part("Button Sfx", null, -10, -7, false);
			menu.opening = Make("Opening");
			menu.AboutLayer = Make("About");
			menu.AboutLayer.active = false;
			menu.gameCenterButton = Part("Button Game Center", null, 0, 0, false);
			menu.bsButton = Make("Music Toggle").AddComponent<UIStateToggleBtn>();
			menu.sfButton = Make("Sfx Toggle").AddComponent<UIStateToggleBtn>();
			layout = Make("Layout").AddComponent<LayoutMenu>();
			layout.camera = cam;
			layout.continueBtn = Part("Button Continue", null, 0, 0, false);
			layout.playBtn = Part("Button Play", null, 0, 0, false);
			layout.storeBtn = Part("Button Store", null, 0, 0, false);
			layout.infoBtn = Part("Button Info", null, 0, 0, false);
			layout.achieveBtn = Part("Button Achieve", null, 0, 0, false);
			layout.musicBtn = Part("Button Sound", null, 0, 0, false);
			layout.aboutBackBtn = Part("Button About Back", null, 0, 0, false);
			layout.aboutMask = Make("About Mask");
			layout.allComplete = Part("AllComplete", null, 0, 20, false);
			layout.allComplete.AddComponent<BoxCollider>();
		});
		// After the first frame, the music toggle is expected in state 0 and the sfx toggle in
		// state 1, following the sfx setting of 0. The sound buttons stay hidden until the setting
		// button opens them.
		Host.Step();
		Assert.Equal(0, menu.bsButton.StateNum);
		Assert.Equal(1, menu.sfButton.StateNum);
		Assert.False(layout.continueBtn.renderer.enabled);	// never played yet
		Assert.False(menu.BgSoundButton.renderer.enabled);

		// After 1.1 s the buttons have risen from y -7 to -2.4 (4.6 up) and to 0.6 (7.6 up), and
		// both are shown.
		menu.gameObject.SendMessage("onMusicSettingBtnClick");
		Host.Run(1.1f);
		Assert.Equal(-2.4f, menu.BgSoundButton.transform.position.y, 2);
		Assert.Equal(0.6f, menu.SfxButton.transform.position.y, 2);
		Assert.True(menu.BgSoundButton.renderer.enabled && menu.SfxButton.renderer.enabled);
		// Each SetBgMusic call flips playback: the first stops the menu music, the second starts
		// it again. SetFxMusic turns sound effects on from the off state set above.
		menu.gameObject.SendMessage("SetBgMusic");
		Assert.False(GameObject.Find("SoundManager").GetComponent<AudioSource>().isPlaying);
		menu.gameObject.SendMessage("SetBgMusic");
		Assert.True(GameObject.Find("SoundManager").GetComponent<AudioSource>().isPlaying);
		menu.gameObject.SendMessage("SetFxMusic");
		Assert.True(SoundManager.sfSound);

		// Info hides the opening and shows the About panel. The first Escape shows the opening
		// again at once and the panel goes inactive after its animation without quitting; a second
		// Escape on the plain menu quits.
		menu.gameObject.SendMessage("onInfoBtnClick");
		Host.Run(1.1f);
		Assert.True(menu.AboutLayer.active);
		Assert.False(menu.opening.active);
		Press(KeyCode.Escape);
		Assert.True(menu.opening.active);
		Host.Run(1.1f);
		Assert.False(menu.AboutLayer.active);
		Assert.False(Application.quitCalled);
		Press(KeyCode.Escape);
		Assert.True(Application.quitCalled);

		// The "all complete" mascot has come down; a tap on it sends it back and opens the game page.
		Assert.Equal(0f, layout.allComplete.transform.position.y, 2);
		// The tap returns the mascot to local y 20 and records a page opened through Application.
		Tap(cam, layout.allComplete);
		Assert.Equal(20f, layout.allComplete.transform.localPosition.y);
		Assert.Contains("http://game-page.example/", Application.openedUrls);

		// The shop and continue handlers only set the target name; Play needs one frame before the
		// Loading scene is loaded.
		menu.gameObject.SendMessage("onShopBtnClick");
		Assert.Equal("Shop", LoadingScript.levelName);
		menu.gameObject.SendMessage("onContinueBtnClick");
		Assert.Equal("Desert_030", LoadingScript.levelName);
		menu.gameObject.SendMessage("onPlayBtnClick");
		Host.Step();
		Assert.Equal("LevelScene", LoadingScript.levelName);
		Assert.Equal("Loading", Application.loadedLevelName);
		NoErrors();
	}

	// The old map's markers "green1".."green15", "desert1".."desert15", six units apart, each of five parts;
	// the fourth, "StarGray", is what a tap hits. Returns the stars.
	static GameObject[] Markers() {
		GameObject[] stars = new GameObject[30];
		for (int i = 0; i < 30; i++) {
			GameObject marker = Part(i < 15 ? "green" + (i + 1) : "desert" + (i - 14), null, i * 6, -3, false);
			for (int k = 0; k < 5; k++) Part(k == 3 ? "StarGray" : "Part", marker.transform, 0, 0, false);
			stars[i] = marker.transform.GetChild(3).gameObject;
			stars[i].AddComponent<BoxCollider>();
		}
		return stars;
	}

	/// <summary>
	/// Holds the mouse for frames + 1 steps at evenly spaced x values at y 160, then releases at
	/// toX. Drag(400, 240, 5) presses at 400, 368, 336, 304, 272 and 240.
	/// </summary>
	static void Drag(float fromX, float toX, int frames) {
		for (int i = 0; i <= frames; i++) {
			Host.Mouse(new Vector3(fromX + (toX - fromX) * i / frames, 160, 0), true);
			Host.Step();
		}
		Host.Mouse(new Vector3(toX, 160, 0), false);
		Host.Step();
	}

	/// <summary>
	/// Sends frames + 2 touches: Began at fromX with no delta, frames Moved touches each one step
	/// further, then Ended at toX. Swipe(240, 40, 5) uses a step of -40: Began at 240, Moved at 200
	/// down to 40, Ended at 40.
	/// </summary>
	static void Swipe(float fromX, float toX, int frames) {
		float step = (toX - fromX) / frames;
		for (int i = 0; i <= frames + 1; i++) {
			TouchPhase phase = i == 0 ? TouchPhase.Began : i > frames ? TouchPhase.Ended : TouchPhase.Moved;
			Host.Touches(new Touch(0, new Vector2(fromX + step * Mathf.Min(i, frames), 160), new Vector2(i == 0 ? 0 : step, 0), phase));
			Host.Step();
		}
	}

	[Fact]
	public void OldMapScrollsWithinBoundsPicksAnOpenLevelAndLoadsIt() {
		// Level 1 is given status 2; the test then treats star 1 as open and star 2 as locked.
		GameData.GetInstance().GetGameLevelInfo(1).SetStatus(2);
		Camera cam = null, moveCam = null, dragCam = null;
		GameObject[] stars = null;
		MapScroll scroll = null;
		Host.Build(() => {
			cam = OrthoCamera("Map Camera");
			stars = Markers();
			stars[0].tag = "Map";
			GameObject map = Make("Map");
			map.AddComponent<TouchGestureDetector>();
			scroll = map.AddComponent<MapScroll>();
			scroll.camera = cam;
			scroll.playTex = new Texture();
			moveCam = OrthoCamera("Move Camera");
			Make("Map Move").AddComponent<MapMove>().camera = moveCam.gameObject;
			dragCam = OrthoCamera("Drag Camera");
			DragMove drag = Make("Drag Move").AddComponent<DragMove>();
			drag.camera = dragCam;
			// DragMove's right end at x 30 is where its camera is expected to settle after being
			// pushed to 40.
			drag.originalRightPoint = new Vector3(30, 0, 0);
		});
		Host.Step();
		// The left end both map cameras start at and are kept from passing.
		float left = 15f - 12.473523f;
		Assert.Equal(left, cam.transform.position.x, 3);
		Assert.Equal(left, dragCam.transform.position.x, 3);

		// A first tap on an open level only marks it with playTex; nothing is loaded yet, so
		// levelName stays null.
		Tap(cam, stars[2]);	// locked: nothing
		Tap(cam, stars[1]);	// open: marked
		Assert.Null(LoadingScript.levelName);
		Assert.Same(scroll.playTex, stars[1].renderer.material.mainTexture);

		// A drag moves the camera against the finger; the fling at its end glides 8 more; never past the left end.
		Drag(400, 240, 5);
		// The 160 px drag leftwards moves the camera 10 units right, i.e. 1/16 unit per pixel. The
		// 400 px drag right would move it 25 units left, but it stops at the left end.
		Assert.Equal(left + 10, cam.transform.position.x, 2);
		Host.Run(0.6f);
		Assert.Equal(left + 18, cam.transform.position.x, 2);
		Drag(40, 440, 5);
		Host.Run(0.6f);
		Assert.Equal(left, cam.transform.position.x, 2);

		// MapMove follows a touch swipe 0.05 a pixel; DragMove pans on with inertia; both come back inside their ends.
		Swipe(240, 40, 5);
		// A 200 px swipe at 0.05 a pixel moves the MapMove camera from 0 to 10. Pushed past its
		// ends, the MapMove camera returns from 50 to 45, and DragMove's from 40 to 30.
		float dragged = dragCam.transform.position.x;
		Host.Run(0.5f);
		Assert.Equal(10f, moveCam.transform.position.x, 2);
		Assert.True(dragged > left && dragCam.transform.position.x > dragged, dragged + " " + dragCam.transform.position.x);
		moveCam.transform.position = new Vector3(50, 0, 0);
		dragCam.transform.position = new Vector3(40, 0, 0);
		Host.Run(1f);
		Assert.Equal(45f, moveCam.transform.position.x, 2);
		Assert.Equal(30f, dragCam.transform.position.x, 1);

		// A tap on the already marked level loads it and makes it GameData's current level, index
		// 1.
		Tap(cam, stars[1]);	// the marked level again: it loads
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Desert_019", LoadingScript.levelName);
		Assert.Equal(1, GameData.GetInstance().GetCurLevelIdx());
		NoErrors();
	}

	// LevelBtnAction and LevelBehaviour chose the level in GameState.level only; every later screen reads
	// GameData's current level, which must be the level whose scene they load.
	[Fact]
	public void OldMapChoiceBecomesGameDatasCurrentLevel() {
		// LayoutLevelBtn and ReturnBtn are expected to place themselves at (13.5, 9) and (15, 1)
		// in the first frame, and ReturnFun targets the home scene "cj".
		Camera cam = null;
		GameObject[] stars = null;
		GameObject buttons = null, corner = null, ret = null;
		Host.Build(() => {
			cam = OrthoCamera("Map Camera");
			stars = Markers();
			Make("Map").AddComponent<LevelBehaviour>().mainCamera = cam;
			buttons = Make("Level Buttons");
			buttons.AddComponent<LevelBtnAction>();
			corner = Make("Corner");
			LayoutLevelBtn layout = corner.AddComponent<LayoutLevelBtn>();
			layout.camera = cam;
			layout.fps = Make("Fps");
			ret = Make("Return");
			ReturnBtn back = ret.AddComponent<ReturnBtn>();
			back.camera = cam;
			back.fps = Make("Fps 2");
		});
		Host.Step();
		Assert.Equal(new Vector3(13.5f, 9f, 0), corner.transform.position);
		Assert.Equal(new Vector3(15f, 1f, 0), ret.transform.position);
		ret.SendMessage("ReturnFun");
		Assert.Equal("cj", LoadingScript.levelName);

		// Button handlers both name the load target and set GameData's current level.
		// onGreen1Click gives "Desert_016" at index 4; onDesert3Click gives "Desert_003".
		buttons.SendMessage("onGreen1Click");
		Assert.Equal("Desert_016", LoadingScript.levelName);
		Assert.Equal("Desert_016", GameData.GetInstance().GetCurLevelInfo().GetLevelName());
		Assert.Equal(4, GameData.GetInstance().GetCurLevelIdx());
		buttons.SendMessage("onDesert3Click");
		Assert.Equal("Desert_003", GameData.GetInstance().GetCurLevelInfo().GetLevelName());
		// A map tap on green2 must make GameState.level (17), the load target and GameData's
		// current level all agree.
		Tap(cam, stars[1]);	// green2 on the map
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Desert_017", LoadingScript.levelName);
		Assert.Equal(17, GameState.level);
		Assert.Equal("Desert_017", GameData.GetInstance().GetCurLevelInfo().GetLevelName());
		NoErrors();
	}

	[Fact]
	public void LoadingShowsATipInChineseOnlyThenLoadsTheTarget() {
		TextMesh label = null, tip = null;
		// One tip per category is given, so whichever category is picked, the tip text is known.
		Host.RegisterScene("Loading", () => {
			LoadingScript loading = Make("Loading").AddComponent<LoadingScript>();
			loading.temp = label = Label("Label", null).GetComponent<TextMesh>();
			loading.tip = tip = Label("Tip", null).GetComponent<TextMesh>();
			loading.tipEquipDespCn = new string[] { "装备" };
			loading.tipActionDespCn = new string[] { "动作" };
			loading.tipCourageDespCn = new string[] { "勇气" };
			loading.tipTrickDespCn = new string[] { "技巧" };
		});
		Host.RegisterScene("Shop", () => { });
		// Android with Chinese selected: a tip is shown and the label switches to the Chinese
		// loading text. The target scene is still not loaded after 0.05 s, but is after a further
		// 0.1 s.
		Host.platform = RuntimePlatform.Android;
		Host.language = SystemLanguage.Chinese;
		LoadingScript.levelName = "Shop";
		Host.Start("Loading");
		Host.Step();
		Assert.Contains(tip.text, new[] { "装备", "动作", "勇气", "技巧" });
		Assert.True(tip.renderer.enabled);
		Assert.Equal("加载中...", label.text);
		Host.Run(0.05f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Host.Run(0.1f);
		Assert.Equal("Shop", Application.loadedLevelName);

		// In English the tip is hidden, the label reads "Loading...", and the target loads within
		// 0.15 s.
		Host.language = SystemLanguage.English;
		FreshGameData();
		Application.LoadLevel("Loading");
		Host.Steps(2);
		Assert.False(tip.renderer.enabled);
		Assert.Equal("Loading...", label.text);
		Host.Run(0.15f);
		Assert.Equal("Shop", Application.loadedLevelName);
		NoErrors();
	}
}
