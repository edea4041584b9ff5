using UnityEngine;
using Xunit;

/// <summary>Job 5: the shop "Shop" (ShopMenu, ScrollGridLayout, AnimText, EquipmentInfo).</summary>
public class ShopTests : GameTest {
	static readonly Vector2 buy = new Vector2(8, -6), topup = new Vector2(8, -8.5f);
	static readonly Vector2 ret = new Vector2(13.07f, 8), cont = new Vector2(13.07f, 4);	// pinned to the right edge

	static GameObject Part(string name, Transform parent, Vector2 pos) {
		GameObject go = Make(name, parent);
		go.transform.position = pos;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<AnimBody>();
		return go;
	}

	static Texture2D[] Textures(int n) {
		Texture2D[] t = new Texture2D[n];
		for (int i = 0; i < n; i++) t[i] = new Texture2D();
		return t;
	}

	static string[] Texts(string prefix) {
		string[] s = new string[14];
		for (int i = 0; i < 14; i++) s[i] = prefix + i;
		return s;
	}

	// The objects of "Shop" that ShopMenu looks up (the shop's camera sits at the origin, so world
	// x and y are the points Utils.MapPoint gives), and the inventory item prefab.
	static ShopMenu BuildShop() {
		ShopMenu shop = null;
		Host.RegisterScene("Loading", () => { });
		Host.RegisterResource("Inventory Item", () => {
			GameObject item = new GameObject("Inventory Item");
			item.AddComponent<MeshRenderer>();
			item.AddComponent<AnimBody>();
			Part("Equipped Label", item.transform, Vector2.zero);
			return item;
		});
		Host.Build(() => {
			foreach (string n in new[] { "Item Title", "Item Description", "Item Price", "Diamand Total" }) {
				GameObject text = Make(n);
				text.AddComponent<MeshRenderer>();
				text.AddComponent<TextMesh>();
				text.AddComponent<AnimText>();
			}
			Part("Button Return", null, new Vector2(-12, 8));
			Part("Button Buy", null, buy);
			Part("Button Topup", null, topup);
			Part("Button Continue", null, new Vector2(-12, 4));
			GameObject suite = Make("Topup Suite");
			Part("Topup Mask", suite.transform, Vector2.zero);
			Part("Topup Notice", suite.transform, Vector2.zero).AddComponent<TextMesh>();
			GameObject inventory = Make("Inventory");
			inventory.AddComponent<ScrollGridLayout>();
			inventory.AddComponent<TouchGestureDetector>();
			Part("Scroll Bar", inventory.transform, new Vector2(9, 0));
			Make("Inventory Extra");
			shop = Make("Shop Menu").AddComponent<ShopMenu>();
			shop.inventoryItemPrefab = (GameObject)Resources.Load("Inventory Item");
			shop.texInventoryItem = Textures(14);
			shop.texBuyMultiLang = Textures(2);
			shop.texSoldMultiLang = Textures(2);
			shop.texTopupMultiLang = Textures(2);
			shop.texEuquippedLableMultiLang = Textures(2);
			shop.itemNameInEnglish = Texts("Item ");
			shop.itemDespInEnglish = Texts("About item ");
			shop.itemNameInChinese = Texts("物品");
			shop.itemDespInChinese = Texts("说明");
			shop.itemPriceInEnglish = "Price: ";
			shop.itemPriceInChinese = "价格: ";
			shop.topupNoticeInEnglish = "Waiting for the App Store";
			shop.topupNoticeInChinese = "等待";
		});
		Host.Step();
		return shop;
	}

	static void Tap(Vector2 at) {
		Vector3 screen = new Vector3(at.x * 16 + 240, at.y * 16 + 160, 0);	// 30 x 20 units on 480 x 320
		Host.Mouse(screen, true);
		Host.Step();
		Host.Mouse(screen, false);
		Host.Step();
	}

