/*
 * Drives the player's particle manager and a set of standalone effect scripts through the Host's
 * simulated frames, then reads back emitters, spawned clones, texture offsets, transforms and tint
 * colours. Each test builds its scene inside Host.Build or a registered scene, moves time on with
 * Step, Steps or Run, and then asserts on what the scripts changed. The player, fx, ground and
 * Wheel fixtures come from FoeTest. Begin must run before any key input, so the run has started
 * and the wheel stands on the ground. Every test ends with NoErrors, which checks that nothing
 * went wrong along the way.
 */
using UnityEngine;
using Xunit;

public class EffectTests : FoeTest {
	[Fact]
	public void PlayerCallsOnTheParticleManagerEmitItsParticles() {
		// BuildPlayer fills fx.particleArray with fifteen emitter objects named p0 to p14, except
		// slot 11, which stays null until a kill fills it.
		Host.Build(() => BuildPlayer());
		Begin();
		Host.Steps(3);
		// On the ground neither slot 7 nor slot 14 is active; slot 7 turns active only when
		// ChangetoFly runs at the end.
		Assert.False(fx.particleArray[7].active || fx.particleArray[14].active);
		// Jump, leave the ground, jump again in the air, land.
		Host.Key(KeyCode.Space, true);
		Host.Step();
		Host.Key(KeyCode.Space, false);
		// Clearing the wheel's ground makes the player airborne, so the second Space press is an
		// air jump; only that press may create the p6 copy.
		Host.SetGround(Wheel, null);
		Host.Steps(3);
		// Instantiated copies carry the source name plus "(Clone)", so this searches the whole
		// scene for a copy of the p6 emitter.
		Assert.Null(GameObject.Find("p6(Clone)"));
		Host.Key(KeyCode.Space, true);
		Host.Step();
		Host.Key(KeyCode.Space, false);
		Assert.NotNull(GameObject.Find("p6(Clone)"));
		Host.SetGround(Wheel, ground);
		// Giving the ground back and running 0.2 s lets the landing register, which must leave a
		// p2 copy behind.
		Host.Run(0.2f);
		Assert.NotNull(GameObject.Find("p2(Clone)"));
		// A kill makes the jump-up-B particle once, switched off.
		player.KillMonster();
		// particleArray[11] was null before this call, so the kill must fill the slot with an
		// emitter that is not emitting and sits directly under the particle manager's transform.
		Assert.False(fx.particleArray[11].particleEmitter.emit);
		Assert.True(fx.particleArray[11].transform.parent == fx.transform);
		// The invincible and magnet cards switch their particles on.
		Assert.True(player.ExecuteEquipCard(0, 206));
		Assert.True(fx.wudiZhao[0].emit);
		Assert.True(player.ExecuteEquipCard(1, 204));
		Assert.True(fx.xishou.emit && fx.magMove.isEmit);
		Assert.NotNull(fx.magMove.transform.Find("magStart(Clone)"));
		// The magnet has a magStart copy under its own transform at once; after 3.1 s a magCentre
		// copy must also be there.
		Host.Run(3.1f);
		Assert.NotNull(fx.magMove.transform.Find("magCentre(Clone)"));
		player.ChangetoFly();
		Assert.True(fx.particleArray[7].active);
		NoErrors();
	}

