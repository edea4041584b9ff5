using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 23-25: ads, analytics and Game Center; the SMS top-up; the editor helpers. The web services are the
/// stand-in server of stubs/Servers, which WWW.serverOverride points the game's *.example addresses at.
/// </summary>
public class ServicesTests : GameTest, IDisposable {
	readonly StandInServer server = new StandInServer();

	public ServicesTests() {
		WWW.serverOverride = server.Url;
	}

	public new void Dispose() {
		WWW.serverOverride = null;
		server.Dispose();
		base.Dispose();
	}

	const string Activity = "com.unity3d.player.UnityPlayer.currentActivity";

	static string[] ActivityCalls(string method) {
		return AndroidJavaObject.calls.Where(c => c.className == Activity && c.method == method)
			.Select(c => string.Join(",", c.args)).ToArray();
	}

	// Steps frames until the coroutines of this behaviour are done (at most 5 s of real time). WWW answers
	// on another thread: while one is on its way the test sleeps instead, so game time doesn't run ahead.
	static void StepUntilDone(MonoBehaviour mb) {
		Stopwatch watch = Stopwatch.StartNew();
		Host.Step();
		while (mb.routines.Count > 0 && watch.ElapsedMilliseconds < 5000) {
			if (mb.routines.Any(co => co.waitFor is WWW && !((WWW)co.waitFor).isDone)) Thread.Sleep(2);
			else Host.Step();
		}
		Assert.Empty(mb.routines);
	}

	static AdManager MakeAdManager() {
		AdManager ad = null;
		Host.Build(() => {
			GameObject go = Make("AdManager");
			ad = go.AddComponent<AdManager>();
			go.AddComponent<MobclixAdapter>();
		});
		return ad;
	}

	static AnimBody Button(string name, Transform parent) {
		GameObject go = Make(name, parent);
		go.AddComponent<Renderer>();
		return go.AddComponent<AnimBody>();
	}

	// The home screen's menu as the "cj" scene holds it: the buttons under "Menu Camera" and the labels.
	static GameObject MakeHomeMenu() {
		GameObject menu = null;
		Host.Build(() => {
			GameObject cam = Make("Menu Camera");
			Camera camera = cam.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 10;
			foreach (string b in new[] { "Continue", "Play", "Store", "Rank", "Sound", "Music", "Sfx", "Info" })
				Button("Button " + b, cam.transform);
			GameObject about = Make("About", cam.transform);
			Button("Button Back", about.transform);
			menu = Make("Start Menu");
			StartMenu sm = menu.AddComponent<StartMenu>();
			Func<string, GameObject> find = path => GameObject.Find("/Menu Camera/" + path);
			sm.camera = camera;
			sm.continueBtn = find("Button Continue");
			sm.playBtn = find("Button Play");
			sm.storeBtn = find("Button Store");
			sm.rankBtn = find("Button Rank");
			sm.musicBgBtn = find("Button Sound");
			sm.musicBtn = find("Button Music");
			sm.sfxBtn = find("Button Sfx");
			sm.infoBtn = find("Button Info");
			sm.AboutLayer = about;
			sm.aboutBackBtn = find("About/Button Back");
			sm.title = Make("Title");
			sm.title.AddComponent<Renderer>();
			sm.companyName = Make("Company");
			GameObject[] labels = new GameObject[12];
			for (int i = 0; i < labels.Length; i++) {
				labels[i] = Make("Credit " + i);
				labels[i].AddComponent<TextMesh>();
			}
			sm.producerLabel = labels[0]; sm.artistLabel = labels[1]; sm.animatorLabel = labels[2];
			sm.levelLabel = labels[3]; sm.programmerLabel = labels[4]; sm.testerLabel = labels[5];
			sm.producerName = labels[6]; sm.artistName = labels[7]; sm.animatorName = labels[8];
			sm.levelDName = labels[9]; sm.programmerName = labels[10]; sm.testerName = labels[11];
			sm.tex = new Texture[12];
			sm.creditEn = new string[] { "Producer", "Art", "Animation", "Levels", "Code", "Test" };
			sm.creditCn = sm.creditEn;
		});
		return menu;
	}