	// The centre of grid item i (two columns, 3.2-unit cells) scrolled by this many rows.
	static Vector2 Item(int i, int rowsScrolled = 0) {
		return new Vector2(-2.2f + (i % 2) * 3.95f, 4.5f - (i / 2 - rowsScrolled) * 3.75f);
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	[Fact]
	public void BuyTakesGemsEquipsCostumesFillsCardSlotsAndRefuses() {
		GameData data = GameData.GetInstance();
		EquipmentInfo[] items = data.GetAllShopItems();
		data.SetDiamond(300);
		items[0].SetObtainStatus(true);	// Clown, worn
		items[0].SetEquipStatus(true);
		items[4].SetObtainStatus(true);	// Iron Man
		data.AddEquippedCard(201, "Item 6");
		data.AddEquippedCard(202, "Item 7");	// one card slot left
		BuildShop();

		// Picking the Cowboy costume shows its name, text and price.
		Tap(Item(2));
		Host.Run(0.5f);
		Assert.Equal("物品2", Text("Item Title"));
		Assert.Equal("说明2", Text("Item Description"));
		Assert.Equal("价格: 240", Text("Item Price"));

		// Buying it takes the gems and wears it instead of the Clown.
		Tap(buy);
		Assert.Equal(60, data.GetDiamond());
		Assert.True(items[2].IsObtained() && items[2].IsEquipped());
		Assert.False(items[0].IsEquipped() || items[4].IsEquipped());
		Assert.Equal(1, data.GetEquippedCloth());
		Assert.Equal("60", Text("Diamand Total"));

		// Tapping the owned Clown puts it back on.
		Tap(Item(0));
		Assert.Equal(0, data.GetEquippedCloth());
		Assert.False(items[2].IsEquipped());

		// Lucky Loto costs 140: refused.
		Tap(Item(1));
		Tap(buy);
		Assert.Equal(60, data.GetDiamond());
		Assert.False(items[1].IsObtained());

		// Scroll the grid up two rows to the cards; a card goes into the free slot, then the slots are full.
		Vector3 from = new Vector3(240, 100, 0);
		Host.Mouse(from, true);
		for (int i = 1; i <= 31; i++) {
			Host.Step();
			Host.Mouse(from + new Vector3(0, i * 4, 0), true);
		}
		Host.Mouse(from + new Vector3(0, 120, 0), false);
		Host.Run(0.5f);
		Tap(Item(6, 2));
		Tap(buy);
		Assert.Equal(55, data.GetDiamond());
		Assert.Equal(201, data.GetEquippedCard(2));
		Assert.True(GameObject.Find("/Inventory Extra").transform.GetChild(2).gameObject.active);
		Tap(buy);
		Assert.Equal(55, data.GetDiamond());

		GameData saved = FreshGameData();
		Assert.Equal(55, saved.GetDiamond());
		Assert.Equal(0, saved.GetEquippedCloth());
		Assert.True(saved.GetAllShopItems()[2].IsObtained());
		Assert.Equal(201, saved.GetEquippedCard(2));

		Tap(ret);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("cj", LoadingScript.levelName);
		NoErrors();
	}

	[Fact]
	public void TopupGoesThroughStoreKitUnpaidAndContinueGoesBackToTheLevel() {
		GameData data = GameData.GetInstance();
		data.GetLang();	// the language is read once; on an iPhone it comes from a native call the stand-in lacks
		data.SetDiamond(10);
		Host.platform = RuntimePlatform.IPhonePlayer;	// the platform with the top-up button
		ShopMenu.bFromEndScene = true;
		BuildShop();
		Tap(topup);	// the device allows no payments: nothing happens
		Assert.Equal(0, StoreKitBinding.purchaseRequestCount);

		StoreKitBinding.paymentsAllowedForTests = true;
		Tap(topup);
		Assert.Equal("Diamond_1200", StoreKitBinding.lastProductIdentifier);
		Assert.True(GameObject.Find("/Topup Suite/Topup Mask").active);
		Tap(ret);	// the shop waits for the store
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(1f);	// the store answers unpaid: the shop opens again, no gems
		Assert.True(GameObject.Find("/Inventory").GetComponent<ScrollGridLayout>().enabled);
		Assert.Equal(10, data.GetDiamond());

		StoreKitBinding.nextAnswerPaidForTests = true;
		Tap(topup);
		Host.Run(3f);	// paid
		Assert.Equal(1210, data.GetDiamond());
		Assert.Equal("1210", Text("Diamand Total"));
		Assert.Equal(1210, FreshGameData().GetDiamond());
		StoreKitBinding.paymentsAllowedForTests = false;

		Tap(cont);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Desert_030", LoadingScript.levelName);
		Assert.False(ShopMenu.bFromEndScene);
		NoErrors();
	}

	class GridListener : UILayoutListener {
		public Vector2 first;
		public float bar;
		public override void OnGridLayoutUpdated(Object c, Vector2[] coor) { first = coor[0]; }
		public override void OnGridScrollBarUpdated(Object c, bool show, float size, float pos) { bar = pos; }
	}

	// A grid of 4-unit cells from (-5, 2) with its listener, set up as ShopMenu sets up the inventory.
	static GridListener Grid(int row, int col, float vrow, float vcol, bool scrollH) {
		GameObject go = Make("Grid");
		ScrollGridLayout grid = go.AddComponent<ScrollGridLayout>();
		GridListener listener = go.AddComponent<GridListener>();
		grid.Init(row, col, vrow, vcol, new Vector2(-5, 2), 4, 4, 0, 0);
		grid.SetListener(listener);
		grid.SetScrollVar(true, scrollH);
		grid.SetScrollBarVar(true);
		grid.Relayout();
		Host.Step();
		return listener;
	}

	static void DragX(float units) {
		for (int i = 0; i <= 4; i++) {
			Host.Mouse(new Vector3(240 + units * 4 * i, 160, 0), true);
			Host.Step();
		}
		Host.Mouse(new Vector3(240 + units * 16, 160, 0), false);
		Host.Run(1f);
	}

	[Fact]
	public void GridsOfOtherShapesSnapAndMoveTheirBar() {
		// Three columns, 2.5 in view: pulled past its start it snaps back to the first column.
		GridListener h = Grid(1, 3, 1, 2.5f, true);
		float bar = h.bar;
		DragX(1);
		Assert.Equal(-3f, h.first.x, 3);
		// Scrolled to its end, the bar has gone its free travel: 10 less the thumb's 10 * 10 / 12.
		DragX(-2);
		Assert.Equal(-5f, h.first.x, 3);
		Assert.Equal(10f / 6, Mathf.Abs(h.bar - bar), 3);
		// Two rows, both in view: the bar stays at the top.
		Assert.Equal(2f, Grid(2, 1, 2, 1, false).bar);
		NoErrors();
	}
}
