// Not part of the game: the game's scenes and Resources entries as the host builds them. A Unity scene or
// prefab is an engine asset and is not written; each builder here makes just the objects, names, tags,
// components and field wiring that the scripts look up, with blank art. Prefabs that a scene holds in a
// field are assets: they are made through Resources under "Scene prefabs/..." so that they stay out of
// the world, as an asset does, and are copied by Instantiate.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds, for the host, every scene of the main flow and every Resources entry those scenes load.
/// RegisterAll maps each scene name to one builder method and wraps it with the optional announce
/// callback. It hands each one to Host and then calls RegisterResources. A level of any name uses
/// the single Level builder, which composes Squirrel, Gui and Pickup. The builders stack on a few
/// helpers: Make places an object, Shown adds a renderer, Button adds AnimBody and Text adds a
/// TextMesh. Prefab registers a maker and loads it at once, so what it makes is built while
/// Resources.Load marks it as an asset; Find skips such objects and Instantiate copies them into
/// the world.
/// </summary>
public static class Scenes
{
	/// <summary>The player's name in a level, and the pickups a level holds (a pine nut, then level 1's five gems).</summary>
	public const string PlayerPath = "/kwySquirrel";
	/// <summary>
	/// These names must match what Level builds: Pickup gives "Pine Nut" at x 20 and "Gem 1" to
	/// "Gem 5" at x 28, 32, 36, 40 and 44 (24 + 4 × i), all short of LevelEndX.
	/// </summary>
	public static readonly string[] Pickups = { "Pine Nut", "Gem 1", "Gem 2", "Gem 3", "Gem 4", "Gem 5" };
	/// <summary>Where a level's ground starts and ends, and where its EndTerrain stands (world x).</summary>
	public const float GroundStart = -10f, GroundEnd = 70f, LevelEndX = 60f;
	/// <summary>Where the in-level GUI and the game-complete screen stand (world x): their hit tests add 5000.</summary>
	public const float GuiX = -5000f;

	/// <summary>
	/// Each name becomes a child of the ComboSquirrel model with its own SkinnedMeshRenderer.
	/// Squirrel looks up "squrrel_head_mo" by this exact name for the eye material, so that entry
	/// cannot be renamed on its own.
	/// </summary>
	static readonly string[] squirrelParts = {
		"squrrel_body_mo", "squrrel_head_mo", "squrrel_hair_mo", "squrrel_tail_mo", "squrrel_joint",
		"squrrel_body_clown_mo", "squrrel_hat_clown_mo", "squrrel_candy_clown_mo", "squrrel_india_mo",
		"squrrel_body_robot_mo", "squrrel_head_robot_mo", "squrrel_light_robot_mo", "squrrel_tail_robot_mo"
	};

	/// <summary>
	/// Each entry is registered as "Sound/" plus the name and yields a new blank AudioClip.
	/// </summary>
	static readonly string[] sounds = {
		"startScene", "greenBg1", "greenBg2", "desertBg1", "desertBg2", "score", "jump", "secondjump", "round", "eat",
		"eatStar", "spring", "stop", "landing", "killMonster", "dapaoShoot", "robotDead", "ghostDisplay", "robotshoot",
		"Daoguang1", "robotSound", "bomb", "button", "buy", "hurt"
	};

	/// <summary>
	/// Each entry is registered under "Player/Samll/" plus the name, as a blank Texture2D.
	/// </summary>
	static readonly string[] suitTextures = {
		"flying squirre_body", "flying squirre_tail", "flying squirre_body_clown", "flying squirre_hat_clown",
		"flying squirre_candy_clown", "flying squirre_body_india", "flying squirre_1_head_india", "flying squirre_hat_india",
		"squrrel_body_robot", "squrrel_head_robot", "squrrel_light_robot", "squrrel_tail_robot"
	};

	/// <summary>
	/// Fourteen names in shop order. Shop pairs index i here with index i of itemNamesCn and of its
	/// 14 textures, and describes the first six as kept and the rest as one-level cards, so both
	/// tables must keep this length and order.
	/// </summary>
	static readonly string[] itemNamesEn = {
		"Clown", "Lucky Loto", "Cowboy", "Attack", "Iron Man", "Unlock",
		"Full Blood", "Half Blood", "Speed Wings", "Magnet", "Spring", "Invincible", "Iron Suit", "Big Squirrel"
	};
	/// <summary>
	/// Same order and length as itemNamesEn.
	/// </summary>
	static readonly string[] itemNamesCn = {
		"小丑装", "幸运六号", "牛仔装", "跳跃杀死", "钢铁侠装", "解锁关卡",
		"满血卡", "半血卡", "速度翅膀", "磁吸符", "弹跳劲爆", "无敌", "钢铁卡", "蒜泥鼠"
	};

	/// <summary>
	/// Registers every scene the main flow loads (each level name GameData knows gets the level builder) and
	/// the Resources entries they load. announce, when given, is told each scene's name as it starts loading.
	/// </summary>
	public static void RegisterAll(Action<string> announce)
	{
		// Keyed by scene name, so a later assignment to a name already present replaces its
		// builder. A level named cj, Loading, LevelScene or Shop would take that scene's place,
		// while EndScene and FinalScene, set after the levels, win over a level of the same name.
		Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		scenes["cj"] = Home;
		scenes["Loading"] = Loading;
		scenes["LevelScene"] = LevelMap;
		scenes["Shop"] = Shop;
		// Every level, whatever its name, gets the same Level builder.
		foreach (GameLevelInfo info in GameData.GetInstance().GetAllGameLevelInfos())
			scenes[info.GetLevelName()] = Level;
		scenes["EndScene"] = Result;
		scenes["FinalScene"] = Final;
		foreach (KeyValuePair<string, Action> scene in scenes) {
			// Copied into locals so each lambda registered below keeps this entry's name and
			// builder.
			string name = scene.Key;
			Action build = scene.Value;
			Host.RegisterScene(name, () => {
				// announce hears the name before the builder makes any object.
				if (announce != null) announce(name);
				build();
			});
		}
		// Most resource entries are built only when first loaded, but RegisterResources also
		// builds the wheel's prize prefabs at once through Prefab.
		RegisterResources();
	}