	[Fact]
	public void AdCheckAnswerShowsTheBannerAndTheHomeMenuMakesRoom() {
		Host.platform = RuntimePlatform.Android;
		server.adAnswer = "ad=1";
		MakeHomeMenu();
		Transform cam = GameObject.Find("Menu Camera").transform;
		Assert.False(cam.Find("Button Rank").gameObject.active);	// no Game Center button off the iPhone
		AdManager ad = MakeAdManager();
		StepUntilDone(ad);

		Assert.Equal("GET /cia.php?a=YOUR_APP_ID&d=Unknown%20Device%20Id&s=&m=&v=1.0", server.Requests.Single().request);
		Assert.Equal(new[] { "" }, ActivityCalls("showAdView"));
		Assert.False(MobclixBinding.bannerCreated);

		// The activity reports the banner on screen, then gone: the left buttons move up out of its way and back.
		AdManager.OnAdShow();
		Assert.True(AdManager.IsAdShown());
		foreach (string b in new[] { "Rank", "Sound", "Info" })
			Assert.Equal(-4.8f, cam.Find("Button " + b).localPosition.y);
		Assert.Equal(-4.8f - 1.55f, cam.Find("Button Sound").GetComponent<AnimBody>().GetHitRect().yMin, 3);
		AdManager.OnAdHide();
		Assert.False(AdManager.IsAdShown());
		foreach (string b in new[] { "Rank", "Sound", "Info" })
			Assert.Equal(-7.5f, cam.Find("Button " + b).localPosition.y);
		NoErrors();
	}

	[Fact]
	public void OnTheIPhoneTheBannerComesThroughMobclix() {
		server.adAnswer = "ad=1";
		AdManager ad = MakeAdManager();
		Host.Step();
		// The phone's timezone and model come from native iOS code that isn't here, so the check is sent as
		// off the iPhone; its answer arrives on the iPhone.
		Host.platform = RuntimePlatform.IPhonePlayer;
		StepUntilDone(ad);

		Assert.True(MobclixBinding.started && MobclixBinding.bannerShown);
		Assert.Equal(MobclixBannerType.iPhone_320x50, MobclixBinding.bannerType);
		Assert.Equal(80f, MobclixBinding.bannerX);	// centred on the 480-wide landscape screen
		Assert.Equal(DeviceOrientation.LandscapeLeft, MobclixBinding.orientation);
		Assert.Equal(15f, MobclixBinding.refreshTime);
		Assert.Empty(AndroidJavaObject.calls);
		NoErrors();
	}

	[Fact]
	public void NoBannerWithoutAnAdOneAnswer() {
		Host.platform = RuntimePlatform.Android;
		StepUntilDone(MakeAdManager());	// "ad=0"
		Assert.Single(server.Requests);
		WWW.serverOverride = null;	// no answer: the check can't reach its server
		StepUntilDone(MakeAdManager());
		Assert.Single(server.Requests);
		Assert.Empty(ActivityCalls("showAdView"));
		NoErrors();
	}

	[Fact]
	public void AnalyticsEventsReachTheActivityOnAndroidOnly() {
		Host.platform = RuntimePlatform.Android;
		AndroidPlugin.CallAndroidFunction(AndroidPlugin.ANDROID_UMENG_EVENT_FUNCTION, "complete_level,3");
		Assert.Equal(new[] { "complete_level,3" }, ActivityCalls("onUMengEvent"));

		// Elsewhere the UMeng binding drops the event; only the iPhone reaches its native entry.
		Host.platform = RuntimePlatform.WindowsEditor;
		UMengBinding.UMengOnEvent("use_item", "magnet");
		Host.platform = RuntimePlatform.IPhonePlayer;
		Assert.Throws<DllNotFoundException>(() => UMengBinding.UMengOnEvent("use_item", "magnet"));
		Assert.Single(AndroidJavaObject.calls);
	}

