using UnityEngine;
using Xunit;

/// <summary>
/// Issue 14: the scenes exactly as the host program builds them (example/Scenes.cs) let the jobs be
/// played through their own input: nothing is added to them or moved from outside.
/// </summary>
public class HostScenesTests : GameTest {
	public HostScenesTests() {
		Scenes.RegisterAll(null);
	}

	// The screen point of a world point as the menus map the mouse back; the in-level GUI and the
	// game-complete screen stand at Scenes.GuiX, which their hit tests add back.
	static Vector3 OnScreen(Vector3 world, float x0 = 0) {
		return new Vector3(Screen.width * (0.5f + (world.x - x0) / Utils.CameraFovWidth()), Screen.height * (0.5f + world.y / Utils.CameraFovHeight()), 0);
	}
	static void Tap(Vector3 screen) {
		Host.Mouse(screen, true);
		Host.Step();
		Host.Mouse(screen, false);
		Host.Step();
	}
	static void TapGui(string path) { Tap(OnScreen(GameObject.Find(path).transform.position, Scenes.GuiX)); }
	static void Load(string scene) {
		Application.LoadLevel(scene);
		Host.Steps(2);
		Assert.Equal(scene, Application.loadedLevelName);
	}
	static Player Squirrel() { return GameObject.Find(Scenes.PlayerPath).GetComponent<Player>(); }
	// Physics' part: the squirrel's wheels stand on the level's ground, or are off it.
	static void Ground(bool on = true) {
		foreach (WheelCollider wheel in Squirrel().GetComponentsInChildren<WheelCollider>()) Host.SetGround(wheel, on ? GameObject.Find("Ground").collider : null);
	}

	[Fact]
	public void MagnetBoughtInTheShopIKnowPauseAndDeathInALevel() {
		GameData data = GameData.GetInstance();
		string level = data.GetGameLevelInfo(0).GetLevelName();
		data.SetDiamond(100);
		GameState.duration = 20;
		Host.Start("Shop");
		Host.Run(0.5f);
		// Scroll the grid two rows up to the cards, pick the magnet and buy it.
		Vector3 from = new Vector3(240, 100, 0);
		for (int i = 0; i <= 30; i++) {
			Host.Mouse(from + new Vector3(0, i * 4, 0), true);
			Host.Step();
		}
		Host.Mouse(from + new Vector3(0, 120, 0), false);
		Host.Run(0.5f);
		Tap(OnScreen(GameObject.Find("/Inventory").transform.GetChild(1 + 9).position));
		Tap(OnScreen(Scenes.ShopBuyPosition));
		Assert.Equal(204, data.GetEquippedCard(0));

		// The first play shows the tips until "I know" is tapped; that is remembered.
		Load(level);
		Ground();
		Host.Run(2.5f);
		GameObject know = GameObject.Find("/GUI/TipIKnow") ?? GameObject.Find("/GUI/TipIKnowEn");
		Tap(OnScreen(know.transform.position, Scenes.GuiX));
		Assert.False(GameSceneMenu.bShowTips);
		Assert.Equal(1, data.iTipKnowPressed);

		// A tap starts the run; Space lifts the squirrel off the ground, and it comes down and lands.
		Tap(new Vector3(240, 160, 0));
		float groundY = Squirrel().transform.position.y, top = groundY;
		Host.Key(KeyCode.Space, true);
		Host.Step();
		Host.Key(KeyCode.Space, false);
		Ground(false);
		for (float y = groundY; y >= groundY && Time.time < 60; y = Squirrel().transform.position.y) {
			top = Mathf.Max(top, y);
			Host.Step();
		}
		Ground();
		Host.Step();
		Assert.True(top > groundY + 1, "the jump rose to " + top + " from " + groundY);
		Assert.Equal(0, Squirrel().jumpCount);

		// The finger lifted from the first card button draws the magnet.
		Vector3 card = OnScreen(GameObject.Find("/GUI/EquipCard1").transform.position, Scenes.GuiX);
		Host.Touches(new Touch(1, card, Vector2.zero, TouchPhase.Ended));
		Host.Step();
		Assert.True(Squirrel().Magneting);
		Assert.True(Squirrel().particleManager.magMove.isEmit);

		// Pause stops the game's time; Resume, once the layer has come down, lets it run again.
		Host.Run(1f);
		TapGui("/GUI/PauseBtn");
		Assert.Equal(0f, Time.timeScale);
		Host.Run(1f);
		TapGui("/GUI/PauseLayer/ResumeBtn");
		Host.Run(1.5f);
		Assert.Equal(1f, Time.timeScale);

		// The time runs out: the squirrel dies, the wheel turns and gives its prize.
		while (!Squirrel().isDead && Time.time < 60) Host.Step();
		Assert.True(Squirrel().isDead);
		while (GameObject.Find("RollingPrefab") == null && Time.time < 60) Host.Step();
		while (RollingMonoNew.bShow && Time.time < 60) Host.Step();
		Host.Step();
		Assert.False(Squirrel().isDead);
		Assert.Null(GameObject.FindWithTag("EndGUI"));

		// Pause, then Home leaves through the loading screen.
		Host.Run(2f);
		TapGui("/GUI/PauseBtn");
		Host.Run(1f);
		TapGui("/GUI/PauseLayer/HomeBtn");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("cj", LoadingScript.levelName);
		Assert.Equal(1f, Time.timeScale);

		// The next start of the game remembers "I know": no tips.
		Assert.True(FreshGameData().IsKnowPressed());
		Load(level);
		Assert.False(GameSceneMenu.bShowTips);
		Assert.Null(GameObject.Find("/GUI/TipIKnowEn") ?? GameObject.Find("/GUI/TipIKnow"));
		NoErrors();
	}

	[Fact]
	public void GameCompleteBackGoesHome() {
		Host.Start("FinalScene");
		Host.Run(1f);
		TapGui("/FinalUI/Back Button");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("cj", LoadingScript.levelName);
		NoErrors();
	}
}
