// Not part of the game: the host program. A Unity game has no main of its own; this program does Unity's
// part for this game and no more. It registers the scenes and Resources entries (Scenes.cs), starts the
// home screen "cj", steps the frames and plays a short session with input it makes: Play on the home menu;
// level 1 and Start on the map; in the level a tap to start and a run to the right to its end; the result
// screen; the shop, buying a card. Physics is not simulated, so in a level the host also plays physics'
// part: the ground under the squirrel's wheels while they are over it, and the pickups' triggers when the
// squirrel reaches them. The lines starting "host:" are the host's; the others are the scripts' own logs.
// The game's web services are the stand-in server of stubs/Servers on this machine: WWW.serverOverride
// points the game's addresses at it, and the home screen waits for the ad check's answer.
// PlayerPrefs are kept in "game.prefs" in the current directory, so the next run starts from this one's
// progress. Every phase has a frame budget; a phase that misses its goal says so and ends the session.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
	const int FramesPerSecond = 60;

	static string Scene { get { return Application.loadedLevelName; } }

	static int Main()
	{
		Console.WriteLine("host: saved progress at start: " + SavedProgress());
		using StandInServer server = new StandInServer();
		WWW.serverOverride = server.Url;
		Console.SetOut(log);
		Scenes.RegisterAll(name => Console.WriteLine("host: ==== scene \"" + name + "\" loads ===="));
		Host.Start("cj");
		bool done = HomeMenu() && LevelMap() && PlayLevel() && ResultScreen() && ShopAndHome();
		Console.WriteLine("host: " + (done ? "session played to the end" : "session stopped early")
			+ " after " + Host.frameCount + " frames, " + Host.errors.Count + " script error(s)");
		Console.WriteLine("host: saved progress (game.prefs): " + SavedProgress());
		return done && Host.errors.Count == 0 ? 0 : 1;
	}

	// ---- the phases

	static bool HomeMenu()
	{
		Run(0.5f);
		// The ad check's answer comes over HTTP in real time: frames wait for it as a device's would.
		for (int i = 0; i < 5 * FramesPerSecond && !log.Seen("Ad Response: "); i++) {
			Thread.Sleep(1000 / FramesPerSecond);
			Frame();
		}
		Console.WriteLine("host: tap Play on the home menu");
		Tap(MenuScreenPoint("/Menu Camera/Button Play"));
		return Until("the level map", 2f, () => Scene == "LevelScene");
	}

	static bool LevelMap()
	{
		// The map pans to the current level and selects it by itself; then the player picks level 1.
		Run(2.8f);
		Console.WriteLine("host: tap Level 01 on the map, then Start");
		Tap(MapScreenPoint("/Level Indicator/Level 01"));
		Run(0.5f);
		Tap(MapScreenPoint("/Main Camera/Button Start"));
		return Until("level 1", 2f, () => Scene != "LevelScene" && Scene != "Loading");
	}

	static bool PlayLevel()
	{
		string level = Scene;
		// The first-play tips come in over the first seconds; a tap closes them, the next starts the run.
		Run(4f);
		Console.WriteLine("host: tap (closes the first-play tips)");
		Tap(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Run(0.5f);
		Console.WriteLine("host: tap to start, then hold Right");
		Tap(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Host.Key(KeyCode.RightArrow, true);
		bool ended = Until("the end of " + level + " (the result screen)", 30f, () => Scene == "EndScene");
		Host.Key(KeyCode.RightArrow, false);
		return ended;
	}

	static bool ResultScreen()
	{
		Run(3f);
		GameLevelInfo run = GameData.GetInstance().GetCurLevelInfo();
		GameObject bonus = GameObject.Find("bonus num");
		Console.WriteLine("host: result screen: time left " + run.GetCompleteTime() + ", gems " + run.GetDiamondNum()
			+ ", stars " + run.GetStarScore() + ", gem bonus " + (bonus != null ? bonus.GetComponent<TextMesh>().text : "none")
			+ ", best score " + run.GetBestScore() + (run.IsLastScoreNewBest() ? " (new best)" : ""));
		// The result screen's buttons are EZ GUI buttons, which call the menu's handler by message.
		Console.WriteLine("host: press Shop on the result screen");
		GameObject.Find("ScoreMenu").SendMessage("onShopBtnClick");
		return Until("the shop", 2f, () => Scene == "Shop");
	}

	static bool ShopAndHome()
	{
		Run(1f);
		// The eighth item (a card) sits in the grid's fourth row, partly in view: tap its visible top.
		Transform item = GameObject.Find("/Inventory").transform.GetChild(1 + 7);
		Console.WriteLine("host: tap the eighth item in the shop, then Buy");
		Tap(MenuScreenPoint(item.position + new Vector3(0, 0.5f, 0)));
		Run(1f);
		Console.WriteLine("host: the shop shows \"" + TextOf("/Item Title") + "\", \"" + TextOf("/Item Price") + "\"");
		int before = GameData.GetInstance().GetDiamond();
		Tap(MenuScreenPoint(Scenes.ShopBuyPosition));
		Run(1f);
		int after = GameData.GetInstance().GetDiamond();
		// The shop refuses when the gems are too few or the three card slots are full (after three runs).
		if (after == before)
			Console.WriteLine("host: !! Buy did not take (" + before + " gems; too few, or no free card slot): nothing bought");
		else
			Console.WriteLine("host: bought it: gems " + before + " -> " + after + ", the shop shows total " + TextOf("/Diamand Total"));
		Console.WriteLine("host: tap Return");
		Tap(MenuScreenPoint(GameObject.Find("/Button Return").transform.position));
		if (!Until("the home screen", 2f, () => Scene == "cj")) return false;
		Run(0.5f);
		return true;
	}

	// ---- frames, input and physics' part

	/// <summary>One frame; in a level the host first plays physics' part.</summary>
	static void Frame()
	{
		GameObject player = GameObject.Find(Scenes.PlayerPath);
		if (player != null) PlayPhysics(player);
		Host.Step();
	}

	static void Run(float seconds)
	{
		for (int i = 0; i < (int)(seconds * FramesPerSecond); i++) Frame();
	}

	/// <summary>Steps frames until the goal is reached or the budget is spent; says so when it isn't reached.</summary>
	static bool Until(string goal, float seconds, Func<bool> reached)
	{
		int budget = (int)(seconds * FramesPerSecond);
		for (int i = 0; i < budget && !reached(); i++) Frame();
		if (reached()) return true;
		Console.WriteLine("host: !! did not reach " + goal + " within " + budget + " frames (scene \"" + Scene + "\")");
		return false;
	}

	/// <summary>A tap: the mouse goes down on the point for one frame and comes up the next.</summary>
	static void Tap(Vector3 screen)
	{
		Host.Mouse(screen, true);
		Frame();
		Host.Mouse(screen, false);
		Frame();
	}

	/// <summary>The screen point of a world point, as the menus map the mouse (Utils.MapPoint) back.</summary>
	static Vector3 MenuScreenPoint(Vector3 world)
	{
		return new Vector3(Screen.width * (0.5f + world.x / Utils.CameraFovWidth()),
			Screen.height * (0.5f + world.y / Utils.CameraFovHeight()), 0);
	}

	static Vector3 MenuScreenPoint(string path)
	{
		return MenuScreenPoint(GameObject.Find(path).transform.position);
	}

	/// <summary>The screen point of an object through the main camera, which the map's raycasts use.</summary>
	static Vector3 MapScreenPoint(string path)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(path).transform.position);
		return new Vector3(p.x, p.y, 0);
	}

	/// <summary>
	/// Physics' part in a level: a wheel stands on the ground while it is over it; a pickup's trigger fires
	/// when the squirrel reaches it, as Unity sends OnTriggerEnter with the squirrel's collider.
	/// </summary>
	static void PlayPhysics(GameObject player)
	{
		Collider ground = GameObject.Find("Ground").collider;
		foreach (WheelCollider wheel in player.GetComponentsInChildren<WheelCollider>()) {
			float x = wheel.transform.position.x;
			Host.SetGround(wheel, x >= Scenes.GroundStart && x <= Scenes.GroundEnd ? ground : null);
		}
		Collider body = player.GetComponent<CapsuleCollider>();
		foreach (string name in Scenes.Pickups) {
			GameObject pickup = GameObject.Find(name);
			if (pickup != null && Mathf.Abs(pickup.transform.position.x - player.transform.position.x) < 1f) {
				Console.WriteLine("host: the squirrel reaches " + name + " at x " + player.transform.position.x.ToString("0.0"));
				pickup.SendMessage("OnTriggerEnter", body);
			}
		}
	}

	static string TextOf(string path)
	{
		return GameObject.Find(path).GetComponent<TextMesh>().text;
	}

	/// <summary>The console, keeping what is written to it so the host can wait for a line of the scripts' log.</summary>
	sealed class Log : StringWriter
	{
		readonly TextWriter console = Console.Out;
		public override void WriteLine(string line) { base.WriteLine(line); console.WriteLine(line); }
		public bool Seen(string text) { return ToString().Contains(text); }
	}
	static readonly Log log = new Log();

	// ---- the saved progress, as PlayerPrefs hold it

	static string SavedProgress()
	{
		if (PlayerPrefs.GetInt("Version", -1) < 0) return "none (a first run)";
		string cards = "";
		for (int i = 0; i < 3; i++) {
			string card = PlayerPrefs.GetString("equippped card " + i + " name", "");
			if (!string.IsNullOrEmpty(card)) cards += (cards.Length > 0 ? ", " : "") + card;
		}
		return "plays " + PlayerPrefs.GetInt("Play Count", 0)
			+ "; " + Level(1) + "; " + Level(2)
			+ "; current level " + (PlayerPrefs.GetInt("Cur Quest Level", 0) + 1)
			+ "; gems " + PlayerPrefs.GetInt("Diamond", 0)
			+ "; stars " + PlayerPrefs.GetInt("StarTotal", 0)
			+ "; total score " + PlayerPrefs.GetInt("ScoreTotal", 0)
			+ "; cards [" + cards + "]";
	}

	static string Level(int n)
	{
		GameLevelInfo info = GameLevelInfo.UnpackLevelInfoFromString(PlayerPrefs.GetString("Quest Level " + n, null), "$$");
		if (info == null) return "level " + n + " unknown";
		string status = info.GetStatus() == 1 ? "done" : info.GetStatus() == 2 ? "open" : "locked";
		return "level " + n + " " + status + (info.GetStatus() == 1
			? " (best score " + info.GetBestScore() + ", best gems " + info.GetBestDiamondNum() + ")" : "");
	}
}
