/*
 * Drives a level and its follow-on screens through the test host, frame by frame, and checks what
 * the player sees. The constructor registers resource factories and scene builders with Host, and
 * the builders run when a scene loads. Tests set static GameState and GameData values and the
 * endX/progressEndX fields before loading, because BuildLevel reads those fields at load time.
 * Input goes in through Tap, Press or held keys, with Host.Step advancing frames. RunUntil steps
 * until a condition holds and records the scenes passed through. Get reads private fields by
 * reflection so the asserts can inspect menus from outside.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The screens of a level (jobs 17-21): HUD, first-play tips, pause, the result screen reached by running
/// past EndTerrain (issue 6), and the game-complete screen. The GUI sits at x -5000 with its own camera, as
/// the menus' hit tests (+5000) expect.
/// </summary>
public class LevelScreensTests : GameTest {
	/// <summary>
	/// Used both as the registered scene name and as the LoadingScript.levelName expected after
	/// Replay.
	/// </summary>
	const string Level = "Desert_030";
	static readonly Vector3 Gui = new Vector3(-5000, 0, 0);
	/// <summary>
	/// BuildLevel reads these when the level loads, so a test must change them before LoadLevel.
	/// Both default to 30, and the progress end can differ from the terrain end.
	/// </summary>
	float endX = 30, progressEndX = 30;

	/// <summary>
	/// Registered factories run each time their path is loaded, so every load gets fresh objects.
	/// </summary>
	public LevelScreensTests() {
		Host.RegisterResource("Player/Samll/ComboSquirrel", () => {
			GameObject model = new GameObject("ComboSquirrel");
			foreach (string part in new[] { "squrrel_body_mo", "squrrel_head_mo", "squrrel_hair_mo", "squrrel_tail_mo", "squrrel_joint" })
				Child(part, model).AddComponent<SkinnedMeshRenderer>();
			return model;
		});
		Host.RegisterResource("score", () => Renderer("score").AddComponent<TextMesh>().gameObject);
		Host.RegisterResource("FPS", () => { GameObject go = Renderer("FPS"); go.AddComponent<TextMesh>(); go.AddComponent<Fps>(); return go; });
		Host.RegisterResource("scoreDigit", () => Renderer("scoreDigit"));
		Host.RegisterResource("test/heart", () => Renderer("heart"));
		Host.RegisterResource("test/halfHeart", () => Renderer("halfHeart"));
		// The foreach variable is fresh on each pass, so each lambda builds the object named by
		// its own tip.
		foreach (string tip in new[] { "TipArrow", "TipIKnow", "TipJump", "TipLifeTime", "TipProgress", "TipStarGem", "TipMask" })
			Host.RegisterResource("GameComponent/" + tip, () => { GameObject go = Renderer(tip); go.AddComponent<AnimBody>(); return go; });
		// Digit textures named by colour and digit: blue b, yellow y, red r.
		foreach (string[] row in new[] { new[] { "besttime", "b" }, new[] { "score", "y" }, new[] { "star", "r" } })
			for (int i = 0; i < 10; i++) {
				// Copied into a local so each closure keeps its own name. The for variable i is
				// shared, and capturing it would give every texture the value 10. Shown later
				// drops the first letter, so "y3" reads as "3".
				string name = row[1] + i;
				Host.RegisterResource("scoreui/" + row[0] + "/" + i, () => new Texture2D { name = name });
			}
		Host.RegisterScene(Level, BuildLevel);
		Host.RegisterScene("Loading", BuildLoading);
		Host.RegisterScene("EndScene", BuildEndScene);
		Host.RegisterScene("FinalScene", BuildFinalScene);
		// These scenes are only load destinations, so they build nothing.
		foreach (string scene in new[] { "cj", "LevelScene", "Shop" }) Host.RegisterScene(scene, () => { });
	}

	// ---- builders ----

	static GameObject Child(string name, GameObject parent, float x = 0, float y = 0) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}
	/// <summary>
	/// With no parent, the object is created at the root.
	/// </summary>
	static GameObject Renderer(string name, GameObject parent = null, float x = 0, float y = 0) {
		GameObject go = parent == null ? new GameObject(name) : Child(name, parent, x, y);
		go.AddComponent<MeshRenderer>();
		return go;
	}
	/// <summary>
	/// Menus expect an AnimBody on anything they animate as a button.
	/// </summary>
	static GameObject Button(string name, GameObject parent, float x, float y) {
		GameObject go = Renderer(name, parent, x, y);
		go.AddComponent<AnimBody>();
		return go;
	}
	/// <summary>
	/// Placed 10 units back along z from the given point, looking at it, with half-height 10.
	/// </summary>
	static Camera OrthoCamera(string name, Vector3 at) {
		Camera cam = Make(name).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 10;
		cam.transform.position = at + new Vector3(0, 0, -10);
		return cam;
	}
	/// <summary>
	/// Names are prefix plus index, such as "card5", so the asserts can tell textures apart.
	/// </summary>
	static Texture2D[] Textures(int n, string prefix) {
		Texture2D[] t = new Texture2D[n];
		for (int i = 0; i < n; i++) t[i] = new Texture2D { name = prefix + i };
		return t;
	}
	static ParticleEmitter Emitter(string name, GameObject parent) { return Child(name, parent).AddComponent<ParticleEmitter>(); }

	// A level as Player, GameSceneMenu, GameInfoMono and ProgressBar look it up.
	void BuildLevel() {
		Make("StartPoint").tag = "StartPoint";
		// Running past this x ends the level. Tests that only want to run set endX to 100.
		Make("EndTerrain").transform.position = new Vector3(endX, 0, 0);
		GameObject barEnd = Make("ProgressEnd");
		barEnd.tag = "EndPointForProgress";
		// Kept separate from EndTerrain, so the progress bar ratio can be checked against
		// progressEndX alone.
		barEnd.transform.position = new Vector3(progressEndX, 0, 0);
		GameObject ground = Make("Ground");
		ground.AddComponent<BoxCollider>();
		Make("MyInput").AddComponent<MyInput>();
		// The 0.5 s transition is why the tips test waits 0.6 s before Escape.
		Renderer("Mask").AddComponent<CameraTranstion>().time = 0.5f;

		GameObject p = Make("kwySquirrel");
		p.tag = "Player";
		p.AddComponent<CapsuleCollider>();
		Player player = p.AddComponent<Player>();
		AnimCtrl anim = p.AddComponent<AnimCtrl>();
		anim.animation_my = p.AddComponent<Animation>();
		anim.flyAnim = Child("Wings", p).AddComponent<Animation>();
		// Speed starts at 0, facing +x. Movement in the tests comes only from the held RightArrow.
		player.characterproperty = new CharacterProperty { speed = 0, direction = Vector3.right };
		player.wheelGroup = Child("WheelGroup", p, 0, -0.5f).transform;
		player.wheels = new[] { Renderer("w0", player.wheelGroup.gameObject, -0.5f).transform, Renderer("w1", player.wheelGroup.gameObject, 0.5f).transform };
		player.centreofMass = Child("Centre", p).transform;
		player.probePoint = new[] { Child("Probe0", p).transform, Child("Probe1", p).transform };
		player.small = Child("small", p).transform;
		player.hurtAttack = Child("HurtAttack", p);
		player.stopCube = Child("StopCube", p);
		// Seven expression textures, named face0 to face6.
		player.expressionNormal = Textures(7, "face");
		GameObject hurt = Child("HurtCollider", p);
		// Three children named "0", "1" and "2", each with a RaycastCollider.
		for (int i = 0; i < 3; i++) Child(i.ToString(), hurt).AddComponent<RaycastCollider>();
		GameObject fx = Child("Particles", p);
		ParticleManager particles = fx.AddComponent<ParticleManager>();
		// Fifteen emitters fill the array. The unused groups get empty arrays, and one empty array
		// is shared by two fields.
		particles.particleArray = new GameObject[15];
		for (int i = 0; i < 15; i++) particles.particleArray[i] = Emitter("p" + i, fx).gameObject;
		particles.unactiveParticle = new GameObject[0];
		particles.jumpUpBParticle = particles.wudiZhao = new ParticleEmitter[0];
		particles.stopParticle = Emitter("stop", fx);
		particles.brake = Emitter("brake", fx);
		particles.shield = Emitter("shield", fx);
		particles.hunluanBall = Emitter("hunluan", fx);
		particles.xishou = Emitter("xishou", fx);
		particles.speedLine = Child("speedLine", fx);
		player.particleManager = particles;

		GameObject mainCam = Make("Main Camera");
		mainCam.tag = "MainCamera";
		mainCam.AddComponent<Camera>();
		// The pause test reads this camera's fieldOfView, which is 54 while paused and 60 after
		// resume.
		mainCam.AddComponent<CameraTrack>().target = p.transform;
		mainCam.AddComponent<CameraPauseEffect>();

		Camera guiCam = OrthoCamera("GUICamera", Gui);
		GameObject keysGo = Make("VirtualKeys");
		keysGo.tag = "VirtualKeys";
		VirtualKeys keys = keysGo.AddComponent<VirtualKeys>();
		keys.GUICamera = guiCam;
		keys.leftButton = Renderer("Left", keysGo).renderer;
		keys.rightButton = Renderer("Right", keysGo).renderer;
		keys.attackButton = Renderer("Attack", keysGo).renderer;
		keys.jumpButton = Renderer("Jump", keysGo).renderer;
		// One VirtualKey entry per button: left, right, attack, jump.
		for (int i = 0; i < 4; i++) keys.virtualKey.Add(new VirtualKey());

		GameObject gui = Make("GUI");
		// Every GUI child sits relative to x -5000, which is what Tap's mapping assumes.
		gui.transform.position = Gui;
		GameObject info = Child("GameInfo", gui);
		GameInfoMono hud = info.AddComponent<GameInfoMono>();
		hud.camera = guiCam;
		hud.ClockIcon = Renderer("ClockIcon", Child("Time", info, 0, 8));
		hud.starIcon = Renderer("StarIcon", Child("Star", info, 0, 8));
		hud.gemIcon = Renderer("GemIcon", info, 0, 6);
		hud.lifePoint = Child("LifePoint", info, 0, 6);
		hud.bloodPrefab = (GameObject)Resources.Load("test/heart");
		hud.halfBloodPrefab = (GameObject)Resources.Load("test/halfHeart");
		// BarStart and BarEnd sit at local x -6 and 6, so in world space they are -5006 and -4994.
		GameObject bar = hud.progressBar = Child("ProgressBar", info, 0, 9);
		ProgressBar progress = bar.AddComponent<ProgressBar>();
		progress.land = Renderer("Land", bar);
		progress.indicator = Renderer("Indicator", bar);
		progress.starPosInBar = Child("BarStart", bar, -6);
		progress.endPosInBar = Child("BarEnd", bar, 6);
		progress.camera = guiCam;
		TimeText clock = Child("TimeText", gui).AddComponent<TimeText>();
		clock.timeText = Child("Text", clock.gameObject).AddComponent<TextMesh>();
		ProScoreText pro = Child("ProScore", gui).AddComponent<ProScoreText>();
		pro.numTextmesh = Child("Num", pro.gameObject).AddComponent<TextMesh>();
		pro.lifeTextmesh = Child("Life", pro.gameObject).AddComponent<TextMesh>();
		GameObject clocks = Child("EquipCardClocks", gui);
		// Clock1 to Clock3 each get a child named "text" with a TextMesh.
		for (int i = 1; i <= 3; i++) Child("text", Child("Clock" + i, clocks)).AddComponent<TextMesh>();

		GameSceneMenu menu = gui.AddComponent<GameSceneMenu>();
		menu.camera = guiCam;
		// At the GUI origin, so Tap sends it to screen point (240, 160).
		menu.pauseBtn = Button("PauseBtn", gui, 0, 0);
		menu.pauselayer = Child("PauseLayer", gui);
		Button("HomeBtn", menu.pauselayer, -6, 0);
		Button("LevelBtn", menu.pauselayer, -2, 0);
		Button("ReplayBtn", menu.pauselayer, 2, 0);
		// Layer buttons sit at local x -6, -2, 2 and 6, so they land on separate screen x values
		// 16 pixels per unit apart. For example ResumeBtn maps to 336 when the layer's x is 0.
		Button("ResumeBtn", menu.pauselayer, 6, 0);
		menu.leftupPart = Child("LeftUp", gui);
		menu.rightupPart = Child("RightUp", gui);
		menu.arrowPart = Child("Arrow", gui, 0, -7);
		menu.jumpBtn = Child("JumpBtn", gui, 0, -7);
		menu.equipBtns = new GameObject[3];
		// Each card button gets a "Content" child renderer, which is the one the card test looks
		// up by name.
		for (int i = 0; i < 3; i++) Renderer("Content", menu.equipBtns[i] = Button("Card" + i, gui, 0, -8));
		// Six card textures. The card test expects ids 206 and 203 to show indices 5 and 2.
		menu.equipBtnTexs = Textures(6, "card");
		GameObject plane = Renderer("PausePlane", gui);
		menu.effect = plane.AddComponent<PauseEffect>();
		menu.effect.pausePlane = plane;
	}

	void BuildLoading() {
		LoadingScript loading = Make("Loading").AddComponent<LoadingScript>();
		loading.temp = Make("Label").AddComponent<TextMesh>();
		loading.tip = Renderer("Tip").AddComponent<TextMesh>();
		// All four tip lists share one single-entry array.
		loading.tipEquipDespCn = loading.tipActionDespCn = loading.tipCourageDespCn = loading.tipTrickDespCn = new[] { "tip" };
	}

	void BuildEndScene() {
		// The result screen's camera is at the origin, not at the GUI offset.
		Camera cam = OrthoCamera("Camera", Vector3.zero);
		Renderer("Extra Bonus Text");
		GameObject ui = Make("ScoreUI");
		GameScoreUI score = ui.AddComponent<GameScoreUI>();
		score.camera = cam;
		score.timeIcon = Child("TimeIcon", ui); score.timeLabel = Child("TimeLabel", ui);
		score.diamondIcon = Child("DiamondIcon", ui); score.diamondLabel = Child("DiamondLabel", ui);
		score.starIcon = Child("StarIcon", ui); score.starLabel = Child("StarLabel", ui);
		score.scoreIcon = Child("ScoreIcon", ui); score.scoreLabel = Child("ScoreLabel", ui);
		score.text = Child("text", ui);
		score.numGroup = Child("numGroup", ui);
		// The bonus test reads "bonus num" by name once numGroup turns active.
		Child("bonus num", score.numGroup).AddComponent<TextMesh>();
		Child("diamond bonus bg", score.numGroup);
		score.extraTex = Textures(2, "extra");
		score.homeBtn = Child("Home", ui); score.replayBtn = Child("Replay", ui);
		score.shopBtn = Child("Shop", ui); score.nextBtn = Child("Next", ui);
		ScoreUIEffect effect = ui.AddComponent<ScoreUIEffect>();
		effect.camera = cam;
		// The label name matches the "Label" renderer created under ScoreUI just below.
		effect.labelName = new[] { "Label" };
		Renderer("Label", ui);
		effect.engTex = effect.chTex = Textures(1, "label");
		effect.scaleVector3 = new Vector3[0];
		effect.leftupPart = Child("LeftUp", ui);
		effect.rightupPart = Child("RightUp", ui);
		Make("Menu").AddComponent<ScoreMenu>();
		ScoreEffect roll = Renderer("ScoreRoll").AddComponent<ScoreEffect>();
		// Three roll textures with finalNum 3. After the roll, the renderer must show the last
		// one, numText[2].
		roll.finalNum = 3;
		roll.numText = Textures(3, "roll");
		roll.startTime = 0.5f;
	}

	void BuildFinalScene() {
		GameObject root = Make("FinalUI");
		// The final screen sits at the GUI offset, so Tap's mapping reaches its back button: local
		// (0, -8) maps to screen (240, 32).
		root.transform.position = Gui;
		root.AddComponent<Camera>().orthographicSize = 10;
		FinalUIMono final = root.AddComponent<FinalUIMono>();
		final.backglow = Button("Glow", root, 0, 0);
		final.characterTong = Button("Tong", root, 0, 0);
		final.characterGuan = Button("Guan", root, 0, 0);
		final.characterLa = Button("La", root, 0, 0);
		final.characterExclamation = Button("Ex", root, 0, 0);
		final.leftEvil = Child("LeftEvil", root);
		final.rightEvil = Child("RightEvil", root);
		final.leftParticle = Emitter("LeftParticle", root).gameObject;
		final.rightParticle = Emitter("RightParticle", root).gameObject;
		final.scoreBoard = Renderer("Board", root);
		final.bubbleBoard = Renderer("Bubble", root);
		final.backButton = Button("Back Button", root, 0, -8);
		// Ten textures named final0 to final9.
		final.tex = Textures(10, "final");
	}

	// ---- play ----

	static T Get<T>(object o, string field) {
		// Searches public and non-public instance fields of the runtime type. GetField returns
		// null for a missing name, so a wrong name fails at GetValue.
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}
	/// <summary>
	/// The leading slash restricts the lookup to a root object.
	/// </summary>
	static Player Player() { return GameObject.Find("/kwySquirrel").GetComponent<Player>(); }
	static GameObject Gu(string path) { return GameObject.Find("/GUI/" + path); }

	// A press and release on a GUI object (world x near -5000), through the screen point the menus map back.
	static void Tap(Vector3 world) {
		// 16 pixels per world unit, with the GUI origin at screen (240, 160). For example, world
		// (-5000, -3) maps to (240, 112).
		Vector3 screen = new Vector3((world.x - Gui.x) * 16 + 240, world.y * 16 + 160, 0);
		Host.Mouse(screen, true);
		// Stepping after the press and again after the release lets each edge be seen on its own
		// frame.
		Host.Step();
		Host.Mouse(screen, false);
		Host.Step();
	}
	/// <summary>
	/// Three units below the GUI origin, where none of the built buttons sit.
	/// </summary>
	static void TapEmpty() { Tap(Gui + new Vector3(0, -3, 0)); }
	static void Press(KeyCode key) {
		Host.Key(key, true);
		Host.Step();
		Host.Key(key, false);
		Host.Step();
	}

	// Loads the level (a first frame runs its Starts) and puts the player's wheels on the ground.
	static void LoadLevel() {
		Application.LoadLevel(Level);
		Host.Step();
		Host.Step();
		Collider ground = GameObject.Find("Ground").collider;
		// The test host does no physics contact of its own here, so each WheelCollider under the
		// player is told the ground collider directly.
		foreach (WheelCollider wheel in Player().GetComponentsInChildren<WheelCollider>()) Host.SetGround(wheel, ground);
	}

	/// <summary>
	/// The timeout uses realtimeSinceStartup, not game time, so it still ends while timeScale is 0.
	/// </summary>
	static List<string> RunUntil(Func<bool> done, float seconds = 10) {
		List<string> scenes = new List<string>();
		float end = Time.realtimeSinceStartup + seconds;
		while (!done() && Time.realtimeSinceStartup < end) {
			Host.Step();
			// Adds a name only when the loaded scene differs from the last one recorded, so a run
			// through Loading yields Level, Loading, EndScene. Nothing is recorded if done()
			// already holds at the start.
			if (scenes.Count == 0 || scenes[scenes.Count - 1] != Application.loadedLevelName) scenes.Add(Application.loadedLevelName);
		}
		Assert.True(done(), "timed out in " + Application.loadedLevelName);
		return scenes;
	}

	static string Shown(GameObject[] digits) {
		string s = "";
		// Only enabled digits count, and they are joined in array order. With textures y1, y2, y0
		// enabled, the result is "120".
		foreach (GameObject d in digits) if (d.renderer.enabled) s += d.renderer.material.mainTexture.name.Substring(1);
		return s;
	}

	static void KnowTips() { GameData.GetInstance().iTipKnowPressed = 1; }

	// ---- job 17 ----

	[Fact]
	public void HudCountsDownFollowsTheFiguresAndTheRunAndKillsAtZero() {
		// An 8 s clock, so the player should die at about 8 s of game time.
		GameState.duration = 8;
		GameState.bShowFPS = true;
		// With endX 100 the run never ends the level, and with progressEndX 20 the bar maps player
		// x over 0 to 20.
		endX = 100;
		progressEndX = 20;
		KnowTips();
		LoadLevel();
		Player player = Player();
		GameInfoMono hud = GameObject.Find("GameInfo").GetComponent<GameInfoMono>();
		GameObject indicator = Gu("GameInfo/ProgressBar/Indicator");
		float barStart = Gu("GameInfo/ProgressBar/BarStart").transform.position.x, barEnd = Gu("GameInfo/ProgressBar/BarEnd").transform.position.x;

		TapEmpty();
		Host.Key(KeyCode.RightArrow, true);
		RunUntil(() => player.transform.position.x > 8);
		// Linear mapping: at x = 10, the indicator is at -5006 + 12 × 10 / 20 = -5000.
		Assert.Equal(barStart + (barEnd - barStart) * player.transform.position.x / 20, indicator.transform.position.x, 2);

		GameState.gemCount = 3;
		GameState.starCount = 120;
		player.life = 3;
		Host.Step();
		Assert.Equal("3", Get<TextMesh>(hud, "gemMesh").text);
		Assert.Equal("120", Get<TextMesh>(hud, "starMesh").text);
		Assert.True(hud.gemIcon.GetComponent<AnimBody>().IsAnimating());
		GameObject[] hearts = Get<GameObject[]>(hud, "bloodGos"), halves = Get<GameObject[]>(hud, "halfBloodGos");
		// A life of 3 shows the first heart whole and the second as a half.
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(hearts, h => h.renderer.enabled));
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(halves, h => h.renderer.enabled));
		Assert.Equal("X 3", GameObject.Find("/GUI/ProScore/Life").GetComponent<TextMesh>().text);
		// The score is padded to four digits, so 120 reads "0120".
		Assert.Equal("0120", Gu("ProScore/Num").GetComponent<TextMesh>().text);
		float fps = float.Parse(GameObject.Find("FPS(Clone)").GetComponent<TextMesh>().text, System.Globalization.CultureInfo.InvariantCulture);
		// Parsed with the invariant culture, so a decimal point parses on any machine.
		Assert.InRange(fps, 59f, 61f);

		RunUntil(() => player.transform.position.x > 21);
		// Past progressEndX the indicator holds at 0.15 units short of the bar end.
		Assert.Equal(barEnd - 0.15f, indicator.transform.position.x, 3);
		Host.Key(KeyCode.RightArrow, false);
		// Remaining seconds, truncated, allowing one second of slack either way.
		Assert.InRange(GameState.gameTime, (int)(8 - Time.time), (int)(8 - Time.time) + 1);
		Assert.Equal(GameState.gameTime.ToString(), Get<TextMesh>(hud, "timeMesh").text);
		TimeText clock = GameObject.Find("/GUI/TimeText").GetComponent<TimeText>();
		// Under 10 s elapsed, so the clock reads "00:0s:" with a single-digit second.
		Assert.StartsWith("00:0" + (int)(Time.time - Get<float>(clock, "startTime")) + ":", clock.timeText.text);

		Assert.False(player.isDead);
		RunUntil(() => player.isDead);
		Assert.Equal("0", Get<TextMesh>(hud, "timeMesh").text);
		Assert.InRange(Time.time, 7f, 8.2f);
		NoErrors();
		// The flag is static, so it is cleared before another test runs in the same process.
		RollingMonoNew.bShow = false;
	}

	// ---- job 18 ----

	[Fact]
	public void TipsShowOnFirstPlayUntilIKnowIsPressed() {
		LoadLevel();
		Player player = Player();
		Assert.True(GameSceneMenu.bShowTips);
		Assert.NotNull(Gu("TipIKnow"));
		Host.Key(KeyCode.RightArrow, true);
		// RightArrow is held, yet x stays 0: while tips are up, the player does not move.
		Host.Run(2.5f);
		Assert.NotNull(Gu("TipLifeTime"));
		Assert.Equal(0f, player.transform.position.x);

		// A tap dismisses them for now.
		TapEmpty();
		Assert.False(GameSceneMenu.bShowTips);
		Host.Step();
		Assert.Null(Gu("TipIKnow"));
		Assert.Null(Gu("TipLifeTime"));
		// The saved data is reloaded, and a plain tap does not persist the choice.
		Assert.False(FreshGameData().IsKnowPressed());

		// Next play: shown again, Escape dismisses them once the scene's mask is over.
		LoadLevel();
		Assert.True(GameSceneMenu.bShowTips);
		// Waits past the 0.5 s mask transition before Escape can dismiss the tips.
		Host.Run(0.6f);
		Press(KeyCode.Escape);
		Assert.False(GameSceneMenu.bShowTips);
		Assert.Null(Gu("TipIKnow"));

		// Next play: "I know" dismisses them for good.
		LoadLevel();
		Assert.True(GameSceneMenu.bShowTips);
		Tap(Gu("TipIKnow").transform.position);
		Assert.False(GameSceneMenu.bShowTips);
		Assert.True(FreshGameData().IsKnowPressed());
		LoadLevel();
		Assert.False(GameSceneMenu.bShowTips);
		Assert.Null(Gu("TipIKnow"));
		NoErrors();
	}

	// ---- job 19 ----

	[Fact]
	public void PauseStopsGameTimeAndResumeLetsItRun() {
		endX = 100;
		KnowTips();
		LoadLevel();
		Player player = Player();
		Camera main = Camera.main;
		GameObject layer = Gu("PauseLayer");
		TapEmpty();
		Host.Key(KeyCode.RightArrow, true);
		Host.Run(1f);

		// Tap's steps run at timeScale 1 until the pause applies, and x is read only after that.
		Tap(Gu("PauseBtn").transform.position);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(layer.active);
		float x = player.transform.position.x;
		// Game time is stopped, so the player stays put while the pause effects play over real
		// time.
		Host.Run(1.2f);
		Assert.Equal(x, player.transform.position.x);
		Assert.Equal(3.5f, layer.transform.localPosition.y, 3);
		// The sum evaluates to -12, the LeftUp part's slid-in x.
		Assert.Equal(-15 + 3 - 10 + 10, Gu("LeftUp").transform.localPosition.x, 3);
		Assert.Equal(54f, main.fieldOfView, 1);

		Tap(Gu("PauseLayer/ResumeBtn").transform.position);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(60f, main.fieldOfView, 3);
		Host.Run(1.2f);
		Assert.True(player.transform.position.x > x + 5);
		Assert.False(layer.active);
		// After resume the layer goes back up to y 20.5 and turns inactive.
		Assert.Equal(20.5f, layer.transform.localPosition.y, 3);

		// Escape toggles, but not twice within 2 real seconds.
		Press(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Press(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Host.Run(2f);
		Press(KeyCode.Escape);
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void PauseMenuButtonsLeaveThroughLoading() {
		KnowTips();
		LoadLevel();
		foreach (string[] pick in new[] { new[] { "ReplayBtn", Level }, new[] { "LevelBtn", "LevelScene" }, new[] { "HomeBtn", "cj" } }) {
			// Replay reloads the level itself, so a reload is needed only after Level or Home left
			// it.
			if (Application.loadedLevelName != Level) LoadLevel();
			Tap(Gu("PauseBtn").transform.position);
			// Gives the pause layer time to slide in, since its buttons are tapped at their
			// current world positions.
			Host.Run(1f);
			Tap(Gu("PauseLayer/" + pick[0]).transform.position);
			// The loading screen starts with timeScale back at 1, and LoadingScript.levelName
			// holds the destination.
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal("Loading", Application.loadedLevelName);
			Assert.Equal(pick[1], LoadingScript.levelName);
			RunUntil(() => Application.loadedLevelName == pick[1]);
		}
		NoErrors();
	}

	// PauseMenu's 2 s guard after its start is real time, as its Update reads it, even when game time lags.
	[Fact]
	public void PauseMenuIgnoresEscapeForTwoRealSecondsFromItsStart() {
		// Runs 3 s of real time while timeScale is 0, so game time lags well behind real time when
		// the menu starts.
		Time.timeScale = 0;
		Host.Run(3f);
		Time.timeScale = 1;
		PauseMenu menu = null;
		Host.Build(() => {
			GameObject cam = Make("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<CameraPauseEffect>();
			GameObject root = Make("Pause");
			menu = root.AddComponent<PauseMenu>();
			menu.pause = Child("Panel", root);
			menu.leftPart = Child("Left", root);
			menu.rightPart = Child("Right", root);
			GameObject plane = Renderer("Plane", root);
			menu.effect = plane.AddComponent<PauseEffect>();
			menu.effect.pausePlane = plane;
		});
		Host.Step();
		// Within 2 real seconds of the menu's Start, Escape does nothing.
		Press(KeyCode.Escape);
		Assert.Equal(1f, Time.timeScale);
		Host.Run(2f);
		Press(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(menu.pause.active);
		Host.Run(2.1f);
		// After 2.1 s the panel has slid to local y -17.
		Assert.Equal(-17f, menu.pause.transform.localPosition.y, 3);
		Press(KeyCode.Escape);
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}

	// PauseUILeftEffect slides each image 10 units right in its own parent, even under a scaled, offset one.
	[Fact]
	public void PauseLeftImagesSlideTenUnitsRightInTheirParent() {
		PauseUILeftEffect effect = null;
		Host.Build(() => {
			GameObject root = Make("Left");
			// The root is offset and scaled by half, so a world-space move would give a different
			// local result than the expected +10.
			root.transform.position = new Vector3(-5000, 2, 0);
			root.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			effect = root.AddComponent<PauseUILeftEffect>();
			effect.Image1 = Child("I1", root, -20, 1);
			effect.Image2 = Child("I2", root, -20, 2);
			effect.Image3 = Child("I3", root, -20, 3);
			effect.Image4 = Child("I4", root, -20, 4);
		});
		Host.Step();
		effect.MoveLeftPart();
		Host.Run(2.2f);
		// Images start at local x -20 and must end at -10, each keeping its own y.
		Assert.Equal(new Vector3(-10, 1, 0), effect.Image1.transform.localPosition);
		Assert.Equal(new Vector3(-10, 4, 0), effect.Image4.transform.localPosition);
		NoErrors();
	}

	// GameSceneMenu's card buttons: Layout and UpdateEquipCardBtn pick the same texture for a card.
	[Fact]
	public void CardButtonsShowTheTextureOfTheirCard() {
		KnowTips();
		// Only two cards are equipped, so the third button stays hidden.
		GameData.GetInstance().AddEquippedCard(206, "Invincible");
		GameData.GetInstance().AddEquippedCard(203, "Iron");
		LoadLevel();
		GameSceneMenu menu = GameObject.Find("GUI").GetComponent<GameSceneMenu>();
		Renderer[] content = Array.ConvertAll(menu.equipBtns, b => b.transform.Find("Content").renderer);
		Assert.Same(menu.equipBtnTexs[5], content[0].material.mainTexture);
		Assert.Same(menu.equipBtnTexs[2], content[1].material.mainTexture);
		Assert.False(content[2].enabled);
		// Clearing the texture shows that UpdateEquipCardBtn assigns it again rather than leaving
		// the earlier one.
		content[1].material.mainTexture = null;
		menu.UpdateEquipCardBtn(1);
		Assert.Same(menu.equipBtnTexs[2], content[1].material.mainTexture);
		menu.UpdateEquipCardBtn(2);
		Assert.False(content[2].enabled);
		NoErrors();
	}

	// ---- issue 6 ----

	[Fact]
	public void RunningPastEndTerrainRecordsTheLevelAndOpensTheResult() {
		KnowTips();
		LoadLevel();
		Player player = Player();
		TapEmpty();
		Host.Key(KeyCode.RightArrow, true);
		GameState.gemCount = 5;
		GameState.starCount = 300;
		GameState.enemyScore = 150;
		// RightArrow is held from the start, so the player reaches x 30 and the level hands over
		// through Loading.
		List<string> scenes = RunUntil(() => Application.loadedLevelName == "EndScene");
		Assert.Equal(new[] { Level, "Loading", "EndScene" }, scenes);
		int time = GameState.gameTime;
		Assert.InRange(time, 490, 498);

		GameData data = FreshGameData();
		GameLevelInfo level = data.GetGameLevelInfo(0);
		// The finished level goes to status 1 and the next one to status 2.
		Assert.Equal(1, level.GetStatus());
		Assert.Equal(2, data.GetGameLevelInfo(1).GetStatus());
		Assert.Equal(new[] { time, 5, 300, 150 }, new[] { level.GetCompleteTime(), level.GetDiamondNum(), level.GetStarScore(), level.GetEnemyScore() });
		// Score is remaining time × 5 + gems × 100 + stars + enemy score. With time 495, that is
		// 2475 + 500 + 300 + 150 = 3425.
		int score = time * 5 + 5 * 100 + 300 + 150;
		Assert.Equal(score, level.GetBestScore());
		Assert.True(level.IsLastScoreNewBest());
		// The stored diamond total is the 5 gems plus 2.
		Assert.Equal(5 + 2, data.GetDiamond());
		Assert.Equal(300, data.GetStarTotal());

		GameScoreUI ui = GameObject.Find("ScoreUI").GetComponent<GameScoreUI>();
		Host.Step();
		// One step lets the score UI fill its digit objects before they are read.
		Assert.Equal(score.ToString(), Shown(Get<GameObject[]>(ui, "scoreDigit")));
		Assert.Equal("5", Shown(Get<GameObject[]>(ui, "diamondDigit")));
		Assert.Equal(time.ToString(), Shown(Get<GameObject[]>(ui, "timeDigit")));
		Assert.Equal("300", Shown(Get<GameObject[]>(ui, "starDigit")));
		NoErrors();
	}

	[Fact]
	public void DeadSquirrelCarriedPastEndTerrainLeavesTheLevelOpen() {
		GameState.duration = 1;
		KnowTips();
		LoadLevel();
		Player player = Player();
		TapEmpty();
		RunUntil(() => player.isDead);
		// The dead player is moved to x 35, past EndTerrain. The level must stay open and keep
		// status 2.
		player.transform.position = new Vector3(endX + 5, 0, 0);
		Host.Steps(30);
		Assert.True(player.isDead);
		Assert.False(player.CurLevelIsOver());
		Assert.Equal(Level, Application.loadedLevelName);
		Assert.Equal(2, FreshGameData().GetGameLevelInfo(0).GetStatus());
		RollingMonoNew.bShow = false;
	}

	// ---- job 20 ----

	[Fact]
	public void ResultScreenScoresKeepsTheBestAddsTotalsAndLeads() {
		GameData data = GameData.GetInstance();
		GameLevelInfo level = data.GetCurLevelInfo();
		level.SetBestScore(5000);
		// 40 × 5 + 3 × 100 + 200 + 100 = 800, which is below the stored 5000, so the best stays
		// and is not flagged new.
		level.SetLastRecord(40, 3, 200, 100);
		data.SetDiamond(10);
		data.SetStarTotal(1000);
		Host.Start("EndScene");
		Host.Step();
		GameScoreUI ui = GameObject.Find("ScoreUI").GetComponent<GameScoreUI>();
		Assert.Equal("800", Shown(Get<GameObject[]>(ui, "scoreDigit")));
		data = FreshGameData();
		Assert.Equal(5000, data.GetCurLevelInfo().GetBestScore());
		Assert.False(data.GetCurLevelInfo().IsLastScoreNewBest());
		// Totals add the last record: 10 + 3 diamonds and 1000 + 200 stars.
		Assert.Equal(13, data.GetDiamond());
		Assert.Equal(1200, data.GetStarTotal());
		Assert.False(ui.numGroup.active);

		// The panels slide in; the rolling number stops at its last texture.
		GameObject left = GameObject.Find("/ScoreUI/LeftUp"), right = GameObject.Find("/ScoreUI/RightUp");
		// The left panel starts at -16 and slides 20 units to 4. The right panel ends at 12.
		Assert.Equal(-0.4f * 15 - 10, left.transform.position.x, 3);
		Host.Run(2.5f);
		Assert.Equal(-0.4f * 15 - 10 + 20, left.transform.position.x, 2);
		Assert.Equal(0.8f * 15, right.transform.position.x, 2);
		ScoreEffect roll = GameObject.Find("ScoreRoll").GetComponent<ScoreEffect>();
		Assert.Same(roll.numText[2], roll.renderer.material.mainTexture);

		// The level's gems all picked up: the bonus (x1.5 in the clown suit) shows after 2 s.
		data.GetAllShopItems()[0].SetObtainStatus(true);
		data.GetAllShopItems()[0].SetEquipStatus(true);
		data.GetCurLevelInfo().SetLastRecord(40, 5, 200, 100);
		Application.LoadLevel("EndScene");
		Host.Step();
		ui = GameObject.Find("ScoreUI").GetComponent<GameScoreUI>();
		Assert.Equal(13 + 5 + 3, data.GetDiamond());
		Host.Run(2.1f);
		Assert.True(ui.numGroup.active);
		Assert.Equal("3", GameObject.Find("bonus num").GetComponent<TextMesh>().text);

		GameObject menu = GameObject.Find("Menu");
		menu.SendMessage("onHomeBtnClick");
		Assert.Equal("cj", LoadingScript.levelName);
		menu.SendMessage("onRePlayBtnClick");
		Assert.Equal(Level, LoadingScript.levelName);
		menu.SendMessage("onShopBtnClick");
		Assert.Equal("Shop", LoadingScript.levelName);
		Assert.True(ShopMenu.bFromEndScene);
		// The level index is still 1 until Next moves it to 2, which loads Desert_027.
		Assert.Equal(1, data.GetCurLevelIdx());
		menu.SendMessage("onNextBtnClick");
		Assert.Equal("Desert_027", LoadingScript.levelName);
		Assert.Equal(2, FreshGameData().GetCurLevelIdx());

		// After the last level: the next one again unless all are done, then the game-complete screen.
		data = GameData.GetInstance();
		// From index 29, Next loads Desert_002 while any level is still unfinished. Once every
		// status is 1, it leads to FinalScene instead.
		data.SetCurLevelIndex(29);
		menu.SendMessage("onNextBtnClick");
		Assert.Equal("Desert_002", LoadingScript.levelName);
		foreach (GameLevelInfo l in data.GetAllGameLevelInfos()) l.SetStatus(1);
		menu.SendMessage("onNextBtnClick");
		Assert.Equal("FinalScene", LoadingScript.levelName);
		Assert.Equal(new[] { "Loading", "FinalScene" }, RunUntil(() => Application.loadedLevelName == "FinalScene"));
		NoErrors();
	}

	// ---- job 21 ----

	[Fact]
	public void GameCompleteShowsTotalsDropsTheLettersAndGoesHome() {
		GameData data = GameData.GetInstance();
		data.SetDiamond(1234);
		data.SetStarTotal(56789);
		data.SetScoreTotal(1234567);
		Host.Start("FinalScene");
		FinalUIMono final = GameObject.Find("FinalUI").GetComponent<FinalUIMono>();
		Assert.Equal("1234", Shown(Get<GameObject[]>(final, "diamondDigit")));
		Assert.Equal("56789", Shown(Get<GameObject[]>(final, "starDigit")));
		Assert.Equal("1234567", Shown(Get<GameObject[]>(final, "scoreDigit")));
		// Diamond digits use the blue textures, whose names start with 'b'.
		Assert.Equal('b', Get<GameObject[]>(final, "diamondDigit")[0].renderer.material.mainTexture.name[0]);

		// The letters start 15 units above this rest position and fall back to it within 4 s, when
		// the evil figures turn active.
		Vector3 rest = new Vector3(-1.225098f, 0.1981483f, 0.0002441406f);
		Assert.Equal(rest.y + 15, final.characterTong.transform.localPosition.y, 3);
		Assert.False(final.leftEvil.active);
		Host.Run(4f);
		Assert.True(final.leftEvil.active);
		Assert.Equal(rest.y, final.characterTong.transform.localPosition.y, 1);

		// The back button leads through Loading to cj.
		Tap(final.backButton.transform.position);
		Assert.Equal("cj", LoadingScript.levelName);
		Assert.Equal("Loading", Application.loadedLevelName);
		RunUntil(() => Application.loadedLevelName == "cj");
		NoErrors();
	}
}