	/// <summary>The Resources entries the scenes load: the squirrel model, HUD and score prefabs, first-play tips, the lucky wheel, blank art.</summary>
	public static void RegisterResources()
	{
		// Built on the first Resources.Load of this path, which Squirrel makes; later loads return
		// the same asset.
		Host.RegisterResource("Player/Samll/ComboSquirrel", () => {
			GameObject model = new GameObject("ComboSquirrel");
			model.AddComponent<Animation>();
			// One child per squirrelParts name, each with its own SkinnedMeshRenderer, all under
			// the root that carries the Animation.
			foreach (string part in squirrelParts) Make(part, model.transform).AddComponent<SkinnedMeshRenderer>();
			return model;
		});
		// The score, FPS and score-popup entries are plain text or shown objects at the origin;
		// only FPS also carries an Fps component.
		Host.RegisterResource("score", () => Text("score", null, 0, 0).gameObject);
		Host.RegisterResource("FPS", () => {
			GameObject fps = Text("FPS", null, 0, 0).gameObject;
			fps.AddComponent<Fps>();
			return fps;
		});
		Host.RegisterResource("scoreDigit", () => Shown("scoreDigit", null, 0, 0));
		Host.RegisterResource("ScorePre_10", () => Text("ScorePre_10", null, 0, 0).gameObject);
		Host.RegisterResource("ScorePre_30", () => Text("ScorePre_30", null, 0, 0).gameObject);
		// Six tips, each under two names (plain and with "En" appended), give twelve entries, e.g.
		// "GameComponent/TipJump" and "GameComponent/TipJumpEn". Each is a Button, so it carries
		// AnimBody.
		foreach (string tip in new string[] { "TipArrow", "TipIKnow", "TipJump", "TipLifeTime", "TipProgress", "TipStarGem" }) {
			foreach (string name in new string[] { tip, tip + "En" }) {
				// A per-iteration copy, so each lambda builds an object with its own name.
				string n = name;
				Host.RegisterResource("GameComponent/" + n, () => Button(n, null, 0, 0));
			}
		}
		Host.RegisterResource("GameComponent/TipMask", () => Shown("TipMask", null, 0, 0));
		// These are built now, not when the wheel is loaded: Prefab registers each maker and loads
		// it straight away. The wheel's lambda captures this array, so every wheel shares these
		// four assets.
		GameObject[] prizes = new GameObject[4];
		// The order fixes the wheel's fields: Wheel reads index 0 as half blood, 1 as full blood,
		// 2 as invincible and 3 as unlucky.
		string[] prizeNames = { "Half Blood", "Full Blood", "Invincible", "Unlucky" };
		for (int i = 0; i < prizes.Length; i++) {
			string name = "Prize " + prizeNames[i];
			prizes[i] = Prefab(name, () => Shown(name, null, 0, 0));
		}
		// The wheel itself is built on its first load.
		Host.RegisterResource("GameComponent/RollingPrefab", () => Wheel(prizes));

		// Blank art: a clip for each sound and a texture for each image that a script loads.
		foreach (string sound in sounds) Host.RegisterResource("Sound/" + sound, () => new AudioClip());
		// Texture paths to register, starting from "lock_1" and the twelve suit textures.
		List<string> textures = new List<string> { "lock_1" };
		foreach (string suit in suitTextures) textures.Add("Player/Samll/" + suit);
		// For i from 0 to 9, the first three rounds add three head textures each (nine in all).
		// Every round adds one digit texture in each of four folders (forty in all), so the list
		// ends with 1 + 12 + 9 + 40 = 62 paths, e.g. "scoreui/star/7".
		for (int i = 0; i < 10; i++) {
			if (i < 3) {
				textures.Add("Player/Samll/head/flying squirre head" + i);
				textures.Add("Player/Big/newSquirrel/head0/flying squirre head" + i);
				textures.Add("Player/Big/newSquirrel/head1/flying squirre head" + i);
			}
			foreach (string digits in new string[] { "gameui/", "scoreui/besttime/", "scoreui/star/", "scoreui/score/" })
				textures.Add(digits + i);
		}
		// Each path yields a new blank Texture2D when loaded.
		foreach (string texture in textures) Host.RegisterResource(texture, () => new Texture2D());
	}