	[Fact]
	public void GameCenterIsAbsentOffTheIPhone() {
		Host.platform = RuntimePlatform.Android;
		Assert.False(GameCenterManager.IsAvailable());
		Assert.False(GameCenterManager.IsLoggedIn());
		GameCenterManager.Login();
		GameCenterManager.ShowLeaderBoard();
		GameCenterManager.ShowAchievements();
		GameCenterManager.UpdateScore(GameCenterManager.KTotalScoreKey, 1200, true);
		GameCenterManager.UpdateAllScores(new[] { GameCenterManager.KTotalScoreKey }, new[] { 1200 }, 1, true);
		GameCenterManager.UpdateAchievement("first_level", true);
		// On the iPhone each call goes to the native Game Center code linked into the app: not here.
		Host.platform = RuntimePlatform.IPhonePlayer;
		Assert.Throws<DllNotFoundException>(() => GameCenterManager.IsLoggedIn());
	}

	// The service kept across scenes and, when the shop is open, its "Shop Menu" at rest with its total.
	BackgroundService MakeBackgroundService(bool withShop) {
		BackgroundService bs = null;
		Host.Build(() => {
			bs = Make("BackgroundService").AddComponent<BackgroundService>();
			if (!withShop) return;
			GameObject total = Make("Diamand Total");
			total.AddComponent<TextMesh>();
			AnimText text = total.AddComponent<AnimText>();
			ShopMenu shop = Make("Shop Menu").AddComponent<ShopMenu>();
			shop.awoken = shop.started = true;	// the shop is up; only its total matters here
			shop.enabled = false;
			typeof(ShopMenu).GetField("totalDiamond", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(shop, text);
		});
		return bs;
	}

	const string Payment = "{\"phone\":\"13800000000\",\"value\":\"10\"}";

	[Fact]
	public void SmsTopUpAddsGemsOnlyOnceTheServerSaysPaid() {
		Host.platform = RuntimePlatform.Android;
		GameData.GetInstance().SetDiamond(50);
		BackgroundService bs = MakeBackgroundService(true);
		Host.Steps(2);
		Assert.Single(ActivityCalls("checkPhoneInfo"));

		// The activity hands the SMS payment to the game, which posts it to the top-up server.
		bs.gameObject.SendMessage("OnPaymentCommit", Payment);
		StepUntilDone(bs);
		Assert.Equal(("POST /topup/smspay", Payment), server.Requests[0]);

		// Unpaid: the checks every second from the fourth on add nothing.
		Host.Run(4.05f);
		StepUntilDone(bs);
		Assert.Equal(("POST /topup/smspayquery", "{\"trade_id\":\"trade-1\"}"), server.Requests[1]);
		Assert.Equal(50, GameData.GetInstance().GetDiamond());

		server.Pay("trade-1");
		Host.Run(1f);
		StepUntilDone(bs);
		Assert.Equal(150, GameData.GetInstance().GetDiamond());
		Assert.Equal("150", GameObject.Find("Diamand Total").GetComponent<TextMesh>().text);
		Assert.Equal(new[] { "10,100" }, ActivityCalls("onUMengTopupEvent"));

		// Paid: the next tick ends the checks and forgets the trade.
		Host.Run(3f);
		Assert.Equal(2, server.Requests.Count(r => r.request == "POST /topup/smspayquery"));
		Assert.Null(PlayerPrefs.GetString("tradeId", "none"));
		Assert.Equal(150, GameData.GetInstance().GetDiamond());

		// A second top-up, 128 bytes or longer, is posted as is and checked afresh; paid while checks are on
		// their way, it is credited once, and saved.
		string longPayment = Payment.Replace("}", ",\"note\":\"" + new string('x', 100) + "\"}");
		bs.OnPaymentCommit(longPayment);
		StepUntilDone(bs);
		Assert.Equal(("POST /topup/smspay", longPayment), server.Requests.Last());
		server.Pay("trade-2");
		Host.Run(6f);
		StepUntilDone(bs);
		Assert.Equal(250, GameData.GetInstance().GetDiamond());
		Assert.Equal(250, PlayerPrefs.GetInt("Diamond"));
		Assert.Equal(2, ActivityCalls("onUMengTopupEvent").Length);
		NoErrors();
	}

	[Fact]
	public void PendingTradeIsCheckedAgainOnTheNextStart() {
		Host.platform = RuntimePlatform.Android;
		BackgroundService bs = MakeBackgroundService(false);
		bs.OnPaymentCommit(Payment);
		StepUntilDone(bs);
		bs.OnApplicationQuit();	// quit before the server said paid
		Assert.Equal("trade-1", PlayerPrefs.GetString("tradeId", ""));

		server.Pay("trade-1");
		Host.Reset();
		GameData data = FreshGameData();
		int gems = data.GetDiamond();
		bs = MakeBackgroundService(false);
		StepUntilDone(bs);
		Assert.Equal(("POST /topup/smspayquery", "{\"trade_id\":\"trade-1\"}"), server.Requests.Last());
		Assert.Equal(gems + 100, data.GetDiamond());

		// Credited once: on the next start the gems read back and the trade is not checked again.
		bs.OnApplicationQuit();
		Host.Reset();
		Assert.Equal(gems + 100, FreshGameData().GetDiamond());
		StepUntilDone(MakeBackgroundService(false));
		Assert.Single(server.Requests, r => r.request == "POST /topup/smspayquery");
		Assert.Equal(gems + 100, GameData.GetInstance().GetDiamond());
		NoErrors();
	}

	// Unity's editor calls the gizmo messages on the scene's objects, and the Selected ones on the selection.
	static void DrawGizmos(GameObject go, bool selected) {
		go.SendMessage("OnDrawGizmos", null, SendMessageOptions.DontRequireReceiver);
		if (selected) go.SendMessage("OnDrawGizmosSelected", null, SendMessageOptions.DontRequireReceiver);
	}

	[Fact]
	public void EditorHelpersDrawAndEditWhenTheEditorCallsThem() {
		GameObject input = Make("Input");
		GameGizmos gizmos = input.AddComponent<GameGizmos>();
		DrawGizmos(input, false);
		Assert.Equal(0, Gizmos.drawCount);	// no camera wired: nothing drawn
		gizmos.cameraTrack = Make("Main Camera").AddComponent<CameraTrack>();
		gizmos.cameraTrack.target = Make("Player").transform;
		DrawGizmos(input, true);
		Assert.Equal(4, Gizmos.drawCount);	// the camera's zone
		Assert.Equal(Color.green, Gizmos.color);
		Assert.Equal("InputandGizmos", input.name);

		GameObject group = Make("Trees");
		ChangeName rename = group.AddComponent<ChangeName>();
		rename.gameObjectname = "Tree";
		rename.zAxis = 3;
		Make("a", group.transform).transform.position = new Vector3(1, 2, 0);
		Make("b", group.transform);
		DrawGizmos(group, true);
		Assert.Equal(new[] { "Tree", "Tree" }, rename.childGroup.Select(c => c.name));
		Assert.Equal(new Vector3(1, 2, 3), rename.childGroup[0].transform.position);

		GameObject row = Make("Row");
		Transform a = Make("a", row.transform).transform, b = Make("b", row.transform).transform;
		Make("c", a).transform.localPosition = new Vector3(0, 1, 0);
		SetPositionEditor setter = Make("Setter").AddComponent<SetPositionEditor>();
		setter.target = row.transform;
		setter.changeAxis_my = SetPositionEditor.changeAxis.Y;
		setter.changeValue = 5;
		setter.enabled = false;
		DrawGizmos(setter.gameObject, true);
		Assert.Equal(0f, a.position.y);
		setter.enabled = true;
		DrawGizmos(setter.gameObject, true);
		Assert.Equal(5f, a.position.y);
		Assert.Equal(5f, b.position.y);
		Assert.Equal(6f, a.Find("c").position.y);

		Gizmos.drawCount = 0;
		GameObject zone = Make("CamZone");
		zone.AddComponent<ChangeCamScript>();
		DrawGizmos(zone, false);
		Assert.Equal(new Color(0, 1, 1, 0.5f), Gizmos.color);
		GameObject enemy = Make("Enemy");
		enemy.AddComponent<Enemy>().MoveRange = 6;
		DrawGizmos(enemy, true);
		Assert.Equal(Color.black, Gizmos.color);
		Assert.Equal(3, Gizmos.drawCount);	// the cube and the two patrol rays
		NoErrors();
	}
}