	[Fact]
	public void TextureOffsetScriptsScrollOverTime() {
		UVAnimation_my sheet = null, ten = null;
		DLeffect dl = null;
		WaterFall fall = null, pair = null;
		ChangeOffset scroll = null;
		Host.Build(() => {
			GameObject a = Make("sheet");
			a.AddComponent<MeshRenderer>();
			sheet = a.AddComponent<UVAnimation_my>();
			sheet.XTile = 4;
			sheet.YTile = 2;
			GameObject c = Make("ten");
			c.AddComponent<MeshRenderer>();
			ten = c.AddComponent<UVAnimation_my>();
			ten.XTile = 10;
			GameObject b = Make("dl");
			b.AddComponent<MeshRenderer>();
			dl = b.AddComponent<DLeffect>();
			fall = Make("fall").AddComponent<WaterFall>();
			// fall has three materials and four speeds; its third material scrolls on both axes, x
			// by speeds[2] and y by speeds[3], as the last waterfall assertion shows.
			fall.waterFalls = new[] { new Material(), new Material(), new Material() };
			fall.speeds = new[] { 2f, 4f, 8f, 10f };
			pair = Make("pair").AddComponent<WaterFall>();
			pair.waterFalls = new[] { new Material(), new Material() };
			pair.speeds = new[] { 2f, 4f };
			scroll = Make("scroll").AddComponent<ChangeOffset>();
			scroll.selfMaterial = new Material();
		});
		Host.Step();
		Material sheetMat = sheet.renderer.material;
		// XTile 4 and YTile 2 give a texture scale of 1/4 by 1/2, so a single frame of the sheet
		// fills the renderer.
		Assert.Equal(new Vector2(0.25f, 0.5f), sheetMat.mainTextureScale);
		Vector2[] flip = new Vector2[4];
		for (int n = 0; n < 30; n++) {
			Host.Step();
			// One sprite-sheet frame per fixed step: four across, then the next row, then back to the first.
			int k = Mathf.RoundToInt(Time.fixedTime / Time.fixedDeltaTime);
			Assert.Equal(new Vector2(k % 4 * 0.25f, k / 4 % 2 * 0.5f), sheetMat.mainTextureOffset);
			Assert.Equal(k % 10 * 0.1f, ten.renderer.material.mainTextureOffset.x, 4);
			// dl.index serves as the slot, so over the thirty steps every offset DLeffect shows is
			// stored under its own index and compared in order afterwards.
			flip[dl.index] = dl.renderer.material.mainTextureOffset;
		}
		// Indices 0 to 3 walk the four quadrants of a 2 by 2 sheet, x first and then y.
		Assert.Equal(new[] { Vector2.zero, new Vector2(0.5f, 0), new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f) }, flip);
		Host.Run(1f);
		float t = Time.time;
		// Each waterfall offset is time divided by its speed, so a larger speed scrolls slower: at
		// t = 2 s the first material sits at 1 and pair's second at 0.5.
		Assert.Equal(t / 2, fall.waterFalls[0].mainTextureOffset.y, 1);
		Assert.Equal(t / 4, pair.waterFalls[1].mainTextureOffset.y, 1);
		Assert.Equal(new Vector2(t / 8, t / 10), fall.waterFalls[2].mainTextureOffset);
		// ChangeOffset moves its material's y offset one unit per second, matching Time.time.
		Assert.Equal(t, scroll.selfMaterial.mainTextureOffset.y, 1);
		NoErrors();
	}

	[Fact]
	public void LevelChoosesTheLookOfColorAndIslands() {
		// Both scenes share one builder, so loading the second scene rebuilds sea and islands, and
		// the captured color and isle references point at the new objects.
		Material early = new Material(), late = new Material();
		Material[] islands = { new Material(), new Material(), new Material() };
		Texture[] tex = { new Texture(), new Texture(), new Texture(), new Texture(), new Texture(), new Texture() };
		ChangeColor color = null;
		foreach (string level in new[] { "Desert_005", "Desert_020" })
			Host.RegisterScene(level, () => {
				GameObject sea = Make("sea");
				sea.AddComponent<MeshRenderer>();
				color = sea.AddComponent<ChangeColor>();
				// mat lists the late material first and the early one second.
				color.mat = new[] { late, early };
				IslandChangeTex isle = Make("islands").AddComponent<IslandChangeTex>();
				isle.mat = islands;
				isle.tex = tex;
			});
		// GameData's current level index, not anything set on the components, decides the look:
		// index 4 must give mat[1] and tex[0..2], index 19 mat[0] and tex[3..5].
		GameData.GetInstance().SetCurLevelIndex(4);
		Host.Start("Desert_005");
		Host.Step();
		Assert.Same(early, color.renderer.material);
		Assert.Equal(new[] { tex[0], tex[1], tex[2] }, new[] { islands[0].mainTexture, islands[1].mainTexture, islands[2].mainTexture });
		GameData.GetInstance().SetCurLevelIndex(19);
		// The two steps let the rebuilt scene's scripts run their start-up before the new look is
		// read.
		Application.LoadLevel("Desert_020");
		Host.Steps(2);
		Assert.Same(late, color.renderer.material);
		Assert.Equal(new[] { tex[3], tex[4], tex[5] }, new[] { islands[0].mainTexture, islands[1].mainTexture, islands[2].mainTexture });
		NoErrors();
	}

	[Fact]
	public void ParticleScriptsMoveSpawnFadeAndEndOverTheFrames() {
		FireWorks firework = null;
		ParticleEmitter puff = null;
		ModleAnim pop = null;
		RotationTrail trail = null;
		RotatetoVelocity arrow = null;
		SuperParticle swirl = null;
		Emit_My wisp = null;
		EmitModle streaks = null;
		MyEmit sparks = null;
		Host.Build(() => {
			BuildPlayer();
			firework = Make("firework").AddComponent<FireWorks>();
			firework.gameObject.AddComponent<ParticleEmitter>();
			firework.particle = Prefab("burst");
			GameObject smoke = Make("smoke");
			smoke.AddComponent<YieldEmit>();
			puff = Emitter("puff", smoke.transform);
			// puff starts switched off; YieldEmit on its parent must keep it off through about 0.9
			// s and switch it on by about 1.1 s.
			puff.emit = false;
			pop = Make("pop").AddComponent<ModleAnim>();
			pop.gameObject.AddComponent<Animation>();
			trail = Make("trail").AddComponent<RotationTrail>();
			trail.speed = 10;
			arrow = Make("arrow").AddComponent<RotatetoVelocity>();
			swirl = Make("swirl").AddComponent<SuperParticle>();
			// swirl starts at x = 10 with the player at the origin as its target; each threePoint
			// is its child and each superParticle a free object that follows it.
			swirl.transform.position = new Vector3(10, 0, 0);
			swirl.speed = 90;
			swirl.target = player.transform;
			swirl.threePoint = new Transform[3];
			swirl.superParticle = new Transform[3];
			for (int i = 0; i < 3; i++) {
				swirl.threePoint[i] = Make("point" + i, swirl.transform).transform;
				swirl.superParticle[i] = Make("glow" + i).transform;
			}
			GameObject w = Make("wisp");
			w.transform.position = new Vector3(0, 5, 0);
			// The white tint gives an alpha of 1 to start from, so fading can be read as a falling
			// alpha.
			w.AddComponent<SkinnedMeshRenderer>().material.SetColor("_TintColor", Color.white);
			wisp = w.AddComponent<Emit_My>();
			wisp.time = 0.5f;
			streaks = Make("streaks").AddComponent<EmitModle>();
			// Each streak copy carries FastRunParticle and a white tint, so its drift and fade
			// show in position and alpha.
			streaks.fastparticle = Prefab("streak", g => {
				g.AddComponent<MeshRenderer>().material.SetColor("_TintColor", Color.white);
				g.AddComponent<FastRunParticle>();
			});
			sparks = Make("sparks").AddComponent<MyEmit>();
			sparks.time = 0.5f;
			sparks.particle = Prefab("spark");
		});
		Begin();
		// RotatetoVelocity reads this upward velocity; the arrow must tilt between 1 and 90
		// degrees.
		player.rigidbody.velocity = new Vector3(0, 10, 0);
		Host.Run(0.3f);
		Assert.True(firework.transform.position.y > 3, "the firework rises");
		Assert.Equal(5f, pop.animation["Take 001"].speed);
		Assert.Equal(3f, pop.transform.localScale.x, 0);
		Assert.True(trail == null, "the trail bit lives under 0.2 s");
		Assert.True(arrow.transform.eulerAngles.z > 1 && arrow.transform.eulerAngles.z < 90, "tilts up with a rising player");
		Color tint = wisp.renderer.material.GetColor("_TintColor");
		Assert.True(tint.a < 0.6f && wisp.transform.position.x > 0.25f, "the wisp fades and drifts");
		// The first streak is captured now; Unity's overloaded == reports it as null once it is
		// destroyed, which is checked later.
		Transform streak = streaks.transform.GetChild(0);
		float x = streak.position.x, a = streak.renderer.material.GetColor("_TintColor").a;
		Host.Steps(3);
		Assert.True(streak.position.x < x && streak.renderer.material.GetColor("_TintColor").a < a, "a streak drifts back and fades");
		Host.Run(0.6f);
		Assert.False(puff.emit);
		Host.Run(0.2f);
		Assert.True(puff.emit, "smoke starts after a second");
		Assert.True(pop == null, "the model pops and goes");
		Assert.True(streak == null, "a streak lives 0.3 s");
		// streaks keeps spawning while each copy lives 0.3 s, so only two to four exist at once;
		// sparks, with time 0.5, must hold exactly two children by now.
		Assert.InRange(streaks.transform.childCount, 2, 4);
		Assert.Equal(2, sparks.transform.childCount);
		// Each time it is past its time the wisp starts over, then fades and drifts again.
		Assert.InRange(wisp.transform.position.x, 0.1f, 0.2f);
		Assert.True(wisp.renderer.material.GetColor("_TintColor").a < 0.7f);
		player.rigidbody.velocity = new Vector3(0, -10, 0);
		Host.Run(1f);
		// The arrow turns to face straight down, as the falling player moves.
		Assert.InRange(arrow.transform.eulerAngles.z, 270f, 275f);
		// FireWorks removes its own component and stops its emitter, leaving a burst copy behind.
		Assert.Null(firework.GetComponent<FireWorks>());
		Assert.False(firework.particleEmitter.emit);
		Assert.NotNull(GameObject.Find("burst(Clone)"));
		float t = Time.time;
		// threePoint[0] swings in local z as Mathf.PingPong(t, 4) + 1, between 1 and 5; at t = 6
		// that is 2 + 1 = 3.
		Assert.Equal(Mathf.PingPong(t, 4) + 1, swirl.threePoint[0].localPosition.z, 1);
		Assert.True(Vector3.Distance(swirl.superParticle[0].position, swirl.threePoint[0].position) < 2, "a glow trails its point");
		Assert.True(swirl.transform.position.x < 6, "the swirl eases to its target");
		NoErrors();
	}
}