	/// <summary>"GameComponent/RollingPrefab": the lucky wheel with its pointer, plane, gift group and mask; the same prize prefabs in both languages.</summary>
	static GameObject Wheel(GameObject[] prizes)
	{
		// The wheel root carries the EndGUI tag and RollingMonoNew. Its parts are children, so
		// Instantiate copies them with it and re-points the component's fields to the copies.
		GameObject wheel = Make("RollingPrefab");
		wheel.tag = "EndGUI";
		RollingMonoNew rolling = wheel.AddComponent<RollingMonoNew>();
		// The pointer stands at local (-2, 2); the plane and mask are shown objects and the gift
		// group is an empty parent.
		rolling.toppin = Make("Toppin", wheel.transform, -2, 2);
		rolling.rollingplane = Shown("Rolling Plane", wheel.transform, 0, 0);
		rolling.giftGroup = Make("Gift Group", wheel.transform);
		rolling.mask = Shown("Mask", wheel.transform, 0, 0);
		// Each prize prefab fills both the plain and the en field, so either language gets the
		// same object.
		rolling.halfBloodPrefab = rolling.enHalfBloodPrefab = prizes[0];
		rolling.fullBloddPrefab = rolling.enFullBloodPrefab = prizes[1];
		rolling.wudiPrefab = rolling.enWudiPrefab = prizes[2];
		rolling.unLuckyPrefab = rolling.enUnLuckPrefab = prizes[3];
		return wheel;
	}

	// ---- the home screen "cj": the menu camera with its buttons and about panel, the squirrel, the sound, the ads

	public static void Home()
	{
		// An orthographic camera at the origin with half-height 10; the title and menu buttons are
		// its children at local z 5, in front of it.
		Camera cam = OrthoCamera("Menu Camera", 0, 0, 0);
		Transform c = cam.transform;
		StartMenu menu = Make("Start Menu").AddComponent<StartMenu>();
		menu.camera = cam;
		menu.title = Shown("Title", c, 0, 5, 5);
		menu.continueBtn = Button("Button Continue", c, 0, 2, 5);
		menu.playBtn = Button("Button Play", c, 0, -1, 5);
		menu.storeBtn = Button("Button Store", c, 0, -4, 5);
		// Rank, Sound, Music, Sfx and Info all stand at the same local point (0, -7.5, 5).
		menu.rankBtn = Button("Button Rank", c, 0, -7.5f, 5);
		menu.musicBgBtn = Button("Button Sound", c, 0, -7.5f, 5);
		menu.musicBtn = Button("Button Music", c, 0, -7.5f, 5);
		menu.sfxBtn = Button("Button Sfx", c, 0, -7.5f, 5);
		menu.infoBtn = Button("Button Info", c, 0, -7.5f, 5);
		// The about layer sits at z 4, one unit nearer the camera than the buttons; its back
		// button and credit texts are its children.
		menu.AboutLayer = Shown("About", c, 0, 0, 4);
		Transform a = menu.AboutLayer.transform;
		menu.aboutBackBtn = Button("Button Back", a, 0, -7.5f, 0);
		menu.companyName = Text("Company", a, 0, 0).gameObject;
		menu.producerLabel = Text("Producer", a, 0, 0).gameObject;
		menu.producerName = Text("Producer Name", a, 0, 0).gameObject;
		menu.artistLabel = Text("Artist", a, 0, 0).gameObject;
		menu.artistName = Text("Artist Name", a, 0, 0).gameObject;
		menu.animatorLabel = Text("Animator", a, 0, 0).gameObject;
		menu.animatorName = Text("Animator Name", a, 0, 0).gameObject;
		menu.levelLabel = Text("Level Design", a, 0, 0).gameObject;
		menu.levelDName = Text("Level Design Name", a, 0, 0).gameObject;
		menu.programmerLabel = Text("Programmer", a, 0, 0).gameObject;
		menu.programmerName = Text("Programmer Name", a, 0, 0).gameObject;
		menu.testerLabel = Text("Tester", a, 0, 0).gameObject;
		menu.testerName = Text("Tester Name", a, 0, 0).gameObject;
		// Twelve blank textures for StartMenu.
		menu.tex = Blank<Texture>(12);
		// Six credit headings per language, in the same order in both.
		menu.creditEn = new string[] { "Producer", "Artist", "Animator", "Level design", "Programmer", "Tester" };
		menu.creditCn = new string[] { "制作", "美术", "动画", "关卡", "程序", "测试" };
		// backgroundService holds a prefab asset made once through Prefab, not an object in the
		// scene.
		Make("Opening Menu").AddComponent<OpeningMenu>().backgroundService = Prefab("BackgroundService", () => {
			GameObject service = Make("BackgroundService");
			service.AddComponent<BackgroundService>();
			return service;
		});
		// AdManager and MobclixAdapter share one object.
		GameObject ads = Make("AdManager");
		ads.AddComponent<AdManager>();
		ads.AddComponent<MobclixAdapter>();
		GameObject sound = Make("SoundManager");
		// AudioSource is added before SoundManager so that it already exists when SoundManager
		// wakes, since AddComponent wakes each component as it is added.
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundManager>();
	}

	// ---- "Loading": the label and the tip

	public static void Loading()
	{
		// The loading label and tip are root text objects; each tip list holds one Chinese entry.
		LoadingScript loading = Make("Loading").AddComponent<LoadingScript>();
		loading.temp = Text("Loading Label", null, 0, 0);
		loading.tip = Text("Tip", null, 0, 0);
		loading.tipEquipDespCn = new string[] { "商店里的卡片可以在关卡中使用。" };
		loading.tipActionDespCn = new string[] { "连按两次跳跃可以二段跳。" };
		loading.tipCourageDespCn = new string[] { "别怕，勇敢向前冲！" };
		loading.tipTrickDespCn = new string[] { "收集全部宝石可以得到额外奖励。" };
	}

	// ---- "LevelScene": the map camera with Start and Return, the 30 level indicators, the level menu

