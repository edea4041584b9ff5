/*
 * Tests play a player in a level that Level.Build assembles. Build registers the resources the
 * game loads by path, creates the scene inside Host.Build, runs one Host.Step so the components
 * start, then finds the player's WheelCollider children and puts them on the ground. The tests
 * then drive the host's clock, keys, mouse and touches. Physics is played by hand: OnGround sets
 * wheel contact, and OnTriggerEnter or OnTriggerStay messages are sent directly. Level's helpers
 * turn inputs into timed steps and look up the parts, faces and clocks the assertions read, and
 * every test ends with NoErrors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 8-11 of the plan: the player's controls, looks, cards and pickups in a level built as the
/// level scene holds it; the host plays physics (wheel ground contact, triggers).
/// </summary>
public class PlayerTests : GameTest {
	/// <summary>
	/// Child names of the model registered for the player. The looks test checks each part's active
	/// state against this list, and every part but squrrel_joint gets a SkinnedMeshRenderer.
	/// </summary>
	static readonly string[] modelParts = {
		"squrrel_body_mo", "squrrel_head_mo", "squrrel_hair_mo", "squrrel_tail_mo", "squrrel_joint",
		"squrrel_body_clown_mo", "squrrel_hat_clown_mo", "squrrel_candy_clown_mo", "squrrel_india_mo",
		"squrrel_body_robot_mo", "squrrel_head_robot_mo", "squrrel_light_robot_mo", "squrrel_tail_robot_mo"
	};

	/// <summary>A level: the objects Player, its parts, the HUD and the level menu look up.</summary>
	public class Level {
		public Player player;
		public Collider ground;
		public WheelCollider[] wheels;
		public Camera guiCamera;
		public VirtualKeys keys;
		public Transform knob;
		public GameObject stopCube, magnet, pickupSpark;
		public Material eye;
		/// <summary>
		/// Seven textures named face0 to face6, handed to the player as expressionNormal. The looks
		/// test tells which face is shown by comparing the head's texture to these by reference,
		/// for example faces[6] while running and faces[0] when standing.
		/// </summary>
		public Texture[] faces = new Texture[7];

		/// <summary>
		/// The texture is named after its own path, so after the game loads it the texture's name
		/// tells which path was used, as the clown body check reads back.
		/// </summary>
		public static Texture Tex(string path) {
			Host.RegisterResource(path, () => new Texture { name = path });
			return (Texture)Resources.Load(path);
		}

		/// <summary>
		/// Creates a named object with the given local position and uniform scale. Asking for
		/// Transform returns the object's own transform instead of adding one, since a GameObject
		/// can't take a second Transform.
		/// </summary>
		static T Add<T>(string name, Transform parent, Vector3 localPos, float scale = 1f) where T : Component {
			GameObject go = Make(name, parent);
			go.transform.localPosition = localPos;
			go.transform.localScale = Vector3.one * scale;
			return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
		}

		/// <summary>
		/// Every button gets an AnimBody and a Content child with a MeshRenderer. The card test
		/// reads that renderer's enabled flag to see a slot emptied, and reads the AnimBody to see
		/// a button spent.
		/// </summary>
		static AnimBody Button(string name, Transform parent, Vector3 localPos) {
			AnimBody b = Add<AnimBody>(name, parent, localPos);
			Make("Content", b.transform).AddComponent<MeshRenderer>();
			return b;
		}

		/// <summary>Builds the level, starts it, and puts the wheels on the ground.</summary>
		public static Level Build() {
			Level l = new Level();
			// Sets the flag that IsKnowPressed reports, before the level is built.
			GameData.GetInstance().iTipKnowPressed = 1;
			// The model is made anew on each load: an Animation at its root and one child per
			// modelParts entry.
			Host.RegisterResource("Player/Samll/ComboSquirrel", () => {
				GameObject model = new GameObject("ComboSquirrel");
				model.AddComponent<Animation>();
				foreach (string part in modelParts) {
					GameObject p = Make(part, model.transform);
					if (part != "squrrel_joint") p.AddComponent<SkinnedMeshRenderer>();
				}
				return model;
			});
			foreach (string r in new[] { "score", "ScorePre_10", "ScorePre_30", "FPS" })
				Host.RegisterResource(r, () => { GameObject g = new GameObject(r); g.AddComponent<TextMesh>(); return g; });
			// Three head textures whose names end in 0, 1 and 2. The blink test reads these final
			// digits off the eye material.
			for (int i = 0; i < 3; i++) Tex("Player/Samll/head/flying squirre head" + i);
			Tex("Player/Samll/flying squirre_body_clown");
			for (int i = 0; i < l.faces.Length; i++) l.faces[i] = new Texture { name = "face" + i };

			// No WheelCollider is added in this build, so the wheels found after the following
			// Host.Step come from the player's own set-up.
			Host.Build(() => {
				Make("MyInput").AddComponent<MyInput>();
				// The start point sits at (0, 1, 0), the same place as the player. The end carries
				// the tag the progress bar looks for.
				Add<Transform>("StartPoint", null, new Vector3(0, 1, 0)).tag = "StartPoint";
				Make("EndTerrain").transform.position = new Vector3(1000, 0, 0);
				Add<Transform>("EndPoint", null, new Vector3(1000, 0, 0)).tag = "EndPointForProgress";
				BoxCollider ground = Add<BoxCollider>("Ground", null, new Vector3(0, -5, 0));
				// A 100 by 10 by 20 box centred at y -5 has its top face at y 0, and it spans x
				// from -50 to 50. The fall test relies on that edge at 50.
				ground.size = new Vector3(100, 10, 20);
				ground.gameObject.layer = 8;
				l.ground = ground;
				l.pickupSpark = Make("Spark");

				// the player
				GameObject sq = Make("kwySquirrel");
				sq.tag = "Player";
				sq.layer = 9;
				sq.transform.position = new Vector3(0, 1, 0);
				Player p = l.player = sq.AddComponent<Player>();
				// The rigidbody is read right after Player is added, so adding Player must also
				// give the object a body.
				sq.rigidbody.mass = 10;
				sq.AddComponent<CapsuleCollider>();
				// The control test checks these values: jumpSpeed 20 becomes the jump's upward
				// velocity, and flySpeed 15 becomes the glide's x velocity.
				p.characterproperty = new CharacterProperty { direction = Vector3.right, jumpSpeed = 20, flySpeed = 15, flyupSpeed = 4 };
				p.expressionNormal = l.faces;
				GameObject hurt = Make("HurtCollider", sq.transform);
				for (int i = 0; i < 3; i++) Make("" + i, hurt.transform).AddComponent<RaycastCollider>();
				GameObject wheels = Make("WheelGroup", sq.transform);
				p.wheelGroup = wheels.transform;
				p.wheels = new[] {
					Add<MeshRenderer>("w0", wheels.transform, new Vector3(-0.5f, -0.8f, 0), 0.4f).transform,
					Add<MeshRenderer>("w1", wheels.transform, new Vector3(0.5f, -0.8f, 0), 0.4f).transform };
				p.centreofMass = Make("Centre", sq.transform).transform;
				p.small = Make("small", sq.transform).transform;
				p.big = Make("big", sq.transform).transform;
				p.hurtAttack = Make("HurtAttack", sq.transform);
				// A trigger box ahead of and above the player's centre. StopPlayer reacts to what
				// stays inside it; the control test shows that the ground stops the run and a
				// Gold-tagged collider does not.
				l.stopCube = p.stopCube = Add<BoxCollider>("StopCube", sq.transform, new Vector3(0.75f, 0.75f, 0)).gameObject;
				p.stopCube.collider.isTrigger = true;
				p.stopCube.AddComponent<StopPlayer>().player = p;
				sq.AddComponent<AnimCtrl>().flyAnim = Make("FlyModel", sq.transform).AddComponent<Animation>();
				CtrlPlayer ctrl = sq.AddComponent<CtrlPlayer>();
				ctrl.small = p.small.gameObject;
				ctrl.big = p.big.gameObject;
				l.eye = new Material();
				sq.AddComponent<EyeAnim>().eye = new[] { l.eye };

				ParticleManager pm = p.particleManager = Add<ParticleManager>("Particles", sq.transform, Vector3.zero);
				pm.unactiveParticle = new GameObject[0];
				pm.particleArray = new GameObject[15];
				for (int i = 0; i < 15; i++) if (i != 11) pm.particleArray[i] = Add<ParticleEmitter>("fx" + i, pm.transform, Vector3.zero).gameObject;
				pm.jumpUpBParticle = new[] { Add<ParticleEmitter>("jumpB", pm.transform, Vector3.zero) };
				pm.stopParticle = Add<ParticleEmitter>("stop", pm.transform, Vector3.zero);
				pm.speedLine = Make("speedLine", pm.transform);
				pm.brake = Add<ParticleEmitter>("brake", pm.transform, Vector3.zero);
				pm.shield = Add<ParticleEmitter>("shield", pm.transform, Vector3.zero);
				pm.hunluanBall = Add<ParticleEmitter>("hunluan", pm.transform, Vector3.zero);
				pm.wudiZhao = new[] { Add<ParticleEmitter>("wudi", pm.transform, Vector3.zero) };
				pm.xishou = Add<ParticleEmitter>("xishou", pm.transform, Vector3.zero);
				// The magnet is a trigger box scaled 8 around the player. The card test sends
				// OnTriggerEnter to it and expects the pickups to be pulled to within 0.5 of its
				// centre.
				l.magnet = Add<BoxCollider>("Magnet", sq.transform, Vector3.zero, 8f).gameObject;
				l.magnet.collider.isTrigger = true;
				l.magnet.AddComponent<MagnetTrigger>();
				MagnetMove mm = pm.magMove = l.magnet.AddComponent<MagnetMove>();
				mm.magnetArray = new[] { Add<ParticleEmitter>("m0", l.magnet.transform, Vector3.zero), Add<ParticleEmitter>("m1", l.magnet.transform, Vector3.zero) };
				mm.startParticle = Add<ParticleEmitter>("mStart", pm.transform, Vector3.zero);
				mm.endParticle = Add<ParticleEmitter>("mEnd", pm.transform, Vector3.zero);
				mm.centreParticle = Add<ParticleEmitter>("mCentre", pm.transform, Vector3.zero);

				GameObject cam = Make("Main Camera");
				cam.tag = "MainCamera";
				cam.AddComponent<Camera>();
				cam.AddComponent<CameraTrack>().target = sq.transform;
				cam.AddComponent<CameraPauseEffect>();

				// the GUI, away from the level at x -5000, seen by its own orthographic camera
				GameObject gui = Make("GUI");
				gui.transform.position = new Vector3(-5000, 0, 0);
				Camera gc = l.guiCamera = Add<Camera>("GUICamera", gui.transform, new Vector3(0, 0, -10));
				gc.orthographic = true;
				// An orthographic size of 10 makes the view 20 units tall, from y -10 to 10 around
				// the camera. The jump button at -7, the cards at -8.5 and the info panel at 8 all
				// fall inside it.
				gc.orthographicSize = 10;
				GameSceneMenu menu = gui.AddComponent<GameSceneMenu>();
				menu.camera = gc;
				menu.pauseBtn = Button("PauseBtn", gui.transform, Vector3.zero).gameObject;
				menu.pauselayer = Make("PauseLayer", gui.transform);
				foreach (string b in new[] { "HomeBtn", "LevelBtn", "ReplayBtn", "ResumeBtn" }) Button(b, menu.pauselayer.transform, Vector3.zero);
				menu.leftupPart = Make("LeftUp", gui.transform);
				menu.rightupPart = Make("RightUp", gui.transform);
				menu.arrowPart = Add<Transform>("Arrow", gui.transform, new Vector3(0, -7, 0)).gameObject;
				menu.jumpBtn = Add<MeshRenderer>("JumpBtn", gui.transform, new Vector3(0, -7, 0), 3f).gameObject;
				GameObject cards = Make("EquipCards", gui.transform);
				menu.equipBtns = new GameObject[3];
				for (int i = 0; i < 3; i++) menu.equipBtns[i] = Button("Card" + i, cards.transform, new Vector3(0, -8.5f, 0)).gameObject;
				menu.equipBtnTexs = new Texture2D[8];
				// Eight card textures named card201 to card208, matching the card ids that the
				// card test equips.
				for (int i = 0; i < 8; i++) menu.equipBtnTexs[i] = new Texture2D { name = "card" + (201 + i) };
				GameObject clocks = Make("EquipCardClocks", gui.transform);
				// Clock1 to Clock3, each with a "text" TextMesh child. Level.Clock finds slot n
				// under the name Clock(n+1).
				for (int i = 1; i <= 3; i++) Add<TextMesh>("text", Add<Transform>("Clock" + i, clocks.transform, new Vector3(0, -5, 0)), Vector3.zero);

				MeshRenderer left = Add<MeshRenderer>("Left", menu.arrowPart.transform, new Vector3(-2, 0, 0), 3f);
				MeshRenderer right = Add<MeshRenderer>("Right", menu.arrowPart.transform, new Vector3(2, 0, 0), 3f);
				l.knob = Make("Knob", menu.arrowPart.transform).transform;
				DisplayButtonEffect dbe = menu.arrowPart.AddComponent<DisplayButtonEffect>();
				dbe.selfCamera = gc;
				dbe.button = l.knob;
				// The knob moves at most 1.5 from the arrow's centre. Holding left in the control
				// test leaves it at -1.5.
				dbe.limit = 1.5f;
				VirtualKeys vk = l.keys = Add<VirtualKeys>("VirtualKeys", gui.transform, Vector3.zero);
				vk.tag = "VirtualKeys";
				vk.leftButton = left;
				vk.rightButton = right;
				// Jump and attack share a single renderer, so one press serves as both.
				vk.jumpButton = vk.attackButton = menu.jumpBtn.renderer;
				vk.GUICamera = gc;
				// Four keys whose areas the game fills in. Holding virtualKey[0] runs the player
				// left.
				for (int i = 0; i < 4; i++) vk.virtualKey.Add(new VirtualKey());

				GameInfoMono info = Add<GameInfoMono>("GameInfo", gui.transform, new Vector3(0, 8, 0));
				info.camera = gc;
				info.ClockIcon = Make("ClockIcon", Make("Time", info.transform).transform);
				info.starIcon = Make("StarIcon", Make("Star", info.transform).transform);
				info.gemIcon = Make("GemIcon", info.transform);
				info.lifePoint = Make("LifePoint", info.transform);
				info.bloodPrefab = Make("Blood", gui.transform);
				info.bloodPrefab.AddComponent<MeshRenderer>();
				info.halfBloodPrefab = Make("HalfBlood", gui.transform);
				info.halfBloodPrefab.AddComponent<MeshRenderer>();
				ProgressBar bar = Add<ProgressBar>("ProgressBar", info.transform, Vector3.zero);
				info.progressBar = bar.gameObject;
				Make("Bar", bar.transform);
				bar.camera = gc;
				bar.indicator = Make("Indicator", bar.transform);
				bar.starPosInBar = Add<Transform>("BarStart", bar.transform, new Vector3(-5, 0, 0)).gameObject;
				bar.endPosInBar = Add<Transform>("BarEnd", bar.transform, new Vector3(5, 0, 0)).gameObject;
			});
			Host.Step();
			l.wheels = l.player.GetComponentsInChildren<WheelCollider>();
			// Build ends with the player standing on the ground. The tests lift the wheels to
			// jump, fall or glide.
			l.OnGround(true);
			return l;
		}

		/// <summary>Physics' part: the wheels touch the ground or leave it.</summary>
		public void OnGround(bool on) {
			// Passing null means no ground contact for that wheel.
			foreach (WheelCollider w in wheels) Host.SetGround(w, on ? ground : null);
		}

		public static void Tap() {
			// Press and release happen in separate steps, so the game sees the button go down and
			// come up in different frames.
			Host.Mouse(new Vector3(240, 160, 0), true);
			Host.Step();
			Host.Mouse(new Vector3(240, 160, 0), false);
			Host.Step();
		}

		public static void PressSpace() {
			Host.Key(KeyCode.Space, true);
			Host.Step();
			// The release is not stepped here, so the caller's next step sees it. The jump
			// velocity can be asserted straight after this returns.
			Host.Key(KeyCode.Space, false);
		}

		/// <summary>A finger held on a virtual key (its area is kept from the screen's top).</summary>
		public void Hold(VirtualKey key, float seconds) {
			Rect r = key.keyArea;
			// The key area counts y from the top, while touches count from the bottom. For
			// example, an area at y 0 that is 100 tall, on a screen 320 high, is touched at y 270.
			Vector2 at = new Vector2(r.x + r.width / 2, Screen.height - (r.y + r.height / 2));
			float end = Time.time + seconds;
			// The stationary touch with id 1 is sent again on every step until the simulated time
			// has passed.
			while (Time.time < end) {
				Host.Touches(new Touch(1, at, Vector2.zero, TouchPhase.Stationary));
				Host.Step();
			}
		}

		/// <summary>A finger lifted from a card button.</summary>
		public void UseCard(int slot) {
			// The touch only ends at the card's screen point, so a card acts when the finger is
			// lifted from it.
			Vector3 at = guiCamera.WorldToScreenPoint(GameObject.Find("/GUI/EquipCards/Card" + slot).transform.position);
			Host.Touches(new Touch(2, at, Vector2.zero, TouchPhase.Ended));
			Host.Step();
		}

		/// <summary>
		/// A pickup is a trigger box tagged Pinenut or Gold, with two spark entries in its particle
		/// array. The pickup test shows that scale 0.5 makes a small nut worth 10 stars and scale 1
		/// a big one worth 30.
		/// </summary>
		public Coin Pickup(string tag, Vector3 position, float scale) {
			Coin coin = null;
			Host.Build(() => {
				coin = Add<Coin>(tag, null, position, scale);
				coin.tag = tag;
				coin.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				coin.particle = new[] { pickupSpark, pickupSpark };
			});
			return coin;
		}

		/// <summary>
		/// Parts are looked up under the model held in PlayerGameObject, not under the player's own
		/// transform.
		/// </summary>
		public GameObject Part(string name) { return player.PlayerGameObject.transform.Find(name).gameObject; }
		public Texture Face { get { return Part("squrrel_head_mo").renderer.material.mainTexture; } }
		public GameObject Clock(int slot) { return GameObject.Find("/GUI").transform.Find("EquipCardClocks/Clock" + (slot + 1)).gameObject; }
	}

	// Job 8: tap to start, run right (keys) and left (virtual key), turn, jump and double jump, glide.
	[Fact]
	public void ControlsStartRunTurnJumpAndGlide() {
		Level l = Level.Build();
		Player p = l.player;
		CharacterProperty cp = p.characterproperty;
		// Before a tap the game waits in state 2 with a kinematic body. The tap switches it to
		// state 0 and hands the body to physics.
		Host.Steps(10);
		Assert.Equal(2, GameState.state);
		Assert.True(p.rigidbody.isKinematic);
		Level.Tap();
		Assert.Equal(0, GameState.state);
		Assert.False(p.rigidbody.isKinematic);

		Host.Key(KeyCode.RightArrow, true);
		Host.Run(1f);
		Assert.Equal(12f, cp.speed);
		Assert.Equal(12f, p.rigidbody.velocity.x);
		Assert.True(p.transform.position.x > 8);
		// a solid box ahead stops the run, a gem does not
		GameObject gem = Make("Gem");
		gem.tag = "Gold";
		// The trigger is sent by hand. A Gold-tagged collider leaves the speed at 12, while the
		// ground collider brings it to 0.
		l.stopCube.SendMessage("OnTriggerStay", gem.AddComponent<BoxCollider>());
		Assert.Equal(12f, cp.speed);
		l.stopCube.SendMessage("OnTriggerStay", l.ground);
		Assert.Equal(0f, cp.speed);
		Host.Key(KeyCode.RightArrow, false);

		// One second of holding the left key reverses speed and direction. The yaw reads about 175
		// rather than 180, and the knob sits at its 1.5 limit.
		l.Hold(l.keys.virtualKey[0], 1f);
		Assert.Equal(-12f, cp.speed);
		Assert.Equal(-1f, cp.direction.x);
		Assert.Equal(175f, p.transform.eulerAngles.y, 1);
		Assert.Equal(-1.5f, l.knob.localPosition.x, 2);

		Level.PressSpace();
		// The first jump sets the upward velocity to jumpSpeed. Off the ground, gravity then
		// lowers it.
		Assert.Equal(20f, p.rigidbody.velocity.y);
		l.OnGround(false);
		Host.Steps(10);
		Assert.True(p.rigidbody.velocity.y < 20f);
		Level.PressSpace();
		// A second press in the air resets the velocity to 20 and counts 2 jumps. A third press is
		// ignored, and landing sets the count and the vertical velocity back to 0.
		Assert.Equal(2, p.jumpCount);
		Assert.Equal(20f, p.rigidbody.velocity.y);
		Host.Steps(10);
		Level.PressSpace();
		Assert.Equal(2, p.jumpCount);
		Assert.True(p.rigidbody.velocity.y < 20f);
		l.OnGround(true);
		Host.Step();
		Assert.Equal(0, p.jumpCount);
		Assert.Equal(0f, p.rigidbody.velocity.y);

		// nothing in the scripts calls ChangetoFly: the level's fly zone would
		p.ChangetoFly();
		l.OnGround(false);
		Host.Run(1f);
		// Gliding moves at flySpeed 15 and sinks below -3 on its own. Holding the mouse for a
		// second lifts it above 3.
		Assert.Equal(15f, p.rigidbody.velocity.x);
		Assert.True(p.rigidbody.velocity.y < -3f);
		Host.Mouse(new Vector3(240, 160, 0), true);
		Host.Run(1f);
		Assert.True(p.rigidbody.velocity.y > 3f);
		NoErrors();
	}

	// Job 8: running off the ground's edge, the player falls 10 below the camera floor and dies.
	[Fact]
	public void FallingFarBelowTheCameraFloorKills() {
		Level l = Level.Build();
		Player p = l.player;
		Level.Tap();
		Host.Key(KeyCode.RightArrow, true);
		while (!p.isDead && Time.time < 10) {
			// The wheels touch the ground only while x is under 50, the box's edge. The 10-second
			// cap ends the loop if death never comes.
			l.OnGround(p.transform.position.x < 50);
			Host.Step();
		}
		Assert.True(p.isDead);
		Assert.True(p.transform.position.x > 50);
		// Death comes once the player is 10 below the camera's lower move limit. It switches the
		// status to ShowTime and turns off the camera's tracking.
		Assert.True(p.transform.position.y < p.cameraTrack.cameraattribute.cameraMoveLimit.yMin - 10);
		Assert.Equal(Player.PlayerStatus.ShowTime, p.playStatus);
		Assert.False(p.cameraTrack.enabled);
		NoErrors();
	}

	// Job 9: the costume's parts, the clips of idling, running, jumping, landing and standing, the faces
	// of gold, hurt and death, the blinking eyes.
	[Fact]
	public void LooksPlayClipsShowCostumeFacesAndBlink() {
		// The first shop item is equipped before the build, so the level starts wearing it.
		EquipmentInfo clown = GameData.GetInstance().GetAllShopItems()[0];
		clown.SetObtainStatus(true);
		clown.SetEquipStatus(true);
		Level l = Level.Build();
		Player p = l.player;
		Animation a = p.anim.animation_my;
		foreach (string part in modelParts)
			Assert.Equal(part.Contains("clown") || part == "squrrel_head_mo" || part == "squrrel_tail_mo" || part == "squrrel_joint", l.Part(part).active);
		Assert.Equal("Player/Samll/flying squirre_body_clown", l.Part("squrrel_body_clown_mo").renderer.material.mainTexture.name);
		Assert.False(p.big.gameObject.active);
		Host.Steps(5);
		Assert.True(a.IsPlaying("idle A"));

		Level.Tap();
		Host.Key(KeyCode.RightArrow, true);
		Host.Run(0.5f);
		Assert.True(a.IsPlaying("run"));
		Assert.Same(l.faces[6], l.Face);
		Level.PressSpace();
		Assert.True(a.IsPlaying("jump up"));
		l.OnGround(false);
		Host.Run(0.6f);
		Assert.True(a.IsPlaying("jump down"));
		l.OnGround(true);
		Host.Step();
		Assert.True(a.IsPlaying("landing"));
		Host.Key(KeyCode.RightArrow, false);
		Host.Run(1f);
		Assert.True(a.IsPlaying("stand"));
		Assert.Same(l.faces[0], l.Face);
		// After four more seconds of standing, the idle clip changes from stand to stand A.
		Host.Run(4f);
		Assert.True(a.IsPlaying("stand A"));

		// a blink shows head frames 1, 2, 1 and back to 0
		List<string> frames = new List<string>();
		// Recording starts at the first frame ending in 1 and then adds only changes, stopping at
		// 4 entries or 300 steps. A full blink reads 1, 2, 1, 0.
		for (int i = 0; i < 300 && frames.Count < 4; i++) {
			Host.Step();
			string f = l.eye.mainTexture.name;
			if (frames.Count > 0 ? f != frames[frames.Count - 1] : f.EndsWith("1")) frames.Add(f);
		}
		Assert.Equal(new[] { "1", "2", "1", "0" }, frames.ConvertAll(f => f.Substring(f.Length - 1)));

		Coin nut = l.Pickup("Pinenut", p.transform.position, 0.5f);
		Host.Step();
		// The step before this lets the nut start. The faces then follow the events: faces[2] on a
		// pickup, faces[4] on injury and faces[1] on death.
		nut.gameObject.SendMessage("OnTriggerEnter", p.collider);
		Assert.Same(l.faces[2], l.Face);
		p.Injured();
		Assert.Same(l.faces[4], l.Face);
		Assert.True(a.IsPlaying("run attacked"));
		p.PlayerDead();
		Assert.Same(l.faces[1], l.Face);
		Assert.True(a.IsPlaying("run die"));

		NoErrors();
	}

	// Job 10: each card from its button or slot does its effect and shows its clock, ends on time, leaves
	// its slot (saved); the magnet pulls pine nuts and gems while it lasts.
	[Fact]
	public void CardsTakeEffectShowClocksEndAndAreSaved() {
		GameData data = GameData.GetInstance();
		// The cards fill slots 0, 1 and 2 in this order.
		data.AddEquippedCard(206, "invincible");
		data.AddEquippedCard(204, "magnet");
		data.AddEquippedCard(201, "full life");
		Level l = Level.Build();
		Player p = l.player;
		CharacterProperty cp = p.characterproperty;
		Level.Tap();
		// The player is injured first, so the full-life card has life to restore.
		p.Injured();
		Coin nut = l.Pickup("Pinenut", new Vector3(4, 4, 0), 0.5f), gem = l.Pickup("Gold", new Vector3(-4, 3, 0), 1f);
		for (int i = 0; i < 3; i++) l.UseCard(i);
		Assert.True(p.wuding);
		Assert.True(p.Magneting);
		Assert.Equal(Player.MAX_LIFE, p.life);
		// The invincible and magnet cards show clocks, but the full-life card in slot 2 shows
		// none. Its saved slot already reads -1.
		Assert.True(l.Clock(0).active && l.Clock(1).active && !l.Clock(2).active);
		Assert.Equal(-1, PlayerPrefs.GetInt("equippped card 2"));
		Assert.False(GameObject.Find("/GUI/EquipCards/Card2/Content").renderer.enabled);
		Assert.False(GameObject.Find("/GUI/EquipCards/Card0").GetComponent<AnimBody>().IsEnabled());
		l.magnet.SendMessage("OnTriggerEnter", nut.collider);
		l.magnet.SendMessage("OnTriggerEnter", gem.collider);
		Host.Run(1.5f);
		Assert.True(Vector3.Distance(nut.transform.position, l.magnet.transform.position) < 0.5f);
		Assert.True(Vector3.Distance(gem.transform.position, l.magnet.transform.position) < 0.5f);
		// About 1.5 seconds after use, the clock reads 08 or 09 followed by two digits.
		Assert.Matches(@"^0[89]:\d\d$", l.Clock(0).transform.Find("text").GetComponent<TextMesh>().text);
		Host.Run(8.6f);
		// By 10.1 seconds after use, both timed effects and both clocks are gone, and their saved
		// slots read -1.
		Assert.False(p.wuding || p.Magneting || l.Clock(0).active || l.Clock(1).active);
		Assert.Equal(-1, PlayerPrefs.GetInt("equippped card 0"));
		Assert.Equal(-1, PlayerPrefs.GetInt("equippped card 1"));
		Coin late = l.Pickup("Gold", new Vector3(0, 6, 0), 1f);
		Host.Step();
		l.magnet.SendMessage("OnTriggerEnter", late.collider);
		Host.Run(0.5f);
		// A gem entering after the magnet has ended stays where it was placed.
		Assert.Equal(new Vector3(0, 6, 0), late.transform.position);

		// the buttons are spent for this level: the next cards go in as a button hands them on
		data.AddEquippedCard(203, "speed");
		data.AddEquippedCard(205, "jump");
		data.AddEquippedCard(208, "big");
		// The cards are run directly through ExecuteEquipCard. The speed card gives speed 50, the
		// jump card raises jumpSpeed to 29 (20 times 1.45), and the big card doubles the scale.
		for (int i = 0; i < 3; i++) Assert.True(p.ExecuteEquipCard(i, data.GetEquippedCard(i)));
		Assert.Equal(50f, cp.speed);
		Assert.Equal(20f * 1.45f, cp.jumpSpeed);
		Assert.Equal(Vector3.one * 2, p.transform.localScale);
		Host.Run(0.3f);
		Assert.True(p.Winging);
		Host.Run(1.2f);
		Assert.Equal(24f, cp.normalMaxspeed, 0);
		Assert.True(l.Clock(0).active && l.Clock(1).active && l.Clock(2).active);
		// At 10.6 seconds the first clock is gone. At 11.6 the max speed is under 13 while the
		// jump still holds, and at 15.6 both the jump and the scale are back.
		Host.Run(9.1f);
		Assert.False(l.Clock(0).active);
		Host.Run(1f);
		Assert.True(cp.normalMaxspeed < 13f);
		Assert.Equal(20f * 1.45f, cp.jumpSpeed);
		Host.Run(4f);
		Assert.Equal(20f, cp.jumpSpeed);
		Assert.Equal(Vector3.one, p.transform.localScale);
		Assert.Equal(new[] { -1, -1, -1 }, new[] { 0, 1, 2 }.Select(i => PlayerPrefs.GetInt("equippped card " + i)));

		data.AddEquippedCard(207, "iron");
		data.AddEquippedCard(202, "half life");
		for (int i = 0; i < 3; i++) {
			p.Injured();
			// Each injury is followed by 1.6 seconds of running. Afterwards, the half-life card
			// brings life to 5.
			Host.Run(1.6f);
		}
		Assert.True(p.ExecuteEquipCard(0, 207) && p.ExecuteEquipCard(1, 202));
		Assert.Equal(5, p.life);
		// The iron card shows the robot body in place of the plain one for about 20 seconds.
		Assert.True(p.ironCard && l.Part("squrrel_body_robot_mo").active && !l.Part("squrrel_body_mo").active);
		Host.Run(20.1f);
		Assert.False(p.ironCard || l.Part("squrrel_body_robot_mo").active);
		Assert.True(l.Part("squrrel_body_mo").active);
		NoErrors();
	}

	// Job 11: a small pine nut gives 10 stars, a big one 30, a gem one gem; each goes away once the player
	// has it, and nothing else entering picks it up.
	[Fact]
	public void PickupsAddStarsAndGemsThenGoAway() {
		Level l = Level.Build();
		Player p = l.player;
		Level.Tap();
		Vector3 at = p.transform.position;
		Coin small = l.Pickup("Pinenut", at, 0.5f), big = l.Pickup("Pinenut", at, 1f), gem = l.Pickup("Gold", at, 1f);
		Host.Step();
		// The ground entering the gem's trigger adds no gem. Only the player's collider collects
		// it.
		gem.gameObject.SendMessage("OnTriggerEnter", l.ground);
		Assert.Equal(0, GameState.gemCount);
		small.gameObject.SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal(10, GameState.starCount);
		big.gameObject.SendMessage("OnTriggerEnter", p.collider);
		// 10 for the small nut plus 30 for the big one makes 40.
		Assert.Equal(40, GameState.starCount);
		gem.gameObject.SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal(1, GameState.gemCount);
		Assert.Equal(40, GameState.starCount);
		Host.Step();
		// Destroyed objects compare equal to null under Unity's overloaded ==, once the step has
		// run.
		Assert.True(small == null && big == null && gem == null);
		Assert.NotNull(GameObject.Find("ScorePre_10(Clone)"));
		Assert.NotNull(GameObject.Find("ScorePre_30(Clone)"));
		NoErrors();
	}
}
