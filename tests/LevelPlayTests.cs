/*
 * Builds a playable level on the test host and checks hurt and death, the lucky wheel, the cannon,
 * moving and sinking platforms, and the following camera. BuildLevel registers the prefabs Player
 * loads by path, then creates every object Player and its helpers look up by name or tag, and
 * returns them in a Level. Tests start the run with a tap and steer with arrow keys and Space.
 * They take physics' part by setting which collider the wheels touch and by sending trigger and
 * collision messages directly. RunUntil and SpinWheel wait on conditions with real-time limits.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12-15: hurt, death and the lucky wheel; the cannon; platforms; the camera.</summary>
public class LevelPlayTests : GameTest {
	/// <summary>
	/// Names of the wheel's four prize prefabs. SpinWheel recognises a shown prize by one of these
	/// names plus "(Clone)", and CheckPrize branches on them.
	/// </summary>
	static readonly string[] prizes = { "half", "full", "wudi", "unlucky" };

	/// <summary>The objects of a level that Player and its helpers look up, as a scene holds them.</summary>
	class Level {
		public Player player;
		public CameraTrack cam;
		public GameInfoMono info;
		public Collider ground;
		public Transform start;
		public GameObject mask;
		/// <summary>
		/// Read again on every call, so it always reflects the player's current WheelCollider
		/// children.
		/// </summary>
		public WheelCollider[] Wheels { get { return player.GetComponentsInChildren<WheelCollider>(); } }
		// Physics' part: the wheels touch this collider, or nothing.
		public void Ground(Collider c) { foreach (WheelCollider w in Wheels) Host.SetGround(w, c); }
	}

	/// <summary>
	/// Passes when the straight-line distance is within the tolerance, 0.01 by default; the failure
	/// message prints both vectors.
	/// </summary>
	static void Near(Vector3 want, Vector3 got, float tolerance = 0.01f) {
		Assert.True(Vector3.Distance(want, got) <= tolerance, "want " + want.x + "," + want.y + "," + want.z + " got " + got.x + "," + got.y + "," + got.z);
	}
	static GameObject With<T>(GameObject go) where T : Component { go.AddComponent<T>(); return go; }
	static GameObject At(GameObject go, float x, float y) { go.transform.position = new Vector3(x, y, 0); return go; }
	/// <summary>
	/// Registers the factory, then loads it, so the returned object is what Resources.Load yields
	/// for that path.
	/// </summary>
	static GameObject Asset(string path, Func<GameObject> make) {
		Host.RegisterResource(path, make);
		return (GameObject)Resources.Load(path);
	}

	/// <summary>
	/// Tagged "EndGUI" so SpinWheel finds it with FindWithTag. The pointer sits at (-2, 2), up-left
	/// of the centre, which is the direction SpinWheel checks. Chinese and English fields share one
	/// prefab per prize, so the language does not change the result.
	/// </summary>
	static GameObject MakeWheel() {
		GameObject w = Make("RollingPrefab");
		w.tag = "EndGUI";
		RollingMonoNew r = w.AddComponent<RollingMonoNew>();
		r.toppin = At(Make("toppin", w.transform), -2, 2);
		r.rollingplane = With<MeshRenderer>(Make("plane", w.transform));
		r.giftGroup = Make("gifts", w.transform);
		r.mask = With<MeshRenderer>(Make("mask", w.transform));
		GameObject[] p = prizes.Select(n => At(With<MeshRenderer>(Make(n)), 0, 2)).ToArray();
		r.halfBloodPrefab = r.enHalfBloodPrefab = p[0];
		r.fullBloddPrefab = r.enFullBloodPrefab = p[1];
		r.wudiPrefab = r.enWudiPrefab = p[2];
		r.unLuckyPrefab = r.enUnLuckPrefab = p[3];
		return w;
	}

	/// <summary>
	/// The resources are registered before Build because Player loads them by path while the level
	/// is built. One step runs the first frame; then the wheels are put on the ground.
	/// </summary>
	static Level BuildLevel(Action<Level> extra = null) {
		Level lv = new Level();
		Host.RegisterResource("Player/Samll/ComboSquirrel", () => {
			GameObject model = With<Animation>(Make("ComboSquirrel"));
			foreach (string part in new[] { "squrrel_body_mo", "squrrel_head_mo", "squrrel_hair_mo", "squrrel_tail_mo", "squrrel_joint" })
				With<SkinnedMeshRenderer>(Make(part, model.transform));
			return model;
		});
		Host.RegisterResource("score", () => With<TextMesh>(Make("score")));
		Host.RegisterResource("FPS", () => Make("FPS"));
		Host.RegisterResource("GameComponent/RollingPrefab", MakeWheel);
		Host.Build(() => {
			Make("Input").AddComponent<MyInput>();
			Make("EndTerrain").transform.position = new Vector3(1000, 0, 0);
			At(Make("EndPointForProgress"), 1000, 0).tag = "EndPointForProgress";
			GameObject start = Make("StartPoint");
			start.tag = "StartPoint";
			lv.start = start.transform;
			// On layer 8 with a 4000 × 2 box centred at y -1, its top is at y 0 from x -2000 to
			// 2000. The end markers at x 1000 lie on it.
			GameObject ground = At(Make("Ground"), 0, -1);
			ground.layer = 8;
			BoxCollider box = ground.AddComponent<BoxCollider>();
			box.size = new Vector3(4000, 2, 10);
			lv.ground = box;

			// The GUI sits around y 100 under its own orthographic camera: the progress bar ends
			// at x -4 and 4, and the virtual keys at y 97.
			Camera guiCam = At(Make("GUICamera"), 0, 100).AddComponent<Camera>();
			guiCam.orthographic = true;
			GameObject gui = Make("GUI");
			GameObject clocks = Make("EquipCardClocks", gui.transform);
			for (int i = 1; i <= 3; i++) With<TextMesh>(Make("text", Make("Clock" + i, clocks.transform).transform));
			GameObject infoGo = Make("GameInfo", gui.transform);
			GameObject bar = Make("ProgressBar", infoGo.transform);
			ProgressBar progress = bar.AddComponent<ProgressBar>();
			progress.indicator = Make("indicator", bar.transform);
			progress.starPosInBar = At(Make("barStart", bar.transform), -4, 100);
			progress.endPosInBar = At(Make("barEnd", bar.transform), 4, 100);
			progress.camera = guiCam;
			lv.info = infoGo.AddComponent<GameInfoMono>();
			lv.info.camera = guiCam;
			lv.info.progressBar = bar;
			lv.info.gemIcon = Make("gem", infoGo.transform);
			lv.info.starIcon = Make("star", infoGo.transform);
			lv.info.ClockIcon = Make("clock", infoGo.transform);
			lv.info.lifePoint = Make("life", infoGo.transform);
			lv.info.bloodPrefab = With<MeshRenderer>(Make("heart"));
			lv.info.halfBloodPrefab = With<MeshRenderer>(Make("halfHeart"));

			GameObject keysGo = Make("VirtualKeys");
			keysGo.tag = "VirtualKeys";
			VirtualKeys keys = keysGo.AddComponent<VirtualKeys>();
			keys.GUICamera = guiCam;
			keys.leftButton = At(With<MeshRenderer>(Make("left", keysGo.transform)), -6, 97).renderer;
			keys.rightButton = At(With<MeshRenderer>(Make("right", keysGo.transform)), -4, 97).renderer;
			keys.attackButton = At(With<MeshRenderer>(Make("attack", keysGo.transform)), 4, 97).renderer;
			keys.jumpButton = At(With<MeshRenderer>(Make("jump", keysGo.transform)), 6, 97).renderer;
			// One VirtualKey entry for each of the four buttons.
			for (int i = 0; i < 4; i++) keys.virtualKey.Add(new VirtualKey());

			ParticleManager pm = Make("Particles").AddComponent<ParticleManager>();
			// Fifteen emitters. Several named effects share emitter 1, and the invincibility
			// effect uses emitter 5.
			pm.particleArray = Enumerable.Range(0, 15).Select(i => With<ParticleEmitter>(Make("particle" + i, pm.transform))).ToArray();
			pm.unactiveParticle = new GameObject[0];
			pm.stopParticle = pm.brake = pm.shield = pm.hunluanBall = pm.xishou = pm.particleArray[1].particleEmitter;
			pm.wudiZhao = new[] { pm.particleArray[5].particleEmitter };
			pm.speedLine = Make("speedLine", pm.transform);

			GameObject p = Make("kwySquirrel");
			p.tag = "Player";
			p.AddComponent<CapsuleCollider>();
			p.AddComponent<AnimCtrl>().flyAnim = With<Animation>(Make("wings", p.transform)).animation;
			lv.player = p.AddComponent<Player>();
			lv.player.characterproperty = new CharacterProperty { flySpeed = 15, flyupSpeed = 5 };
			lv.player.small = Make("small", p.transform).transform;
			lv.player.centreofMass = Make("centre", p.transform).transform;
			lv.player.wheelGroup = Make("WheelGroup", p.transform).transform;
			// Two wheel meshes at x -0.5 and 0.5 under WheelGroup.
			lv.player.wheels = new[] { -0.5f, 0.5f }.Select(x => At(With<MeshRenderer>(Make("wheelMesh", lv.player.wheelGroup)), x, 0).transform).ToArray();
			GameObject hurt = Make("HurtCollider", p.transform);
			for (int i = 0; i < 3; i++) With<RaycastCollider>(Make("" + i, hurt.transform));
			lv.player.hurtAttack = Make("HurtAttack", p.transform);
			lv.player.stopCube = Make("StopCube", p.transform);
			lv.player.particleManager = pm;
			lv.player.expressionNormal = Enumerable.Range(0, 7).Select(i => new Texture()).ToArray();

			GameObject camGo = Make("Main Camera");
			camGo.tag = "MainCamera";
			camGo.AddComponent<Camera>();
			lv.cam = camGo.AddComponent<CameraTrack>();
			lv.cam.target = p.transform;
			lv.mask = With<MeshRenderer>(Make("Mask", camGo.transform));
			lv.mask.AddComponent<CameraTranstion>();
			// The test's own objects are created inside the same build, so Player's lookups can
			// find them.
			if (extra != null) extra(lv);
		});
		Host.Step();
		lv.Ground(lv.ground);
		return lv;
	}

	// A tap starts the run, as the level waits for it.
	static void Tap() {
		// Presses and releases at the screen origin, one frame each.
		Host.Mouse(Vector3.zero, true);
		Host.Step();
		Host.Mouse(Vector3.zero, false);
		Host.Step();
	}

	/// <summary>
	/// Steps frames until done holds or the real-time limit passes. done is checked once more at
	/// the end, so a timeout fails the test.
	/// </summary>
	static void RunUntil(Func<bool> done, float seconds) {
		float end = Time.realtimeSinceStartup + seconds;
		while (!done() && Time.realtimeSinceStartup < end) Host.Step();
		Assert.True(done(), "timed out");
	}

	/// <summary>
	/// Waits for the wheel, follows it until it shows the prize it stopped on (which must be the slot at
	/// the pointer, up-left of its centre) and until it has closed; returns the prize's name.
	/// </summary>
	static string SpinWheel() {
		// The wheel is found by its "EndGUI" tag.
		RunUntil(() => GameObject.FindWithTag("EndGUI") != null, 3f);
		RollingMonoNew wheel = GameObject.FindWithTag("EndGUI").GetComponent<RollingMonoNew>();
		// The prize on show is a root object named after a prize plus "(Clone)".
		Func<GameObject> shown = () => Host.world.FirstOrDefault(g => g.transform.parent == null && g.name.EndsWith("(Clone)") && prizes.Contains(g.name.Replace("(Clone)", "")));
		RunUntil(() => shown() != null, 8f);
		GameObject prize = shown();
		// Exactly one slot must share the shown prize's position, and its name must match.
		GameObject slot = wheel.giftArray.Single(g => g.transform.position == prize.transform.position);
		Assert.Equal(slot.name, prize.name);
		Vector3 v = slot.transform.position - wheel.giftGroup.transform.position;
		// Both wheel set-ups below have eight slots, 45° apart, so a slot within 22.5° of the
		// up-left direction (-1, 1) is the one under the pointer.
		Assert.True(Vector2.Angle(new Vector2(-1, 1), new Vector2(v.x, v.y)) <= 22.5f, "stopped off the pointer");
		// Once bShow goes false, one more frame is needed before the wheel is gone.
		RunUntil(() => !RollingMonoNew.bShow, 4f);
		Host.Step();
		Assert.Null(GameObject.FindWithTag("EndGUI"));
		return prize.name.Replace("(Clone)", "");
	}

	/// <summary>The prize given: half or full life (or invincible) back at the last ground, or back to the start.</summary>
	static void CheckPrize(Level lv, string prize, Vector3 diedAt) {
		// Every prize leaves the player alive, running, and with the camera following again.
		Player p = lv.player;
		Assert.False(p.isDead);
		Assert.Equal(Player.PlayerStatus.Run, p.playStatus);
		Assert.True(lv.cam.enabled);
		// "unlucky" sends the player to the start at MAX_LIFE with the timer reset to within one
		// second of GameState.duration.
		if (prize == "unlucky") {
			Assert.Equal(lv.start.position, p.transform.position);
			Assert.Equal(Player.MAX_LIFE, p.life);
			Assert.InRange(lv.info.duration, GameState.duration - 1, GameState.duration);
			return;
		}
		// No ground met since the start: back at the start itself.
		Near(diedAt.x == lv.start.position.x ? diedAt : diedAt + Vector3.up * 3f, p.transform.position);
		// "half" gives 3 lives, the others 6. The timer is above 199 s, and an injury straight
		// after the respawn costs nothing.
		Assert.Equal(prize == "half" ? 3 : 6, p.life);
		if (prize == "wudi") Assert.True(p.wuding);
		Assert.True(lv.info.duration > 199f);
		int life = p.life;
		p.Injured();
		Assert.Equal(life, p.life);
	}

	/// <summary>
	/// Seed 3 makes the wheel's result repeat between runs. One second of running and one of
	/// coasting takes the player past x 3, so the respawn offset branch of CheckPrize is used.
	/// </summary>
	[Fact]
	public void HitsCostLivesUnderAGuardAndDeathOpensTheWheelThatGivesItsPrize() {
		UnityEngine.Random.seed = 3;
		Level lv = BuildLevel();
		Player p = lv.player;
		Tap();
		Host.Key(KeyCode.RightArrow, true);
		Host.Run(1f);
		Host.Key(KeyCode.RightArrow, false);
		Host.Run(1f);
		Vector3 diedAt = p.transform.position;
		Assert.True(diedAt.x > 3f);

		p.Injured();
		p.Injured();
		// Two hits in the same frame cost only one life: the second lands inside the guard. The
		// guard's HurtAttack object is on at 0.3 s and off by 1.6 s.
		Assert.Equal(5, p.life);
		Host.Run(0.3f);
		Assert.True(p.hurtAttack.active);
		Host.Run(1.3f);
		Assert.False(p.hurtAttack.active);
		// Hits 1.6 s apart each cost a life, counting down from 4 to 0. At 0 the player dies in
		// place: ShowTime, the death animation, and the camera stopped.
		for (int life = 4; life >= 0; life--) {
			p.Injured();
			Assert.Equal(life, p.life);
			Host.Run(1.6f);
		}
		Assert.True(p.isDead);
		Assert.Equal(Player.PlayerStatus.ShowTime, p.playStatus);
		Assert.True(p.squrrelanim.IsPlaying("run die"));
		Assert.False(lv.cam.enabled);
		Near(diedAt, p.transform.position);

		CheckPrize(lv, SpinWheel(), diedAt);
		NoErrors();
	}

	/// <summary>
	/// Seed 5 and up to 40 deaths by time running out, until all four prizes have appeared. Shop
	/// item 1 switches the lucky-loto layout.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TimeUpKillsAndEveryPrizeIsGivenWithLuckyLotoGivingBetterOdds(bool luckyLoto) {
		UnityEngine.Random.seed = 5;
		GameData.GetInstance().GetAllShopItems()[1].SetObtainStatus(luckyLoto);
		Level lv = BuildLevel();
		Tap();
		Host.Run(1f);
		var seen = new System.Collections.Generic.HashSet<string>();
		for (int round = 0; round < 40 && seen.Count < prizes.Length; round++) {
			Vector3 diedAt = lv.player.transform.position;
			// With 0.5 s left, one step is expected to kill the player.
			lv.info.duration = 0.5f;
			Host.Step();
			Assert.True(lv.player.isDead);
			if (round == 0) {
				RunUntil(() => GameObject.FindWithTag("EndGUI") != null, 3f);
				int[] slots = prizes.Select(n => GameObject.FindWithTag("EndGUI").GetComponent<RollingMonoNew>().giftArray.Count(g => g.name == n + "(Clone)")).ToArray();
				// Slot counts per prize (half, full, invincible, unlucky) are 2, 3, 2, 1 with
				// lucky loto and 3, 1, 1, 3 without; both total eight.
				Assert.Equal(luckyLoto ? new[] { 2, 3, 2, 1 } : new[] { 3, 1, 1, 3 }, slots);
			}
			string prize = SpinWheel();
			seen.Add(prize);
			CheckPrize(lv, prize, diedAt);
			// Physics' part: the respawned body comes down onto the ground.
			lv.player.transform.position = new Vector3(lv.player.transform.position.x, 0, 0);
			// The 3.1 s wait lets the respawn guard run out before the next death.
			Host.Run(3.1f);
		}
		Assert.Equal(prizes.Length, seen.Count);
		NoErrors();
	}

	/// <summary>
	/// The cannon trigger sits at x 20 with its firing point at (20, 2), the arc's centre at (50,
	/// 30) and its end at (80, 0). The landing trigger is also at x 80. Only the older Cannon has
	/// the five head renderers.
	/// </summary>
	static void BuildCannon(Level lv, bool newer) {
		GameObject c = At(Make("Cannon"), 20, 0);
		c.AddComponent<BoxCollider>().isTrigger = true;
		GameObject fort = Make("fort", c.transform);
		GameObject effects = Make("effects", c.transform);
		Func<string, GameObject> effect = n => With<ParticleEmitter>(Make(n, effects.transform));
		Transform end = At(Make("end"), 80, 0).transform, centre = At(Make("centre"), 50, 30).transform;
		Transform point = At(Make("point", c.transform), 20, 2).transform;
		Animation anim = c.AddComponent<Animation>();
		if (newer) {
			CannonNew k = c.AddComponent<CannonNew>();
			k.endPos = end; k.centrePos = centre; k.centrePoint = point; k.cannonAnim = anim; k.cannonFort = fort.transform;
			k.particleGroup = effects; k.firstParticle = effect("1"); k.secondParticle = effect("2");
			k.secondPartcile_1 = effect("2a"); k.secondPartcile_2 = effect("2b"); k.thirdParticle = effect("3");
		} else {
			Cannon k = c.AddComponent<Cannon>();
			k.endPos = end; k.centrePos = centre; k.centrePoint = point; k.cannonAnim = anim; k.cannonFort = fort.transform;
			k.particleGroup = effects; k.firstParticle = effect("1"); k.secondParticle = effect("2");
			k.secondPartcile_1 = effect("2a"); k.thirdParticle = effect("3");
			k.playerHead = Enumerable.Range(0, 5).Select(i => Make("head" + i, c.transform).AddComponent<SkinnedMeshRenderer>()).ToArray();
		}
		GameObject reset = At(Make("ResetPlayerStatusTrigger"), 80, 0);
		reset.AddComponent<BoxCollider>().isTrigger = true;
		reset.AddComponent<ResetPlayerStatus>();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void JumpingInTheCannonLaunchesThePlayerAlongItsArcAndHeRunsAfterLanding(bool newer) {
		// The player runs until x ≥ 17, enters the cannon's trigger and presses Space. The wheels
		// are lifted off the ground, and the player goes into ShowTime and cannoning.
		Level lv = BuildLevel(l => BuildCannon(l, newer));
		Player p = lv.player;
		GameObject cannon = GameObject.Find("Cannon");
		Renderer head = p.PlayerGameObject.transform.Find("squrrel_head_mo").renderer;
		Tap();
		Host.Key(KeyCode.RightArrow, true);
		RunUntil(() => p.transform.position.x >= 17f, 3f);
		Host.Key(KeyCode.RightArrow, false);
		cannon.SendMessage("OnTriggerEnter", p.collider);
		Host.Key(KeyCode.Space, true);
		Host.Step();
		Host.Key(KeyCode.Space, false);
		lv.Ground(null);
		Assert.Equal(Player.PlayerStatus.ShowTime, p.playStatus);
		Assert.True(p.isCannoning);

		Host.Run(1.1f);
		// After 1.1 s the player is held kinematic at the firing point with his own head hidden.
		// The older cannon shows its copy of the head instead.
		Near(new Vector3(20, 2, 0), p.transform.position);
		Assert.False(head.enabled);
		Assert.True(p.rigidbody.isKinematic);
		cannon.SendMessage("OnTriggerExit", p.collider);
		if (!newer) Assert.True(cannon.GetComponent<Cannon>().playerHead[0].enabled);
		RunUntil(() => head.enabled, 4f);
		float peak = 0;
		// The flight must rise above 29 (near the arc centre's y of 30) and end at (80, 0).
		RunUntil(() => { peak = Math.Max(peak, p.transform.position.y); return p.transform.position.x >= 79.99f; }, 4f);
		Assert.True(peak > 29f, "peak " + peak);
		Near(new Vector3(80, 0, 0), p.transform.position);

		// Physics' part: the body lands on the ground inside the landing trigger.
		lv.Ground(lv.ground);
		// The landing trigger puts the player back in Run with cannoning off, and he keeps running
		// past x 85.
		GameObject.Find("ResetPlayerStatusTrigger").SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal(Player.PlayerStatus.Run, p.playStatus);
		Assert.False(p.isCannoning);
		Host.Key(KeyCode.RightArrow, true);
		Host.Run(1f);
		Assert.True(p.transform.position.x > 85f, "x " + p.transform.position.x);
		NoErrors();
	}

	[Fact]
	public void PlatformsAreBuiltMoveAndCarryThePlayerSinkDipAndPropsArePlaced() {
		// Each Asset prefab is created once; PlatformBuilder and CreateProp make "(Clone)" copies
		// of them.
		GameObject platformPrefab = Asset("Test/Platform", () => With<BoxCollider>(Make("Platform")));
		GameObject[] props = { Asset("Test/Rock", () => Make("Rock")), Asset("Test/Bush", () => Make("Bush")) };
		Transform moving = null, down = null, shaker = null, propRow = null;
		Level lv = BuildLevel(l => {
			PlatformBuilder builder = Make("Builder").AddComponent<PlatformBuilder>();
			builder.normalPlatform = platformPrefab.transform;
			builder.startpoint = At(Make("from"), 100, 5).transform;
			builder.endpoint = At(Make("to"), 200, 5).transform;

			GameObject m = With<BoxCollider>(At(Make("Moving"), 0, -1));
			PlatformVelocity pv = m.AddComponent<PlatformVelocity>();
			pv.speed = 0.25f;
			pv.startPointTran = At(Make("a", m.transform), 0, -1).transform;
			pv.endPointTran = At(Make("b", m.transform), 10, -1).transform;
			moving = m.transform;

			down = With<DownPlatform>(With<BoxCollider>(At(Make("Down"), 30, -1))).transform;
			shaker = With<ShakeStyle>(With<BoxCollider>(At(Make("Shake"), 40, -1))).transform;
			propRow = Make("Props").transform;
			for (int i = 0; i < 3; i++) At(Make("marker", propRow), 50 + 5 * i, 1);
			propRow.gameObject.AddComponent<CreateProp>().props = props;
		});

		// The platforms sorted by x must start 11 to 18 units past x 100 and keep that gap, all at
		// y 5. There are at least four, and the last lies between 178 and 189.
		float[] xs = Host.world.Where(g => g.name == "Platform(Clone)").Select(g => g.transform.position.x).OrderBy(x => x).ToArray();
		Assert.True(xs.Length >= 4);
		for (int i = 0; i < xs.Length; i++) {
			float gap = xs[i] - (i == 0 ? 100 : xs[i - 1]);
			Assert.InRange(gap, 11f, 18f);
			Assert.Equal(5f, Host.world.First(g => g.name == "Platform(Clone)" && g.transform.position.x == xs[i]).transform.position.y);
		}
		Assert.InRange(xs.Last(), 178f, 189f);

		// One prop is placed on each of the three markers at x 50, 55 and 60, and the markers are
		// removed afterwards.
		Assert.Equal(3, Host.world.Count(g => g.name == "Rock(Clone)" || g.name == "Bush(Clone)"));
		for (int i = 0; i < 3; i++)
			Assert.Contains(Host.world, g => g.name.EndsWith("(Clone)") && g.transform.position == new Vector3(50 + 5 * i, 1, 0));
		Assert.Equal(0, propRow.childCount);

		// Standing on the moving platform, the player keeps his offset to it within 0.3 for 300
		// frames. The platform nears its end at x 10, then heads back below 9.
		lv.Ground(moving.collider);
		Tap();
		Host.Run(1f);
		float offset = lv.player.transform.position.x - moving.position.x;
		float maxX = 0;
		for (int i = 0; i < 300; i++) {
			Host.Step();
			maxX = Math.Max(maxX, moving.position.x);
			Assert.InRange(lv.player.transform.position.x - moving.position.x, offset - 0.3f, offset + 0.3f);
		}
		Assert.InRange(maxX, 9.5f, 10f);
		Assert.True(moving.position.x < 9f);

		// Two frames after the player's death, the moving platform is back at x 0.
		lv.player.PlayerDead();
		Host.Steps(2);
		Assert.Equal(0f, moving.position.x);

		Collider body = lv.player.collider;
		// A landing from above (normal pointing down) sinks the down platform to y -2, and it
		// stays there after the player leaves.
		down.gameObject.SendMessage("OnCollisionEnter", new Collision(body, -Vector3.up));
		Host.Run(1f);
		Assert.Equal(-2f, down.position.y, 1);
		down.gameObject.SendMessage("OnCollisionExit", new Collision(body, -Vector3.up));
		Host.Run(1f);
		Assert.Equal(-2f, down.position.y, 1);

		GameObject below = At(With<BoxCollider>(Make("Below")), 40, -5);
		// A contact from below (normal pointing up) leaves the shaker at -1. A landing from above
		// dips it to -3 and it recovers to -1 within 60 frames.
		shaker.gameObject.SendMessage("OnCollisionEnter", new Collision(below.collider, Vector3.up));
		Host.Run(0.2f);
		Assert.Equal(-1f, shaker.position.y);
		shaker.gameObject.SendMessage("OnCollisionEnter", new Collision(body, -Vector3.up));
		float lowest = 0;
		for (int i = 0; i < 60; i++) {
			Host.Step();
			lowest = Math.Min(lowest, shaker.position.y);
		}
		Assert.Equal(-3f, lowest, 1);
		Assert.Equal(-1f, shaker.position.y, 2);
		NoErrors();
	}

	[Fact]
	public void CameraFollowsWithinItsLimitsAZoneChangesItsDistanceAndTheMaskEnds() {
		GameObject zone = null;
		Level lv = BuildLevel(l => {
			zone = At(Make("CamZone"), 30, 0);
			zone.AddComponent<BoxCollider>().isTrigger = true;
			zone.AddComponent<ChangeCamDis>().minDis = 30;
		});
		Transform cam = lv.cam.transform, body = lv.player.transform;
		// The mask is still running before the tap. After one second of running it has ended and
		// its renderer is off.
		Assert.False(CameraTranstion.IsMaskOver());
		Tap();
		Host.Key(KeyCode.RightArrow, true);
		Host.Run(1f);
		Assert.True(CameraTranstion.IsMaskOver());
		Assert.False(lv.mask.renderer.enabled);
		// While running, the camera stays 0 to 6 units ahead of the body. At rest it settles at
		// (6, 0, -18) from the body; with xMax set to body x + 2 it stops 2 ahead.
		Assert.InRange(cam.position.x, body.position.x, body.position.x + 6);
		Host.Key(KeyCode.RightArrow, false);
		Host.Run(2f);
		Near(body.position + new Vector3(6, 0, -18), cam.position, 0.05f);

		lv.cam.cameraattribute.cameraMoveLimit.xMax = body.position.x + 2;
		Host.Run(2f);
		Near(body.position + new Vector3(2, 0, -18), cam.position, 0.05f);

		// In a glide the zone the body enters takes the camera further out, and back on leaving it.
		lv.cam.cameraattribute.cameraMoveLimit.xMax = 10000;
		// In a glide with no ground, the zone's trigger pulls the camera back to z - 30 while the
		// body stays between the camera's lowest and highest points. Leaving the zone returns it
		// to -18.
		lv.player.ChangetoFly();
		lv.Ground(null);
		zone.SendMessage("OnTriggerEnter", lv.player.collider);
		Host.Run(2f);
		Assert.Equal(body.position.z - 30, cam.position.z, 1);
		Assert.InRange(body.position.y, lv.cam.lowestPoint, lv.cam.highestPoint);
		zone.SendMessage("OnTriggerExit", lv.player.collider);
		Host.Run(2f);
		Assert.Equal(body.position.z - 18, cam.position.z, 1);
		NoErrors();
	}
}