	/// <summary>The map position of level i (0-based): left to right, up and down in turn.</summary>
	public static Vector3 LevelMapPosition(int i)
	{
		// x steps 2 units from -28 and y alternates between 3 and -3: level 0 is at (-28, 3),
		// level 1 at (-26, -3) and level 29 at (30, -3).
		return new Vector3(-28f + 2f * i, i % 2 == 0 ? 3f : -3f, 0);
	}

	public static void LevelMap()
	{
		// The map camera stands at z -10, tagged MainCamera, with AnimBody and CameraEffect.
		Camera cam = OrthoCamera("Main Camera", 0, 0, -10);
		cam.tag = "MainCamera";
		cam.gameObject.AddComponent<AnimBody>();
		cam.gameObject.AddComponent<CameraEffect>();
		foreach (string name in new string[] { "Button Start", "Button Return" }) {
			// Start sits at local y -8 and Return at y 8, both at z 10 in front of the camera;
			// each gets a 3 × 2 × 1 box collider for touches.
			GameObject button = Button(name, cam.transform, 0, name == "Button Start" ? -8f : 8f, 10);
			button.AddComponent<BoxCollider>().size = new Vector3(3, 2, 1);
		}
		GameObject indicator = Make("Level Indicator");
		// The same level list RegisterAll uses, so each level gets one indicator.
		int count = GameData.GetInstance().GetAllGameLevelInfos().Length;
		for (int i = 0; i < count; i++) {
			// Names pad to two digits: i = 0 gives "Level 01", i = 8 gives "Level 09" and i = 9
			// gives "Level 10".
			GameObject level = Make("Level " + (i < 9 ? "0" : "") + (i + 1), indicator.transform);
			level.transform.localPosition = LevelMapPosition(i);
			// A 2 × 2 box collider makes the indicator touchable; Glow sits 0.1 behind Icon.
			level.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
			Button("Glow", level.transform, 0, 0, 0.1f);
			Button("Icon", level.transform, 0, 0, 0);
		}
		GameObject menuObject = Make("Level Menu");
		menuObject.AddComponent<TouchGestureDetector>();
		LevelMenu menu = menuObject.AddComponent<LevelMenu>();
		// Four level-status materials, four bubble backgrounds and two start-button textures, all
		// blank.
		menu.mtlLevelStatus = Blank<Material>(4);
		menu.texLevelBubbleBg = Blank<Texture2D>(4);
		menu.startBtnTex = Blank<Texture>(2);
		// The level bubble prefab is a button with Level and Score texts and a background.
		menu.levelBubblePrefab = Prefab("Level Bubble", () => {
			GameObject bubble = Button("Level Bubble", null, 0, 0);
			Text("Level", bubble.transform, 0, 0);
			Text("Score", bubble.transform, 0, 0);
			Shown("Bg", bubble.transform, 0, 0);
			return bubble;
		});
	}

	// ---- "Shop": the texts, buttons, the inventory grid and the slots for cards

	/// <summary>Where the shop's Buy button stands (world).</summary>
	public static readonly Vector3 ShopBuyPosition = new Vector3(9, -6, 0);

	public static void Shop()
	{
		// Four animated texts in one column at x 9: Item Title at y 5, Item Description at y 3,
		// Item Price at y 0 and Diamand Total at y 8.
		foreach (string name in new string[] { "Item Title", "Item Description", "Item Price", "Diamand Total" })
			Text(name, null, 9, name == "Item Title" ? 5 : name == "Item Description" ? 3 : name == "Item Price" ? 0 : 8).gameObject.AddComponent<AnimText>();
		// Root-level buttons: Return at (13, 8), Buy at ShopBuyPosition, Topup at (9, -8.5) and
		// Continue at (13, -8).
		Button("Button Return", null, 13, 8);
		Button("Button Buy", null, ShopBuyPosition.x, ShopBuyPosition.y);
		Button("Button Topup", null, 9, -8.5f);
		Button("Button Continue", null, 13, -8);
		// The top-up suite groups its mask and a notice text at y -6.5.
		GameObject topup = Make("Topup Suite");
		Button("Topup Mask", topup.transform, 0, 0);
		Text("Topup Notice", topup.transform, 0, -6.5f).gameObject.AddComponent<AnimBody>();
		// The inventory takes gestures and lays out its grid through ScrollGridLayout; its scroll
		// bar stands at local x 4.
		GameObject inventory = Make("Inventory");
		inventory.AddComponent<TouchGestureDetector>();
		inventory.AddComponent<ScrollGridLayout>();
		Shown("Scroll Bar", inventory.transform, 4, 0);
		Make("Inventory Extra").transform.position = new Vector3(9, -3, 0);

		ShopMenu shop = Make("Shop Menu").AddComponent<ShopMenu>();
		// Each inventory item prefab is a button with an Equipped Label child one unit above it.
		shop.inventoryItemPrefab = Prefab("Inventory Item", () => {
			GameObject item = Button("Inventory Item", null, 0, 0);
			Button("Equipped Label", item.transform, 0, 1);
			return item;
		});
		// Fourteen item textures, one per item; each multi-language array holds two, one per
		// language.
		shop.texInventoryItem = Blank<Texture2D>(14);
		shop.texBuyMultiLang = Blank<Texture2D>(2);
		shop.texSoldMultiLang = Blank<Texture2D>(2);
		shop.texTopupMultiLang = Blank<Texture2D>(2);
		shop.texEuquippedLableMultiLang = Blank<Texture2D>(2);
		// These are copies, so changes ShopMenu makes to its arrays never reach the static tables,
		// which the description loop and the next Shop build use again.
		shop.itemNameInEnglish = (string[])itemNamesEn.Clone();
		shop.itemNameInChinese = (string[])itemNamesCn.Clone();
		shop.itemDespInEnglish = new string[14];
		shop.itemDespInChinese = new string[14];
		// Each item's description is built from its name. An index below 6 gives, e.g., "Clown,
		// kept for good."; an index from 6 up gives, e.g., "Full Blood card, used up in a level."
		for (int i = 0; i < 14; i++) {
			shop.itemDespInEnglish[i] = itemNamesEn[i] + (i < 6 ? ", kept for good." : " card, used up in a level.");
			shop.itemDespInChinese[i] = itemNamesCn[i] + (i < 6 ? "，永久拥有。" : "，在关卡中使用一次。");
		}
		shop.itemPriceInEnglish = "Price: ";
		shop.itemPriceInChinese = "价格：";
		shop.topupNoticeInEnglish = "Buying gems...";
		shop.topupNoticeInChinese = "正在购买宝石……";
	}

