/*
 * Provides FoeTest, a shared fixture with three jobs. It builds a running player, wires enemies
 * the way a level holds them, and stands in for physics by sending collision and trigger messages
 * by hand. EnemyTests uses it to check patrol, chase, damage, death, scoring and revival for each
 * enemy kind. A test builds inside Host.Build or a registered scene and calls Begin, so the player
 * stands on the ground with GameState.state at 0. It then drives time with Step, Steps and Run and
 * delivers contacts through Touch and Enter. No contact arrives on its own, so every hit happens
 * exactly where the test places it, and life, score, layers and object lifetimes are read back
 * afterwards.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Builders for the enemy and effect tests: a running player made of what Player, AnimCtrl and
/// ParticleManager look up, enemies wired as a level holds them, and physics' deliveries.
/// </summary>
public abstract class FoeTest : GameTest {
	protected Player player;
	protected Collider playerCol;
	protected Transform start;
	protected Collider ground;
	protected ParticleManager fx;
	protected GameObject deadFx;
	/// <summary>
	/// Counts every prefab registered; it is static and only ever incremented, so no two prefabs
	/// share a resource path, even when names repeat.
	/// </summary>
	static int prefabs;

	/// <summary>A prefab: an asset made through Resources, so only its copies come to life.</summary>
	protected static GameObject Prefab(string name, Action<GameObject> fill = null) {
		// The running number keeps paths distinct: the first Prefab call for "star" gives
		// test/star0, and the same name asked for fourth gives test/star3.
		string path = "test/" + name + prefabs++;
		// The builder runs when Resources.Load asks for the path, and fill adds the test's
		// components before the asset is handed back.
		Host.RegisterResource(path, () => { GameObject g = new GameObject(name); if (fill != null) fill(g); return g; });
		return (GameObject)Resources.Load(path);
	}

	protected static ParticleEmitter Emitter(string name, Transform parent = null) {
		return Make(name, parent).AddComponent<ParticleEmitter>();
	}

	protected static BoxCollider Trigger(GameObject go) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		return box;
	}

	// Physics' part: a contact between layers that collide, or a trigger entered or left; none for a disabled collider.
	protected static void Touch(Component receiver, Collider other, Vector3 normal) {
		// Unlike Enter, this reads receiver.collider without a null check, so the receiver must
		// carry a collider; the message goes out only if that collider is enabled and the layer
		// matrix lets the two layers meet.
		if (receiver.collider.enabled && !Physics.IsLayerCollisionIgnored(receiver.gameObject.layer, other.gameObject.layer))
			receiver.gameObject.SendMessage("OnCollisionEnter", new Collision(other, normal));
	}
	protected static void Enter(Component receiver, Collider other, string message = "OnTriggerEnter") {
		// A receiver without any collider still gets the message, but one whose collider is
		// disabled does not; passing "OnTriggerExit" delivers a leave instead of an entry.
		if (receiver.collider == null || receiver.collider.enabled) receiver.gameObject.SendMessage(message, other);
	}
	/// <summary>
	/// fromAbove is the downward normal of a stomp; fromSide points along +x.
	/// </summary>
	protected static readonly Vector3 fromAbove = -Vector3.up, fromSide = Vector3.right;

	/// <summary>The level's player (call inside Host.Build).</summary>
	protected void BuildPlayer(float x = 0) {
		// The resource paths that scripts load are registered up front, so they resolve when first
		// requested during the build.
		Host.RegisterResource("Player/Samll/ComboSquirrel", () => {
			GameObject model = new GameObject("ComboSquirrel");
			model.AddComponent<Animation>();
			foreach (string part in new[] { "squrrel_body_mo", "squrrel_head_mo", "squrrel_tail_mo", "squrrel_joint" })
				Make(part, model.transform).AddComponent<SkinnedMeshRenderer>();
			return model;
		});
		Host.RegisterResource("ScorePre_30", () => new GameObject("ScorePre_30"));
		// EndTerrain lies far ahead at x = 1000, while the tagged StartPoint sits at x; the
		// catcher test expects the player thrown back near this start point.
		Make("EndTerrain").transform.position = new Vector3(1000, 0, 0);
		start = Make("StartPoint").transform;
		start.tag = "StartPoint";
		start.position = new Vector3(x, 0, 0);
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographic = true;
		CameraTrack track = cam.AddComponent<CameraTrack>();
		GameObject keys = Make("VirtualKeys");
		keys.tag = "VirtualKeys";
		VirtualKeys vk = keys.AddComponent<VirtualKeys>();
		vk.GUICamera = Make("GUICamera").AddComponent<Camera>();
		vk.leftButton = Make("left", keys.transform).AddComponent<MeshRenderer>();
		vk.rightButton = Make("right", keys.transform).AddComponent<MeshRenderer>();
		vk.jumpButton = Make("jump", keys.transform).AddComponent<MeshRenderer>();
		for (int i = 0; i < 4; i++) vk.virtualKey.Add(new VirtualKey());
		GameObject gui = Make("GUI");
		Make("ProgressBar", Make("GameInfo", gui.transform).transform);
		Transform clocks = Make("EquipCardClocks", gui.transform).transform;
		for (int i = 1; i <= 3; i++) Make("text", Make("Clock" + i, clocks).transform).AddComponent<TextMesh>();

		ground = Make("Ground").AddComponent<BoxCollider>();
		// The ground is on layer 8 and the player on layer 9; Touch checks the collision matrix
		// for exactly this pair.
		ground.gameObject.layer = 8;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		// Centred at y = -0.5 with height 1, the box's top is at y = 0, and its width of 2000
		// spans x = -1000 to 1000.
		ground.transform.localScale = new Vector3(2000, 1, 10);

		GameObject p = Make("Player");
		p.tag = "Player";
		p.layer = 9;
		playerCol = p.AddComponent<CapsuleCollider>();
		player = p.AddComponent<Player>();
		p.AddComponent<AnimCtrl>().flyAnim = Make("FlyModel", p.transform).AddComponent<Animation>();
		track.target = p.transform;
		player.characterproperty = new CharacterProperty();
		player.characterproperty.direction = Vector3.right;
		// The player starts facing +x at speed 0; the thorn-ball test measures a push as the x
		// distance from 0.
		player.characterproperty.speed = 0;
		player.rigidbody.mass = 50;
		Transform hurt = Make("HurtCollider", p.transform).transform;
		// Three HurtHit children, named 0, 1 and 2, go under HurtCollider; tests reach the first
		// by the path HurtCollider/0.
		for (int i = 0; i < 3; i++) {
			GameObject h = Make(i.ToString(), hurt);
			h.tag = "HurtHit";
			h.AddComponent<RaycastCollider>();
		}
		player.small = Make("small", p.transform).transform;
		player.wheelGroup = Make("WheelGroup", p.transform).transform;
		player.wheels = new[] { Make("wheelMesh", player.wheelGroup).AddComponent<MeshRenderer>().transform };
		player.centreofMass = Make("centre", p.transform).transform;
		player.hurtAttack = Make("HurtAttack", p.transform);
		player.stopCube = Make("StopCube", p.transform);
		player.expressionNormal = new Texture[7];
		player.attackedStar = Prefab("star", g => g.AddComponent<BoxCollider>());

		GameObject pm = Make("Particles", p.transform);
		fx = player.particleManager = pm.AddComponent<ParticleManager>();
		fx.particleArray = new GameObject[15];
		// Slot 11 is skipped on purpose: the effect test expects a kill to fill it.
		for (int i = 0; i < 15; i++) if (i != 11) fx.particleArray[i] = Emitter("p" + i, pm.transform).gameObject;
		fx.unactiveParticle = new[] { fx.particleArray[7], fx.particleArray[8], fx.particleArray[9], fx.particleArray[14] };
		fx.jumpUpBParticle = new[] { Emitter("jumpUpB", pm.transform) };
		fx.speedLine = Make("speedLine", pm.transform);
		fx.stopParticle = Emitter("stop", pm.transform);
		fx.brake = Emitter("brake", pm.transform);
		fx.shield = Emitter("shield", pm.transform);
		fx.hunluanBall = Emitter("hunluan", pm.transform);
		fx.wudiZhao = new[] { Emitter("wudi", pm.transform) };
		fx.xishou = Emitter("xishou", pm.transform);
		MagnetMove mag = fx.magMove = Make("Magnet", p.transform).AddComponent<MagnetMove>();
		mag.startParticle = Emitter("magStart", mag.transform);
		mag.centreParticle = Emitter("magCentre", mag.transform);
		mag.endParticle = Emitter("magEnd", mag.transform);
		mag.magnetArray = new[] { Emitter("mag0", mag.transform), Emitter("mag1", mag.transform) };
	}

	/// <summary>
	/// BuildPlayer adds no WheelCollider itself, so Wheel is read only after the first Step, as
	/// Begin does.
	/// </summary>
	protected WheelCollider Wheel { get { return player.GetComponentsInChildren<WheelCollider>()[0]; } }

	/// <summary>The first frame; then the run has started and the player stands on the ground.</summary>
	protected void Begin() {
		// The first step runs the scripts' start-up; only after that are the state forced to 0 and
		// the wheel grounded, so every test begins mid-run on the ground.
		Host.Step();
		GameState.state = 0;
		Host.SetGround(Wheel, ground);
	}

	/// <summary>An enemy as a level holds it: body, clips, renderers and colliders wired (call inside Host.Build).</summary>
	protected T Foe<T>(float x, float y = 0) where T : MonoBehaviour {
		// The dead prefab is made once per fixture and shared by every Enemy, so each death copies
		// the same prefab, whose MonsterDead holds the emitter it controls.
		if (deadFx == null) deadFx = Prefab("dead", g => g.AddComponent<MonsterDead>().paritcleEmitters = new[] { g.AddComponent<ParticleEmitter>() });
		GameObject e = Make(typeof(T).Name);
		e.transform.position = new Vector3(x, y, 0);
		BoxCollider box = e.AddComponent<BoxCollider>();
		e.AddComponent<Rigidbody>().useGravity = false;
		T foe = e.AddComponent<T>();
		Transform body = Make("body", e.transform).transform;
		SkinnedMeshRenderer skin = body.gameObject.AddComponent<SkinnedMeshRenderer>();
		Animation anim = e.AddComponent<Animation>();
		// Public fields are filled by their type through reflection, so any foe kind gets its
		// Animation, renderer array, collider or colliders and body transform. Each
		// ParticleEmitter field gets a fresh child emitter named after that field, which is how
		// the robot's shootparticle_left exists.
		foreach (FieldInfo f in typeof(T).GetFields()) {
			if (f.FieldType == typeof(Animation)) f.SetValue(foe, anim);
			else if (f.FieldType == typeof(SkinnedMeshRenderer[])) f.SetValue(foe, new[] { skin });
			else if (f.FieldType == typeof(Collider)) f.SetValue(foe, box);
			else if (f.FieldType == typeof(Collider[])) f.SetValue(foe, new Collider[] { box });
			else if (f.FieldType == typeof(Transform)) f.SetValue(foe, body);
			else if (f.FieldType == typeof(ParticleEmitter)) f.SetValue(foe, Emitter(f.Name, e.transform));
		}
		Enemy enemy = foe as Enemy;
		if (enemy != null) {
			enemy.deadParticle = deadFx;
			// Enemy subclasses also receive the shared death prefab, the rotations Positive (0,
			// 90, 0) and Negative (0, 270, 0), and turnSpeed 5.
			enemy.Positive = new Vector3(0, 90, 0);
			enemy.Negative = new Vector3(0, 270, 0);
			enemy.turnSpeed = 5;
		}
		return foe;
	}
}

public class EnemyTests : FoeTest {
	[Fact]
	public void PatrolTurnsAtItsRangeAndChasersFollowThePlayer() {
		EnemyBug bug = null;
		EnemySoftMonster soft = null;
		DesertMonster desert = null;
		Host.Build(() => {
			BuildPlayer();
			// Starting at 40 with MoveRange 1 and speed 100, the bug soon leaves its range on each
			// side, so 600 steps should see several turns.
			bug = Foe<EnemyBug>(40);
			bug.MoveRange = 1;
			bug.speed = 100;
			bug.selfDirection = Vector3.right;
			soft = Foe<EnemySoftMonster>(-40);
			soft.isChase = true;
			soft.speed = 20;
			desert = Foe<DesertMonster>(25);
			desert.speed = 20;
		});
		Begin();
		float heading = 1;
		int turns = 0;
		for (int i = 0; i < 600; i++) {
			Host.Step();
			// heading holds the last direction seen; a step whose selfDirection.x differs from it
			// counts as one turn.
			if (bug.selfDirection.x == heading) continue;
			// It turns back only once it is past its range on that side.
			heading = bug.selfDirection.x;
			turns++;
			// After a turn the bug heads back toward 40, so heading times its offset from 40 must
			// be below -1: turning to -1 at x = 41.3 gives -1.3.
			Assert.True(heading * (bug.transform.position.x - 40) < -1, "turned at " + bug.transform.position.x);
		}
		Assert.True(turns >= 2, "turns " + turns);
		// soft starts at -40 with isChase set and the player at 0 to its right, so it must face +x
		// and have moved right.
		Assert.True(soft.selfDirection.x == 1 && soft.transform.position.x > -39, "chases right");
		// The desert monster waits at 25 until the player comes within 15, and gives up past 20.
		Assert.False(desert.isChase);
		// At 12 the player is 13 from the monster at 25, inside its 15.
		player.transform.position = new Vector3(12, 0, 0);
		Host.Steps(30);
		Assert.True(desert.isChase && desert.selfDirection.x == -1 && desert.transform.position.x < 25);
		// At -10 the player is 35 away, past 20; three steps later the monster must be back at 25
		// to one decimal.
		player.transform.position = new Vector3(-10, 0, 0);
		Host.Steps(3);
		Assert.False(desert.isChase);
		Assert.Equal(25f, desert.transform.position.x, 1);
		NoErrors();
	}

	[Fact]
	public void KindsHurtOnASideTouchAndDieToStompInvincibleJumpAttackOrFallingHit() {
		MonoBehaviour[] foes = null;
		Collider hurtHit = null;
		// In the home screen "cj" too, the bug looks up the player.
		Host.RegisterScene("cj", () => {
			BuildPlayer();
			// Seven kinds start 3 from the player, the robot 2 up. i % 4 picks the death: rock
			// monster stomped, bug hit while wuding, crab during secondJump, desert monster by a
			// fast-falling hurt collider, and the cycle repeats for the last three.
			foes = new MonoBehaviour[] { Foe<RockMonster>(3), Foe<EnemyBug>(3), Foe<EnemyCrab>(3), Foe<DesertMonster>(3),
				Foe<EnemyWoodMoster>(-3), Foe<EnemyRobot>(3, 2), Foe<EnemySoftMonster>(-3) };
		});
		Host.Start("cj");
		Begin();
		hurtHit = GameObject.Find("HurtCollider/0").GetComponent<BoxCollider>();
		int score = 0;
		for (int i = 0; i < foes.Length; i++) {
			MonoBehaviour foe = foes[i];
			Touch(foe, playerCol, fromSide);
			Assert.True(player.life == Player.MAX_LIFE - 1, foe.name + " hurts on a side touch");
			player.life = Player.MAX_LIFE;
			Host.Run(1.6f);
			player.rigidbody.velocity = new Vector3(0, -2, 0);
			switch (i % 4) {
			case 0: Touch(foe, playerCol, fromAbove); break;
			case 1: player.wuding = true; Touch(foe, playerCol, fromSide); break;
			case 2: player.secondJump = true; Touch(foe, playerCol, fromSide); break;
			case 3:
				Enter(foe, hurtHit);
				// The same hurt collider entering at a fall speed of -2 does nothing, while at -6
				// it kills, so falling hits depend on downward speed.
				Assert.True(player.rigidbody.velocity.y == -2, "a slow fall kills nothing");
				player.rigidbody.velocity = new Vector3(0, -6, 0);
				Enter(foe, hurtHit);
				break;
			}
			player.wuding = player.secondJump = false;
			// Every kill sets the vertical velocity to exactly jumpSpeed, which is why equality is
			// tested.
			Assert.True(player.rigidbody.velocity.y == player.characterproperty.jumpSpeed, foe.name + " bounces the player");
			// The rock monster, first, adds no score; each later kill adds 30, reaching 180 after
			// all seven.
			if (i > 0) score += 30;
			Assert.Equal(score, GameState.enemyScore);
			Assert.Equal(Player.MAX_LIFE, player.life);
			Host.Step();
		}
		// The rock monster lies flat to revive later; the others blink out. Their death effect stops and goes.
		Assert.Equal(0, foes[0].gameObject.layer);
		Assert.True(foes[0].rigidbody.isKinematic);
		Host.Run(0.5f);
		// dead(Clone) is a copy of the shared death prefab; after 0.5 s its emitter is off, and
		// after 1.5 s more it is destroyed.
		GameObject dead = GameObject.Find("dead(Clone)");
		Assert.False(dead.particleEmitter.emit);
		Host.Run(1.5f);
		Assert.Null(GameObject.Find("dead(Clone)"));
		Assert.NotNull(GameObject.Find("ScorePre_30(Clone)"));
		for (int i = 1; i < foes.Length; i++) Assert.True(foes[i] == null, foes[i] + " is gone");
		// 15 s after its death, once the player is over 10 away, the rock monster gets up again.
		player.transform.position = new Vector3(20, 0, 0);
		// The six later loop passes at over 1.6 s each, plus 0.5, 1.5 and 4 s, put more than 15 s
		// since the rock monster died.
		Host.Run(4f);
		Assert.Equal(Enemy.enemyLayer, foes[0].gameObject.layer);
		Assert.False(foes[0].rigidbody.isKinematic);
		Assert.True(foes[0].animation.IsPlaying("rockmonster reborn"));
		NoErrors();
	}

	[Fact]
	public void RobotFiresWhileThePlayerIsInRangeAndItsBulletHurts() {
		EnemyRobot robot = null;
		AttackRange range = null;
		Host.Build(() => {
			BuildPlayer();
			// The robot sits at x = 10, 2 up; its bullet prefab is a trigger whose Bullet holds
			// the spark prefab's emitter.
			robot = Foe<EnemyRobot>(10, 2);
			robot.tag = "Robot";
			ParticleEmitter spark = Prefab("spark", g => g.AddComponent<ParticleEmitter>()).particleEmitter;
			robot.bullet = Prefab("bullet", g => { Trigger(g); g.AddComponent<Bullet>().particle = spark; });
			GameObject zone = Make("AttackRange", robot.transform);
			Trigger(zone);
			range = zone.AddComponent<AttackRange>();
			range.enemyRobot = robot;
		});
		Begin();
		Host.Run(6f);
		// For 6 s with the player outside AttackRange, nothing is fired.
		Assert.Null(GameObject.Find("bullet(Clone)"));
		Enter(range, playerCol);
		Host.Run(0.3f);
		GameObject bullet = GameObject.Find("bullet(Clone)");
		Assert.True(robot.shootparticle_left.emit);
		// Fired toward the player at 0, the bullet lies between 0 and 9.9 after 0.3 s.
		Assert.InRange(bullet.transform.position.x, 0f, 9.9f);
		Enter(bullet.GetComponent<Bullet>(), robot.collider);
		Enter(bullet.GetComponent<Bullet>(), playerCol);
		// Only one life is lost across both entries, so touching the robot's own collider does not
		// count as a hit.
		Assert.Equal(Player.MAX_LIFE - 1, player.life);
		Host.Run(0.5f);
		Assert.True(bullet == null);
		Assert.NotNull(GameObject.Find("spark(Clone)"));
		// The player is still inside range, so a new bullet has already appeared.
		Assert.NotNull(GameObject.Find("bullet(Clone)"));
		Enter(range, playerCol, "OnTriggerExit");
		Assert.False(robot.attacking);
		// The third player shot kills it; its corpse is shot, touched and fallen on to no effect.
		Collider shot = Make("shot").AddComponent<BoxCollider>();
		shot.tag = "PlayerBullet";
		Host.Run(1.1f);
		for (int i = 0; i < 4; i++) Touch(robot, shot, fromSide);
		player.rigidbody.velocity = new Vector3(0, -6, 0);
		Touch(robot, playerCol, fromSide);
		Enter(robot, GameObject.Find("HurtCollider/0").GetComponent<BoxCollider>());
		// A score of 30 and a single life lost show that the corpse neither scored again nor hurt
		// the player on the side touch or the fast fall.
		Assert.Equal(30, GameState.enemyScore);
		Assert.Equal(Player.MAX_LIFE - 1, player.life);
		NoErrors();
	}

	[Fact]
	public void TreeMonsterSlamHurtsOnlyAGroundedPlayer() {
		EnemyWoodMoster tree = null;
		Host.Build(() => {
			BuildPlayer();
			tree = Foe<EnemyWoodMoster>(15);
		});
		Begin();
		// Within 5.2 s the first slam hits the grounded player and leaves an iTween on the main
		// camera.
		Host.Run(5.2f);
		Assert.Equal(Player.MAX_LIFE - 1, player.life);
		Assert.NotNull(Camera.main.GetComponent<iTween>());
		// The next slam comes 4.5 s after the first: the player jumps over it and lands after it.
		Host.Run(3.8f);
		Host.Key(KeyCode.Space, true);
		Host.Step();
		Host.Key(KeyCode.Space, false);
		// With its ground cleared for 0.6 s, the player is airborne while the second slam lands,
		// and this costs no life.
		Host.SetGround(Wheel, null);
		Host.Run(0.6f);
		Host.SetGround(Wheel, ground);
		Host.Run(1f);
		Assert.Equal(Player.MAX_LIFE - 1, player.life);
		// Stomped just before its next slam is due (13.5 s), it slams no more.
		Host.Run(2.4f);
		Touch(tree, playerCol, fromAbove);
		Host.Run(1.4f);
		Assert.Equal(Player.MAX_LIFE - 1, player.life);
		NoErrors();
	}

	[Fact]
	public void ThornballFistAndMissileHurt() {
		Thornball thorn = null;
		Fist fist = null;
		EnemyDaodan missile = null;
		BombRange range = null;
		Host.Build(() => {
			BuildPlayer();
			thorn = Foe<Thornball>(3);
			fist = Make("Fist").AddComponent<Fist>();
			Trigger(fist.gameObject);
			missile = Foe<EnemyDaodan>(20);
			missile.selfDirection = -Vector3.right;
			GameObject zone = Make("BombRange", missile.transform);
			range = zone.AddComponent<BombRange>();
			range.enemyDaodan = missile;
		});
		Begin();
		// The thorn ball pushes the player on, hurting it unless the iron card protects it.
		Touch(thorn, playerCol, fromSide);
		Assert.Equal(Player.MAX_LIFE - 1, player.life);
		Host.Run(1.6f);
		// pushed is the distance of one push from 0; a second push under ironCard must double it
		// exactly, so the card blocks the hurt but not the push.
		float pushed = player.transform.position.x;
		Assert.True(pushed > 0);
		player.ironCard = true;
		Touch(thorn, playerCol, fromSide);
		Host.Run(0.1f);
		Assert.Equal(Player.MAX_LIFE - 1, player.life);
		Assert.Equal(2 * pushed, player.transform.position.x, 4);
		player.ironCard = false;
		Enter(fist, playerCol);
		Assert.Equal(Player.MAX_LIFE - 2, player.life);
		Host.Run(1.6f);
		// Entering BombRange launches the missile, which starts at 20 heading -x, toward the
		// player.
		Enter(range, playerCol);
		Host.Run(0.5f);
		Assert.True(missile.transform.position.x < 19.5f, "the missile flies at the player");
		Touch(missile, playerCol, fromSide);
		Assert.Equal(Player.MAX_LIFE - 3, player.life);
		Host.Run(0.5f);
		Assert.True(missile == null, "the missile blows up");
		Assert.NotNull(GameObject.Find("particle(Clone)"));
		NoErrors();
	}

	[Fact]
	public void GhostAppearsBehindThePlayerAndItsBladeHurts() {
		EnemyGhost ghost = null;
		Host.Build(() => {
			BuildPlayer();
			ghost = Foe<EnemyGhost>(4);
			ghost.attackGuang = Prefab("blade", g => { Trigger(g); g.AddComponent<Daoguang>().direction = -Vector3.right; });
			// bladeFlip moves +x at speed 0.1, so with the ghost behind the player it is the copy
			// that flies at the player.
			ghost.attackGuangFlip = Prefab("bladeFlip", g => { Trigger(g); Daoguang d = g.AddComponent<Daoguang>(); d.direction = Vector3.right; d.speed = 0.1f; });
		});
		Begin();
		// Entering the ghost's trigger hides its renderer; 0.55 s later it shows again, 4 to 5
		// units behind the player.
		Enter(ghost, playerCol);
		Assert.False(ghost.selfRenderer[0].enabled);
		Host.Run(0.55f);
		Assert.True(ghost.selfRenderer[0].enabled);
		Assert.InRange(ghost.transform.position.x - player.transform.position.x, -5f, -4f);
		Host.Run(2.3f);
		GameObject blade = GameObject.Find("bladeFlip(Clone)");
		float x = blade.transform.position.x;
		Host.Step();
		Assert.True(blade.transform.position.x > x, "the blade flies at the player");
		Enter(blade.GetComponent<Daoguang>(), playerCol);
		Assert.Equal(Player.MAX_LIFE - 1, player.life);
		Host.Run(1.6f);
		Assert.True(ghost == null, "the ghost fades away");
		NoErrors();
	}

	[Fact]
	public void CatcherSeizesThePlayerAndThrowsItBackToTheStart() {
		EnemyEvilNewest evil = null;
		EvilFist fist = null;
		Host.Build(() => {
			// The start point is at -50, and the player is moved to 30 before Begin, within reach
			// of the foe at 35, 1 unit down.
			BuildPlayer(-50);
			evil = Foe<EnemyEvilNewest>(35, -1);
			evil.turnSpeed = 5;
			fist = Make("fist", evil.transform).AddComponent<EvilFist>();
			fist.enemyEvilnewest = evil;
			evil.attackCol = new Collider[] { Trigger(fist.gameObject) };
		});
		player.transform.position = new Vector3(30, 0, 0);
		Begin();
		Assert.Equal(EnemyEvilNewest.EvilStatus.Catch, evil.evilStatus);
		Assert.False(fist.collider.enabled);
		// The hero stays in reach through the first swing (1 s): the foe swings again.
		for (int i = 0; i < 60 || (i < 180 && !fist.collider.enabled); i++) Host.Step();
		Enter(fist, playerCol);
		Host.Step();
		Assert.True(player.isCatched && player.transform.parent == evil.transform);
		// While caught, Injured costs no life.
		player.Injured();
		Assert.Equal(Player.MAX_LIFE, player.life);
		Host.Run(6.5f);
		Assert.True(evil == null);
		Assert.True(player.transform.parent == null && !player.isCatched && !player.rigidbody.isKinematic);
		Assert.Equal(Player.PlayerStatus.Run, player.playStatus);
		// The throw lands the player within about 6 units of the start point at -50.
		Assert.InRange(player.transform.position.x, -56.1f, -43.9f);
		NoErrors();
	}

	[Fact]
	public void ActiveRangeWakesItsTargetsWhileThePlayerIsIn() {
		ActiveRange range = null;
		EnemyBug bug = null;
		Host.Build(() => {
			BuildPlayer();
			range = Make("ActiveRange").AddComponent<ActiveRange>();
			Trigger(range.gameObject);
			bug = Foe<EnemyBug>(20);
			range.targets = new[] { bug.gameObject };
		});
		Begin();
		// The target starts inactive; the ground entering the range must leave it asleep, and only
		// the player's collider wakes it.
		Assert.False(bug.gameObject.active);
		Enter(range, ground);
		Assert.False(bug.gameObject.active);
		Enter(range, playerCol);
		Host.Step();
		Assert.True(bug.gameObject.active && bug.animation.IsPlaying("Bug_Move"));
		Enter(range, playerCol, "OnTriggerExit");
		// Leaving the range deactivates the target at once, with no step in between.
		Assert.False(bug.gameObject.active);
		NoErrors();
	}
}