	// ---- a level "Desert_0NN": camera, GUI, virtual keys, the squirrel and its parts, ground, end, pickups

	public static void Level()
	{
		// A perspective main camera at (0, 2, -18), unlike the other scenes' orthographic cameras;
		// CameraTrack's target is set once the squirrel exists.
		GameObject mainCamera = Make("Main Camera", null, 0, 2, -18);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		CameraTrack track = mainCamera.AddComponent<CameraTrack>();
		mainCamera.AddComponent<CameraPauseEffect>();
		// A shown mask one unit ahead of the camera, driven by CameraTranstion.
		Shown("Mask", mainCamera.transform, 0, 0, 1).AddComponent<CameraTranstion>();
		// The GUI camera stands at GuiX, beside the GUI and the virtual keys, far along x from the
		// level.
		Camera guiCamera = OrthoCamera("GUI Camera", GuiX, 0, -10);

		// The start point is at (0, 1), where the squirrel is made; EndTerrain stands at
		// LevelEndX, tagged EndPointForProgress.
		Make("StartPoint", null, 0, 1, 0).tag = "StartPoint";
		Make("EndTerrain", null, LevelEndX, 0, 0).tag = "EndPointForProgress";
		// The ground is centred at x (-10 + 70) / 2 = 30, y -1, with a collider 80 wide and 2
		// high, so its top surface is y 0 from x -10 to 70. Layer 8 is the one Squirrel puts in
		// groundLayers.
		GameObject ground = Make("Ground", null, (GroundStart + GroundEnd) / 2, -1, 0);
		ground.layer = 8;
		ground.AddComponent<BoxCollider>().size = new Vector3(GroundEnd - GroundStart, 2, 4);

		// The virtual keys stand at GuiX. Left, Right, Attack and Jump sit at local x -12, -8, 8
		// and 12, y -8, and hand their renderers to VirtualKeys.
		GameObject keysObject = Make("VirtualKeys", null, GuiX, 0, 0);
		keysObject.tag = "VirtualKeys";
		VirtualKeys keys = keysObject.AddComponent<VirtualKeys>();
		keys.GUICamera = guiCamera;
		keys.leftButton = Shown("Left", keysObject.transform, -12, -8).renderer;
		keys.rightButton = Shown("Right", keysObject.transform, -8, -8).renderer;
		keys.attackButton = Shown("Attack", keysObject.transform, 8, -8).renderer;
		keys.jumpButton = Shown("Jump", keysObject.transform, 12, -8).renderer;
		// One VirtualKey entry for each of the four buttons.
		for (int i = 0; i < 4; i++) keys.virtualKey.Add(new VirtualKey());
		Make("MyInput").AddComponent<MyInput>();

		// The squirrel is built before the GUI; its transform becomes the camera track's target.
		Player player = Squirrel();
		track.target = player.transform;

		Gui(guiCamera);

		// A half-size pine nut at x 20, then gems 1 to 5 at x 28 to 44, all ahead of the start.
		Pickup("Pine Nut", "Pinenut", 20, 0.5f);
		for (int i = 1; i <= 5; i++) Pickup("Gem " + i, "Gold", 24 + 4 * i, 1f);
	}

	/// <summary>"/kwySquirrel": the player with its wheels, body parts, models, blinking eyes, stop cube, hurt colliders and particles.</summary>
	public static Player Squirrel()
	{
		// The root object "kwySquirrel" at (0, 1, 0), tagged Player, on layer 9.
		GameObject go = Make(PlayerPath.TrimStart('/'), null, 0, 1, 0);
		go.tag = "Player";
		go.layer = 9;
		go.AddComponent<CapsuleCollider>();
		Player player = go.AddComponent<Player>();
		// No Rigidbody is added by name here. This line needs one on the object after Player is
		// added, since AddComponent also adds any type that a component's RequireComponent names.
		go.rigidbody.mass = 10;
		AnimCtrl anim = go.AddComponent<AnimCtrl>();
		Transform t = go.transform;

		// Starting motion values: at rest, heading right, jump speed 20, fly speed 15, fly-up
		// speed 5.
		player.characterproperty = new CharacterProperty();
		player.characterproperty.speed = 0;
		player.characterproperty.jumpSpeed = 20;
		player.characterproperty.direction = Vector3.right;
		player.characterproperty.flySpeed = 15;
		player.characterproperty.flyupSpeed = 5;
		// The wheel group, 0.5 below the centre, holds front and back wheels at x ±0.5, each at
		// half scale.
		player.wheelGroup = Make("WheelGroup", t, 0, -0.5f).transform;
		player.wheels = new Transform[] {
			Scaled(Shown("Wheel Front", player.wheelGroup, 0.5f, 0), 0.5f),
			Scaled(Shown("Wheel Back", player.wheelGroup, -0.5f, 0), 0.5f)
		};
		player.centreofMass = Make("CentreOfMass", t, 0, 0.3f).transform;
		// Probes at the front and back, 0.5 either side of the centre.
		player.probePoint = new Transform[] { Make("Probe Front", t, 0.5f, 0).transform, Make("Probe Back", t, -0.5f, 0).transform };
		// Small and Big are empty children; CtrlPlayer gets the same two objects that Player
		// holds.
		player.small = Make("Small", t, 0, 0).transform;
		player.big = Make("Big", t, 0, 0).transform;
		CtrlPlayer models = go.AddComponent<CtrlPlayer>();
		models.small = player.small.gameObject;
		models.big = player.big.gameObject;
		// Loads the ComboSquirrel asset, building it on first use, and reads the head part's
		// material straight from it for EyeAnim.
		GameObject model = (GameObject)Resources.Load("Player/Samll/ComboSquirrel");
		go.AddComponent<EyeAnim>().eye = new Material[] { model.transform.Find("squrrel_head_mo").renderer.material };
		GameObject hurt = Make("HurtCollider", t, 0, 0);
		// Three hurt colliders named "0", "1" and "2", tagged HurtHit, each with a
		// RaycastCollider.
		for (int i = 0; i < 3; i++) {
			GameObject hit = Make("" + i, hurt.transform, 0, 0);
			hit.tag = "HurtHit";
			hit.AddComponent<RaycastCollider>();
		}
		player.attackedStar = Prefab("Attacked Star", () => {
			GameObject star = Shown("Attacked Star", null, 0, 0);
			star.AddComponent<BoxCollider>();
			return star;
		});
		player.hurtAttack = Make("HurtAttack", t, 0, 0);
		// A trigger box at (0.75, 0.75), ahead of and above the centre, whose StopPlayer points
		// back at this Player.
		player.stopCube = Make("StopCube", t, 0.75f, 0.75f);
		player.stopCube.AddComponent<BoxCollider>().isTrigger = true;
		player.stopCube.AddComponent<StopPlayer>().player = player;
		// Seven blank expression textures.
		player.expressionNormal = Blank<Texture>(7);
		// 1 << 8 = 256, the mask for layer 8, where Level puts the ground.
		player.groundLayers.value = 1 << 8;
		anim.flyAnim = Make("FlyAnim", t, 0, 0).AddComponent<Animation>();

		GameObject particles = Make("ParticleManager", t, 0, 0);
		ParticleManager pm = particles.AddComponent<ParticleManager>();
		// Fifteen slots: slot 11 stays null, and every other slot gets its own emitter named by
		// its index, e.g. "Particle 3".
		pm.particleArray = new GameObject[15];
		for (int i = 0; i < pm.particleArray.Length; i++)
			if (i != 11) pm.particleArray[i] = Emitter("Particle " + i, particles.transform).gameObject;
		pm.jumpUpBParticle = new ParticleEmitter[] { Emitter("JumpUpB", particles.transform) };
		pm.unactiveParticle = new GameObject[0];
		pm.stopParticle = Emitter("Stop", particles.transform);
		pm.speedLine = Shown("SpeedLine", particles.transform, 0, 0);
		pm.brake = Emitter("Brake", particles.transform);
		pm.shield = Emitter("Shield", particles.transform);
		pm.hunluanBall = Emitter("HunluanBall", particles.transform);
		pm.wudiZhao = new ParticleEmitter[] { Emitter("WudiZhao", particles.transform) };
		pm.xishou = Emitter("Xishou", particles.transform);
		// An 8 × 8 × 8 trigger around the squirrel carries MagnetTrigger and MagnetMove; its four
		// emitters hang under it.
		GameObject magnet = Make("Magnet", t, 0, 0);
		magnet.AddComponent<BoxCollider>().size = new Vector3(8, 8, 8);
		magnet.collider.isTrigger = true;
		magnet.AddComponent<MagnetTrigger>();
		pm.magMove = magnet.AddComponent<MagnetMove>();
		pm.magMove.magnetArray = new ParticleEmitter[] { Emitter("Magnet A", magnet.transform), Emitter("Magnet B", magnet.transform) };
		pm.magMove.startParticle = Emitter("Magnet Start", magnet.transform);
		pm.magMove.centreParticle = Emitter("Magnet Centre", magnet.transform);
		pm.magMove.endParticle = Emitter("Magnet End", magnet.transform);
		player.particleManager = pm;
		return player;
	}

	/// <summary>"/GUI": the in-level menu, the arrow pad with its knob, the card buttons and their clocks, the HUD with its progress bar.</summary>
	public static void Gui(Camera guiCamera)
	{
		// The GUI root stands at GuiX, and its GameSceneMenu uses the GUI camera.
		GameObject gui = Make("GUI", null, GuiX, 0, 0);
		Transform g = gui.transform;
		GameSceneMenu menu = gui.AddComponent<GameSceneMenu>();
		menu.camera = guiCamera;
		menu.pauseBtn = Button("PauseBtn", g, 0, 0);
		menu.pauselayer = Make("PauseLayer", g, 0, 0);
		string[] pauseButtons = { "HomeBtn", "LevelBtn", "ReplayBtn", "ResumeBtn" };
		// Home, Level, Replay and Resume buttons sit at x -6, -2, 2 and 6 in the pause layer.
		for (int i = 0; i < pauseButtons.Length; i++) Button(pauseButtons[i], menu.pauselayer.transform, -6 + 4 * i, 0);
		GameObject pausePlane = Shown("PausePlane", g, 0, 0, 1);
		// PausePlane sits at z 1, and its PauseEffect points back at it.
		menu.effect = pausePlane.AddComponent<PauseEffect>();
		menu.effect.pausePlane = pausePlane;
		menu.leftupPart = Shown("LeftUpPart", g, 0, 0);
		menu.rightupPart = Shown("RightUpPart", g, 0, 0);
		menu.arrowPart = Shown("ArrowPart", g, 0, -8);
		// The arrow pad's knob is its child; the effect uses the GUI camera and a limit of 1.5.
		DisplayButtonEffect pad = menu.arrowPart.AddComponent<DisplayButtonEffect>();
		pad.button = Shown("Knob", menu.arrowPart.transform, 0, 0).transform;
		pad.selfCamera = guiCamera;
		pad.limit = 1.5f;
		menu.jumpBtn = Shown("JumpBtn", g, 0, -8);
		menu.equipBtns = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Three card buttons, "EquipCard1" to "EquipCard3", each with a shown Content child;
			// eight blank textures serve them.
			menu.equipBtns[i] = Button("EquipCard" + (i + 1), g, 0, -8);
			Shown("Content", menu.equipBtns[i].transform, 0, 0);
		}
		menu.equipBtnTexs = Blank<Texture2D>(8);
		GameObject clocks = Make("EquipCardClocks", g, 0, -6);
		// Clock1 to Clock3 hang under EquipCardClocks, each with a TextMesh child named "text".
		for (int i = 1; i <= 3; i++) Text("text", Shown("Clock" + i, clocks.transform, 0, 0).transform, 0, 0);

		GameObject info = Make("GameInfo", g, 0, 0);
		Transform f = info.transform;
		GameInfoMono hud = info.AddComponent<GameInfoMono>();
		hud.camera = guiCamera;
		// Each HUD icon hangs under its own parent: Time and Star at y 8, Gem and LifePoint at y
		// 6.5.
		hud.ClockIcon = Shown("ClockIcon", Make("Time", f, 0, 8).transform, 0, 0);
		hud.starIcon = Shown("StarIcon", Make("Star", f, 0, 8).transform, 0, 0);
		hud.gemIcon = Shown("GemIcon", Make("Gem", f, 0, 6.5f).transform, 0, 0);
		hud.lifePoint = Make("LifePoint", f, 0, 6.5f);
		// Blood and half-blood prefabs for the life display.
		hud.bloodPrefab = Prefab("Blood", () => Shown("Blood", null, 0, 0));
		hud.halfBloodPrefab = Prefab("Half Blood", () => Shown("Half Blood", null, 0, 0));
		// The bar at y 8.5 spans local x -5 (StartInBar) to 5 (EndInBar), 10 units; the indicator
		// starts at the start end.
		GameObject barObject = Make("ProgressBar", f, 0, 8.5f);
		Shown("Bar", barObject.transform, 0, 0);
		ProgressBar bar = barObject.AddComponent<ProgressBar>();
		bar.camera = guiCamera;
		bar.land = Shown("Land", barObject.transform, 0, 0);
		bar.indicator = Shown("Indicator", barObject.transform, -5, 0);
		bar.starPosInBar = Make("StartInBar", barObject.transform, -5, 0);
		bar.endPosInBar = Make("EndInBar", barObject.transform, 5, 0);
		hud.progressBar = barObject;
	}

	/// <summary>A pine nut ("Pinenut") or a gem ("Gold") at x, at the squirrel's height: scale under 1 makes a small nut.</summary>
	public static GameObject Pickup(string name, string tag, float x, float scale)
	{
		// Shown at x and y 1.5; a scale of 0.5 gives the half-size nut. The trigger collider and
		// Coin make it collectible.
		GameObject go = Shown(name, null, x, 1.5f);
		go.tag = tag;
		go.transform.localScale = Vector3.one * scale;
		go.AddComponent<BoxCollider>().isTrigger = true;
		Coin coin = go.AddComponent<Coin>();
		// Two sparkle prefab assets, made through Prefab, for Coin to copy.
		coin.particle = new GameObject[] {
			Prefab("Sparkle A", () => Emitter("Sparkle A", null).gameObject),
			Prefab("Sparkle B", () => Emitter("Sparkle B", null).gameObject)
		};
		return go;
	}

	// ---- "EndScene": the result screen

	public static void Result()
	{
		// The result camera stands at z -10; the score objects stand at the origin in front of it.
		Camera cam = OrthoCamera("Score Camera", 0, 0, -10);
		GameObject bonusText = Shown("Extra Bonus Text", null, 0, 0);

		GameObject labels = Make("Score Labels");
		ScoreUIEffect effect = labels.AddComponent<ScoreUIEffect>();
		// These names match the four label objects made below under Score Labels, in the same
		// order.
		effect.labelName = new string[] { "Gem Label", "Star Label", "Time Label", "Score Label" };
		effect.engTex = Blank<Texture2D>(4);
		effect.chTex = Blank<Texture2D>(4);
		// Four unit scales, one per label; both texture arrays hold four blanks.
		effect.scaleVector3 = new Vector3[] { Vector3.one, Vector3.one, Vector3.one, Vector3.one };
		effect.leftupPart = Shown("LeftUpPart", null, 0, 8);
		effect.rightupPart = Shown("RightUpPart", null, 0, 8);
		effect.camera = cam;

		GameScoreUI ui = Make("Score UI").AddComponent<GameScoreUI>();
		ui.camera = cam;
		ui.diamondIcon = Shown("Gem Icon", null, 0, 0);
		ui.starIcon = Shown("Star Icon", null, 0, 0);
		ui.timeIcon = Shown("Time Icon", null, 0, 0);
		ui.scoreIcon = Shown("Score Icon", null, 0, 0);
		// The labels are children of Score Labels, the object that carries ScoreUIEffect.
		ui.diamondLabel = Shown("Gem Label", labels.transform, 0, 0);
		ui.starLabel = Shown("Star Label", labels.transform, 0, 0);
		ui.timeLabel = Shown("Time Label", labels.transform, 0, 0);
		ui.scoreLabel = Shown("Score Label", labels.transform, 0, 0);
		ui.text = bonusText;
		// The bonus group holds the number text and its background.
		ui.numGroup = Make("Bonus Group");
		ui.num = Text("bonus num", ui.numGroup.transform, 0, 0).gameObject;
		Shown("diamond bonus bg", ui.numGroup.transform, 0, 0);
		ui.extraTex = Blank<Texture>(2);
		ui.homeBtn = Shown("Home Button", null, 0, 0);
		ui.replayBtn = Shown("Replay Button", null, 0, 0);
		ui.shopBtn = Shown("Shop Button", null, 0, 0);
		ui.nextBtn = Shown("Next Button", null, 0, 0);

		Make("ScoreMenu").AddComponent<ScoreMenu>();
	}

	// ---- "FinalScene": the game-complete screen

	public static void Final()
	{
		// The game-complete root stands at GuiX, z -10, and is itself an orthographic camera of
		// half-height 10, the same settings OrthoCamera gives; it shares its object with
		// FinalUIMono.
		GameObject root = Make("FinalUI", null, GuiX, 0, -10);
		Camera cam = root.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 10;
		Transform r = root.transform;
		// The UI parts are the camera's children, mostly at z 10; Back Glow at z 20 sits behind
		// them.
		Button("Back Button", r, 0, -8, 10);
		FinalUIMono final = root.AddComponent<FinalUIMono>();
		final.backglow = Button("Back Glow", r, 0, 0, 20);
		// Four character buttons at the same point (0, 5, 10).
		final.characterTong = Button("Character Tong", r, 0, 5, 10);
		final.characterGuan = Button("Character Guan", r, 0, 5, 10);
		final.characterLa = Button("Character La", r, 0, 5, 10);
		final.characterExclamation = Button("Character Exclamation", r, 0, 5, 10);
		final.leftEvil = Shown("Left Evil", r, -10, 0, 10);
		final.rightEvil = Shown("Right Evil", r, 10, 0, 10);
		final.scoreBoard = Shown("Score Board", r, 0, 0, 10);
		// The bubble board is a child of the score board.
		final.bubbleBoard = Shown("Bubble Board", final.scoreBoard.transform, 0, 0, 0);
		// Fireworks prefabs for each side; ten blank textures follow.
		final.leftParticle = Prefab("Final Fireworks Left", () => Emitter("Fireworks Left", null).gameObject);
		final.rightParticle = Prefab("Final Fireworks Right", () => Emitter("Fireworks Right", null).gameObject);
		final.tex = Blank<Texture>(10);
	}

	// ---- helpers

	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		// Parents first, then sets localPosition, so x, y and z are relative to the parent, or
		// world values when parent is null; the world position the parent setter keeps is
		// overwritten.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>An object with a blank renderer.</summary>
	public static GameObject Shown(string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = Make(name, parent, x, y, z);
		// The renderer is what makes the object shown; Button and Text build on this.
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>A shown object the menus animate and hit-test through AnimBody.</summary>
	public static GameObject Button(string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = Shown(name, parent, x, y, z);
		go.AddComponent<AnimBody>();
		return go;
	}

	public static TextMesh Text(string name, Transform parent, float x, float y)
	{
		// A text always sits at z 0 and also carries the MeshRenderer from Shown.
		return Shown(name, parent, x, y).AddComponent<TextMesh>();
	}

	static ParticleEmitter Emitter(string name, Transform parent)
	{
		// An emitter on an object with no renderer.
		return Make(name, parent).AddComponent<ParticleEmitter>();
	}

	static Transform Scaled(GameObject go, float scale)
	{
		// Uniform scale; returns the transform so the result can go straight into arrays of
		// transforms.
		go.transform.localScale = Vector3.one * scale;
		return go.transform;
	}

	public static Camera OrthoCamera(string name, float x, float y, float z)
	{
		// Orthographic with half-height 10, so the view is 20 units tall.
		Camera cam = Make(name, null, x, y, z).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 10;
		return cam;
	}

	public static T[] Blank<T>(int count) where T : UnityEngine.Object, new()
	{
		// Makes count distinct new instances, none shared; a count of 0 gives an empty array.
		T[] items = new T[count];
		for (int i = 0; i < count; i++) items[i] = new T();
		return items;
	}

	/// <summary>A prefab a scene holds in a field: an asset, made once and kept, that Instantiate copies.</summary>
	public static GameObject Prefab(string name, Func<GameObject> make)
	{
		// Resources.Load marks everything built inside make as an asset, which is never live, so
		// Find and FindWithTag skip it while Instantiate copies it into the world. The cast
		// expects make to return a GameObject.
		string path = "Scene prefabs/" + name;
		Host.RegisterResource(path, make);
		return (GameObject)Resources.Load(path);
	}
}
