/*
 * Runs the shop scene: a scrolling grid of 14 item tiles, three slots for extra cards, a
 * description panel, a diamond counter and Return, Buy, Top-up and Continue buttons. Awake finds
 * the scene objects, builds the tiles and fills them from GameData's shop items. Start then shows
 * the diamond total and highlights the first tile. Pressing a tile highlights it and clicking it
 * again toggles a costume. Buy spends diamonds, marks the item obtained or puts it in a free extra
 * slot, saves GameData and refreshes the tile, the counter and the Buy button. A top-up blocks
 * input until the store or a debug key reports a result through OnTopupResult.
 */
using UnityEngine;

public class ShopMenu : UILayoutListener {
	/// <summary>
	/// Menu ids stored on the buttons with SetId; ExecuteMenu dispatches on these ids. Each id is
	/// one more than the button's slot in btns.
	/// </summary>
	private const int KMenuReturn = 1;
	private const int KMenuBuy = 2;
	private const int KMenuTopup = 3;
	private const int KMenuContinue = 4;
	
	public GameObject inventoryItemPrefab;
	
	public Texture2D[] texInventoryItem;
	public Texture2D[] texBuyMultiLang;
	public Texture2D[] texSoldMultiLang;
	public Texture2D[] texTopupMultiLang;
	/// <summary>
	/// Texture arrays ending in MultiLang hold the English texture at index 0 and the Chinese one
	/// at index 1.
	/// </summary>
	public Texture2D[] texEuquippedLableMultiLang;
	
	/// <summary>
	/// Name and description arrays are indexed like GetAllShopItems and the inventory tiles, so
	/// entry i describes tile i.
	/// </summary>
	public string[] itemNameInEnglish;
	public string[] itemDespInEnglish;
	public string[] itemNameInChinese;
	public string[] itemDespInChinese;
	public string itemPriceInEnglish;
	public string itemPriceInChinese;
	
	public string topupNoticeInEnglish;
	public string topupNoticeInChinese;
	
	/// <summary>
	/// Per-tile record pairing a spawned tile GameObject with the EquipmentInfo it shows; a null
	/// item means the tile or slot is empty and hidden.
	/// </summary>
	private class ItemInfo {
		public EquipmentInfo item;
		public bool available;
		public bool equipped;
		public GameObject go;

		public ItemInfo(GameObject go) {
			this.go = go;
		}
	}
	
	/// <summary>
	/// Text colour for the four info labels; colorEnable and colorDisable are written to the
	/// material's _Emission colour to light or dim tiles and the Buy button.
	/// </summary>
	private static Color colorText
			= new Color (0.2f, 0.067f, 0.0f, 1);
	private static Color colorEnable 
			= new Color (0.4f, 0.4f, 0.4f, 1);
	private static Color colorDisable 
			= new Color (0.1f, 0.1f, 0.1f, 1);
	
	private ScrollGridLayout gridInventory;
	private GameObject scrollbar;
	
	private AnimText itemTitle;
	private AnimText itemDesp;
	private AnimText itemPrice;
	private AnimText totalDiamond;
	
	private AnimBody topupMask;
	private AnimBody topupNotice;
	
	private ItemInfo[] items;
	private ItemInfo[] extraItems;
	/// <summary>
	/// Local positions, relative to "/Inventory Extra", of the three extra-card slots, filled in
	/// Awake; every extra tile gets extraItemScale.
	/// </summary>
	Vector3[] extraItemPos = new Vector3[3];
	Vector3 extraItemScale = new Vector3(0.164f, 0.164f, 0.164f);
	
	
	/// <summary>
	/// Indexed as id minus one: 0 Return, 1 Buy, 2 Top-up, 3 Continue. Entries 2 and 3 stay null
	/// when their button is switched off in Awake.
	/// </summary>
	private AnimBody[] btns;

	/**
	 * Static variable to tell which scene we are coming from
	 */
	public static bool bFromEndScene = false;
	
	void Awake() {
		itemTitle = GameObject.Find("/Item Title").GetComponent<AnimText>();
		itemDesp = GameObject.Find("/Item Description").GetComponent<AnimText>();
		
		// Chinese titles and descriptions get a larger scale than English ones.
		if (GameData.GetInstance().GetLang() == GameData.LANG_ENG) {
			itemTitle.transform.localScale = new Vector3(0.27f, 0.27f, 1);
			itemDesp.transform.localScale = new Vector3(0.22f, 0.22f, 1);
		} else {
			itemTitle.transform.localScale = new Vector3(0.36f, 0.36f, 1);
			itemDesp.transform.localScale = new Vector3(0.28f, 0.28f, 1);
		}
		
		
		
		itemPrice = GameObject.Find("/Item Price").GetComponent<AnimText>();
		totalDiamond = GameObject.Find("/Diamand Total").GetComponent<AnimText>();
		
		btns = new AnimBody[4];
		
		btns[0] = GameObject.Find("/Button Return").GetComponent<AnimBody>();
		btns[0].SetId(KMenuReturn);
		btns[0].SetHitRect(Utils.CreateRect(btns[0].transform.position, 2, 2));

		btns[1] = GameObject.Find("/Button Buy").GetComponent<AnimBody>();
		btns[1].SetId(KMenuBuy);
		btns[1].SetHitRect(Utils.CreateRect(btns[1].transform.position, 4, 1.5f));
		
		GameObject topupSuite = GameObject.Find("/Topup Suite");
		// When top-up is off, the button is deactivated and btns[2] stays null, which
		// SetupLanguageInterface and Update both check for.
		if (GameData.GetInstance().IsTopupEnabled()) {
			// enable topup button and its mask.
			btns[2] = GameObject.Find("/Button Topup").GetComponent<AnimBody>();
			btns[2].SetId(KMenuTopup);
			btns[2].SetHitRect(Utils.CreateRect(btns[2].transform.position, 4, 1.5f));

			// the store's answer to a top-up comes back through the StoreKit plug-in's events.
			StoreKitManager.purchaseSuccessful += OnPurchaseSuccessful;
			StoreKitManager.purchaseFailed += OnPurchaseFailed;

			// topupMask and topupNotice are only assigned here, so UpdateTopupUI depends on this
			// branch having found the Topup Suite.
			if (topupSuite != null) {
				topupMask = topupSuite.transform.Find("Topup Mask").GetComponent<AnimBody>();
				topupNotice = topupSuite.transform.Find("Topup Notice").GetComponent<AnimBody>();
			}
		} else {
			// disable topup button and its mask.
			GameObject.Find("/Button Topup").active = false;
			if (topupSuite != null) {
				Destroy(topupSuite);
			}
		}
		
		
		if (bFromEndScene) {
			btns[3] = GameObject.Find("/Button Continue").GetComponent<AnimBody>();
			btns[3].SetId(KMenuContinue);
			btns[3].SetHitRect(Utils.CreateRect(btns[3].transform.position, 3, 3));
		} else {
			GameObject.Find("/Button Continue").active = false;
		}
		
		gridInventory = GameObject.Find("/Inventory").GetComponent<ScrollGridLayout>();
		gridInventory.Init(7, 2, 3.49f, 2f, new Vector2(-3.8f, 6.1f), 3.2f, 3.2f, 0.75f, 0.55f);
		// Registering this object as listener routes layout, press, click and scroll-bar callbacks
		// to the overrides below.
		gridInventory.SetListener(this);
		gridInventory.SetScrollVar(true, false);
		gridInventory.SetScrollBarVar(true);
		
		scrollbar = GameObject.Find("/Inventory/Scroll Bar");
		
		// Tiles are created and hidden before Relayout because OnGridLayoutUpdated indexes
		// items[i] and coor[i] for all 14.
		items = new ItemInfo[14];
		
		for (int i = 0; i < items.Length; i++) {
			GameObject go = (GameObject) Instantiate(inventoryItemPrefab);
			go.transform.parent = gridInventory.transform;
			go.transform.localEulerAngles = Vector3.zero;
			
			items[i] = new ItemInfo(go);
			
			// set default (locked) look
			SetGridItem(i, null);
		}
		
		gridInventory.Relayout();
		
		PopulateInventory();
		
		extraItemPos[0] = new Vector3(0.2649993f, 2.200153f, 8.353671f);
		extraItemPos[1] = new Vector3(-1.429053f, 2.200153f, 8.353671f);
		extraItemPos[2] = new Vector3(-3.135052f, 2.200153f, 8.353671f);
		
		// Extra slots must exist before SetupLanguageInterface, which restores equipped cards into
		// them.
		extraItems = new ItemInfo[3];
		
		for (int i = 0; i < extraItems.Length; i++) {
			GameObject go = (GameObject) Instantiate(inventoryItemPrefab);
			go.transform.parent = (GameObject.Find("/Inventory Extra").transform);
			go.transform.localPosition = extraItemPos[i];
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = extraItemScale;
			
			extraItems[i] = new ItemInfo(go);
			
			// set default (locked) look
			SetExtraItem(i, null);
		}
		
		
		
		
		// Runs after the buttons and extra slots exist, since it sets btns[2]'s texture and calls
		// SetExtraItem.
		SetupLanguageInterface();
		
		itemTitle.SetColor(colorText);
		itemDesp.SetColor(colorText);
		itemPrice.SetColor(colorText);
		totalDiamond.SetColor(colorText);
		
		AdjustScreenLayout();
	}
	
	void Start () {
		UpdateTotalDiamond();
		// Needs items[0] to hold a shop item, because HighlightItem reads its price.
		HighlightItem(0);
	}
	
	private int pressedItem = -1;
	private int highlightItem = -1;	
	
	void Update () {
		// Back key: returns to the "cj" level through the Loading scene, like the Return button.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			LoadingScript.levelName = "cj";

			Application.LoadLevel("Loading");
			bFromEndScene = false;
		}
		
		// While a top-up waits for its result, button presses are ignored.
		if (!topupInProcess) {
			// process mouse
			if (Input.GetMouseButtonDown(0)) {
				Vector2 pos = Utils.MapPoint(Input.mousePosition);
				
				// hit test
				Rect[] rects = new Rect[btns.Length];
				for (int i = 0; i < rects.Length; i++) {
					if (btns[i] != null) {
						rects[i] = btns[i].GetHitRect();
					}
				}
				
				pressedItem = Utils.HitTest(pos, rects);
				if (pressedItem >= 0) {
					// highlight item
					btns[pressedItem].Click();
				}
			} else if (Input.GetMouseButtonUp(0)) {
				if (pressedItem >= 0) {
					Vector2 pos = Utils.MapPoint(Input.mousePosition);
					
					// hit test
					Rect[] rects = new Rect[btns.Length];
					for (int i = 0; i < rects.Length; i++) {
						if (btns[i] != null) {
							rects[i] = btns[i].GetHitRect();
						}
					}
					
					int item = Utils.HitTest(pos, rects);
					// A button fires only when the release lands on the same button as the press;
					// pressedItem is cleared after every release.
					if (item == pressedItem) {
						ExecuteMenu(pressedItem);
					}
				}
				
				pressedItem = -1;
			}
		}
		
		
		// Debug builds can start a top-up with T and fake a success with S or a failure with F,
		// with no store involved.
		if (Debug.isDebugBuild) {
			if (Input.GetKeyDown(KeyCode.T)) {
				StartIOSTopup();
			} else if (Input.GetKeyDown(KeyCode.S)) {
				OnTopupResult(true);
			} else if (Input.GetKeyDown(KeyCode.F)) {
				OnTopupResult(false);
			}
		}
	}
	
	
	public override void OnGridLayoutUpdated(Object c, Vector2[] coor) {
		for (int i = 0; i < items.Length; i++) {
			// Zeroing the local position first makes position equal the parent's world position.
			// The tile then keeps the grid's z and takes only x and y from coor.
			items[i].go.transform.localPosition = Vector3.zero;
			Vector3 pos = items[i].go.transform.position;
			pos.x = coor[i].x;
			pos.y = coor[i].y;
			
			items[i].go.transform.position = pos;
		}
		
	}
	
	public override void OnGridItemPressed(Object c, int idx) {
		HighlightItem(idx);
	}
	
	public override void OnGridItemClicked(Object c, int idx) {
		// A click only acts on the tile that is already highlighted, which OnGridItemPressed sets.
		if (highlightItem >= 0 && highlightItem == idx) {
			ClickItem(idx);
		}
	}
	
	public override void OnGridScrollBarUpdated(Object c, bool showScrollBar, float scrollBarSize, float scrollBarScrollPos) {
		if (showScrollBar) {
			scrollbar.active = true;
			Vector3 newScale = scrollbar.transform.localScale;
			// The bar's z scale is a tenth of its size, and it is shifted down by half its size.
			// For example, size 4 at scroll position 6 gives z scale 0.4 and y 4.
			newScale.z = scrollBarSize / 10;
			scrollbar.transform.localScale = newScale;

			Vector3 pos = scrollbar.transform.position;
			pos.y = scrollBarScrollPos - scrollBarSize*0.5f;
			scrollbar.transform.position = pos;
		} else {
			scrollbar.active = false;
		}
	}
	
	/// <summary>
	/// The StoreKit events are static, so the handlers added in Awake are removed here to stop
	/// callbacks into a destroyed shop. Removing a handler that was never added does nothing.
	/// </summary>
	void OnDestroy() {
		StoreKitManager.purchaseSuccessful -= OnPurchaseSuccessful;
		StoreKitManager.purchaseFailed -= OnPurchaseFailed;
	}
	
	void OnPurchaseSuccessful(string productIdentifier) {
		OnTopupResult(true);
	}
	
	void OnPurchaseFailed(string error) {
		OnTopupResult(false);
	}
	
	/// <summary>
	/// A success adds 1200 diamonds and saves. The counter is reset to the old total and counts up
	/// to the new one, for example from 300 to 1500. Success or failure, the top-up lock is
	/// released and the overlay hidden.
	/// </summary>
	public void OnTopupResult(bool success) {
		if (success) {
			GameData gd = GameData.GetInstance();
			
			// update topup result.
			int topupDiamond = 1200;
			int saveDiamond = gd.GetDiamond();
			
			gd.SetDiamond(saveDiamond + topupDiamond);
			gd.Save(null);
			
			totalDiamond.SetText("" + saveDiamond);
			
			totalDiamond.CountNumber(saveDiamond, saveDiamond+topupDiamond, 30);
		}
		
		topupInProcess = false;
		
		UpdateTopupUI();
	}
	
	
	/// <summary>
	/// Fills any empty shop item name or description from the language arrays, then picks the
	/// top-up button texture. It then refills the extra slots from the saved equipped cards.
	/// </summary>
	private void SetupLanguageInterface() {
		int lang = GameData.GetInstance().GetLang();
		EquipmentInfo[] allItems = GameData.GetInstance().GetAllShopItems();

		for (int i = 0; i < allItems.Length; i++) {
			if (allItems[i].name == null || allItems[i].name.Length == 0) {
				allItems[i].name = (lang == GameData.LANG_CHN) ? itemNameInChinese[i] : itemNameInEnglish[i];
			}
			if (allItems[i].desp == null || allItems[i].desp.Length == 0) {
				allItems[i].desp = (lang == GameData.LANG_CHN) ? itemDespInChinese[i] : itemDespInEnglish[i];
			}
		}
		
		// setup topup button texture
		if (btns[2] != null) {
			btns[2].renderer.material.mainTexture = texTopupMultiLang[(lang == GameData.LANG_CHN) ? 1 : 0];
		}
		
		GameData gd = GameData.GetInstance();
		int equippedCardsCount = gd.GetnEquippedCardsCount();
		// Saved card i goes into extra slot i, and a type of 0 or below leaves the slot empty. The
		// shop index is type minus TYPE_EXTRA_FULLBLOOD plus 6, so a TYPE_EXTRA_FULLBLOOD card
		// maps to shop item 6.
		for (int i = 0; i < equippedCardsCount; i ++) {
			int itemType = gd.GetEquippedCard(i);
			if (itemType > 0) {
				SetExtraItem (i, allItems [(itemType - EquipmentInfo.TYPE_EXTRA_FULLBLOOD + 6)]);
			}
		}
	}
	
	/// <summary>
	/// Moves Return, and Continue when shown, to 1.93 units inside the half field-of-view width.
	/// Their hit rects are rebuilt because they were made from the old positions in Awake.
	/// </summary>
	private void AdjustScreenLayout() {
		Utils.SetGlobalTransformPosition(btns[0].transform, 0,
				Utils.CameraFovWidth() * 0.5f - 1.93f);
		btns[0].SetHitRect(Utils.CreateRect(btns[0].transform.position, 2, 2));

		if (bFromEndScene) {
			Utils.SetGlobalTransformPosition(btns[3].transform, 0,
					Utils.CameraFovWidth() * 0.5f - 1.93f);
			btns[3].SetHitRect(Utils.CreateRect(btns[3].transform.position, 3, 3));
			
		}
	}

	private void PopulateInventory() {
		EquipmentInfo[] allItems = GameData.GetInstance().GetAllShopItems();
		
		// Shop item i goes to tile i, so the shop must not return more items than the 14 tiles.
		for (int i = 0; i < allItems.Length; i++) {
			SetGridItem(i, allItems[i]);
		}
	}

	/// <summary>
	/// Fills extra slot idx with a card image chosen by GetExtraTex, always lit and without the
	/// equipped label. A null item hides the slot and all its children.
	/// </summary>
	private void SetExtraItem(int idx, EquipmentInfo item) {
		ItemInfo info = extraItems[idx];
		info.item = item;
		
		if (item != null) {
			AnimBody label = info.go.transform.Find("Equipped Label").GetComponent<AnimBody>();
			
			int lang = GameData.GetInstance().GetLang();
			label.renderer.material.mainTexture = texEuquippedLableMultiLang[(lang == GameData.LANG_CHN) ? 1 : 0];
			
			info.go.renderer.material.mainTexture = texInventoryItem[GetExtraTex(item)];
			info.go.renderer.material.SetColor("_Emission", colorEnable);
			info.go.active = true;
			label.gameObject.active = false;
			label.ClearAnimation();
			
		} else {
			info.go.SetActiveRecursively(false);
		}
	}
	
	
	/// <summary>
	/// Maps each extra-card type to its texture index, 6 to 13. Any other type falls back to
	/// texture 0.
	/// </summary>
	int GetExtraTex(EquipmentInfo info) {
		int tex = 0;
		if(info.type == EquipmentInfo.TYPE_EXTRA_FULLBLOOD)
			tex = 6;
		else if(info.type == EquipmentInfo.TYPE_EXTRA_HALFBLOOD)
			tex = 7;
		else if(info.type == EquipmentInfo.TYPE_EXTRA_SPEEDUP)
			tex = 8;
		else if(info.type == EquipmentInfo.TYPE_EXTRA_CITIE)
			tex = 9;
		else if(info.type == EquipmentInfo.TYPE_EXTRA_TANHUA)
			tex = 10;
		else if(info.type == EquipmentInfo.TYPE_EXTRA_WUDI)
			tex = 11;
		else if(info.type == EquipmentInfo.TYPE_EXTRA_IRON)
			tex = 12;
		else if(info.type == EquipmentInfo.TYPE_EXTRA_SCALE){
			tex = 13;
		}
		return tex;
	}

	/// <summary>
	/// Tiles 0 to 5 show obtained or equipped state: obtained items are lit, and equipped ones also
	/// get a looping pulse on their label. Unobtained items are dimmed. Tiles above 5 are always
	/// lit with no label, and a null item hides the tile.
	/// </summary>
	private void SetGridItem(int idx, EquipmentInfo item) {
		ItemInfo info = items[idx];
		info.item = item;
		if (item != null) {
			info.go.active = true;
			info.go.renderer.material.mainTexture = texInventoryItem[idx];
			
			AnimBody label = info.go.transform.Find("Equipped Label").GetComponent<AnimBody>();

			int lang = GameData.GetInstance().GetLang();
			label.renderer.material.mainTexture = texEuquippedLableMultiLang[(lang == GameData.LANG_CHN) ? 1 : 0];
			
			if (idx <= 5) {
				if (info.item.IsObtained()) {
					info.go.renderer.material.SetColor("_Emission", colorEnable);
					// equipped label
					if (info.item.IsEquipped()) {
						label.gameObject.active = true;
						label.Zoom(-1, 1, 1.1f, 1, EaseMotionEffect.BackAndForth, 0, WrapMode.Loop);
					} else {
						label.gameObject.active = false;
						label.ClearAnimation();
					}
				} else {
					label.gameObject.active = false;
					info.go.renderer.material.SetColor("_Emission", colorDisable);
				}
			} else {
				info.go.renderer.material.SetColor("_Emission", colorEnable);
				label.gameObject.active = false;
				label.ClearAnimation();
			}
		} else {
			info.go.active = false;
		}
	}
	
	/// <summary>
	/// Shows and pulses the label only for an item with id 1, 3 or 5 whose status is
	/// STATUS_EQUIPPED; in every other case the label is hidden.
	/// </summary>
	void UpdateEquippedLabel(EquipmentInfo item, GameObject go) {
		if(item.id == 1 || item.id == 3 || item.id == 5) {
			if (item.status == EquipmentInfo.STATUS_EQUIPPED) {
				go.active = true;
				AnimBody equippedLabel = go.GetComponent<AnimBody>();
				equippedLabel.Zoom(-1, 1, 1.1f, 1, EaseMotionEffect.BackAndForth, 0, WrapMode.Loop);
			} else {
				go.active = false;
			}
		} else {
			go.active = false;
		}		
	}
	
	/// <summary>
	/// Title and description come from the language arrays at idx, not from the item. The price
	/// line is the localised prefix followed by item.price, and the item must not be null.
	/// </summary>
	private void HighlightItem(int idx) {
		int lang = GameData.GetInstance().GetLang();
		EquipmentInfo item = items[idx].item;
		
		itemTitle.AdvanceText(
			(lang == GameData.LANG_CHN) ? itemNameInChinese[idx] : itemNameInEnglish[idx], 1);
		itemDesp.AdvanceText(
			(lang == GameData.LANG_CHN) ? itemDespInChinese[idx] : itemDespInEnglish[idx], 2);
		itemPrice.AdvanceText(((lang == GameData.LANG_CHN) ? itemPriceInChinese : itemPriceInEnglish) 
			+ item.price, 1);
		
		int last = highlightItem;
		highlightItem = idx;
		
		// highlight
		items[idx].go.GetComponent<AnimBody>().Zoom(
			-1, 1, 1.1f, 0.5f, EaseMotionEffect.Elastic, 0.0f, WrapMode.ClampForever);
		// The previous tile's zoom is stopped and its scale reset to 1, but only when a different
		// tile is picked, so re-pressing the same tile keeps its animation.
		if (last >= 0 && last != highlightItem) {
			AnimBody lastAnimBody = items[last].go.GetComponent<AnimBody>(); 
			lastAnimBody.ClearAnimation();
			lastAnimBody.SetScale(1.0f);
		}
		
		// update buy button
		UpdateBuyButton(item);
	}
	
	private void ClickItem(int idx) {
		GameData gd = GameData.GetInstance();
		EquipmentInfo item = items[idx].item;
		
		// Only obtained costumes on tiles 0 to 5 toggle. Equipping one unequips and redraws every
		// tile index that GetExclusiveItems returns for its type. GameData is saved even when
		// nothing changed.
		if (idx <= 5) {
			if (item.IsObtained() && item.IsCostume()) {
				if (!item.IsEquipped()) {
					item.SetEquipStatus(true);
					SetGridItem(idx, item);

					// process exclusive costume
					int[] excs = gd.GetExclusiveItems(item.type);
					if (excs != null) {
						for (int i = 0; i < excs.Length; i++) {
							int newIdx = excs[i];
							items[newIdx].item.SetEquipStatus(false);
							SetGridItem(newIdx, items[newIdx].item);
						}
					}
				} else {
					item.SetEquipStatus(false);
					SetGridItem(idx, item);
				}
			}
		}
		
		// save
		gd.Save(null);
	}
	
	public void UpdateTotalDiamond() {
		int diamond = GameData.GetInstance().GetDiamond();
		totalDiamond.SetText("" + diamond);
	}

	private void UpdateBuyButton(EquipmentInfo info) {
		int lang = GameData.GetInstance().GetLang();
		
		// For consume type 2, an obtained item shows a disabled sold texture. Otherwise Buy is
		// enabled only when the price is at most the diamond total.
		if (info.GetConsumeType() == 2) {
			if (info.IsObtained()) {
				// put sold sign on button and dim it
				btns[1].SetEnabled(false);
				btns[1].renderer.material.mainTexture = texSoldMultiLang[(lang == GameData.LANG_CHN) ? 1 : 0];
				btns[1].renderer.material.SetColor("_Emission", colorEnable);
			} else {
				// normal buy button logic.
				bool available = ((info.price <= GameData.GetInstance().GetDiamond()) ? true : false);
				
				btns[1].SetEnabled(available);
				
				btns[1].renderer.material.mainTexture = texBuyMultiLang[(lang == GameData.LANG_CHN) ? 1: 0];
				btns[1].renderer.material.SetColor("_Emission", available ? colorEnable : colorDisable);
			}
		} else {
			// check extra area.
			bool available = false;

			for (int i = 0; i < extraItems.Length; i++) {
				EquipmentInfo item2 = extraItems[i].item;
				if (item2 == null) {
					available = true 
							&& !(info.price > GameData.GetInstance().GetDiamond());
							
				}
			}
			
			if (available) {
				btns[1].SetEnabled(available);

				bool enough = ((info.price <= GameData.GetInstance().GetDiamond()) ? true : false);

				btns[1].renderer.material.mainTexture = texBuyMultiLang[(lang == GameData.LANG_CHN) ? 1 : 0];
				btns[1].renderer.material.SetColor("_Emission", enough ? colorEnable : colorDisable);
			} else {
				// extra area full or no enough money.
				btns[1].SetEnabled(available);

				btns[1].renderer.material.mainTexture = texBuyMultiLang[(lang == GameData.LANG_CHN) ? 1 : 0];
				btns[1].renderer.material.SetColor("_Emission", colorDisable);
			}
		}
	}
		
	private void ExecuteMenu(int idx) {
		int id = btns[idx].GetId();
		// Return and Continue both hand a level name to LoadingScript and load the Loading scene.
		// Return goes to "cj" and Continue to the current level.
		if (id == KMenuReturn) {
			SoundManager.PlaySound("button");
			LoadingScript.levelName = "cj";
			Application.LoadLevel("Loading");
			bFromEndScene = false;
		} else if (id == KMenuContinue) {
			SoundManager.PlaySound("button");
			LoadingScript.levelName 
					= GameData.GetInstance().GetCurLevelInfo().GetLevelName();
			Application.LoadLevel("Loading");
			bFromEndScene = false;
		} else if (id == KMenuBuy) {
			int price = items[highlightItem].item.price;

			// save game data
			GameData gd = GameData.GetInstance();
			// The price is taken from the highlighted item; this path only runs when the Buy
			// button was hit, and UpdateBuyButton controls that button's enabled state.
			int save = gd.GetDiamond();
			gd.SetDiamond(save - price);
			
			if (highlightItem <= 5) {
				items[highlightItem].item.SetObtainStatus(true);

				// A bought costume is equipped at once and its exclusive tiles are unequipped and
				// redrawn. The bought tile itself is redrawn after the save below.
				if (items[highlightItem].item.IsCostume()) {
					// equip holded costume by default
					items[highlightItem].item.SetEquipStatus(true);
	
					// process exclusive costume
					int[] excs = GameData.GetInstance().GetExclusiveItems(items[highlightItem].item.type);
					if (excs != null) {
						for (int i = 0; i < excs.Length; i++) {
							int newIdx = excs[i];
							items[newIdx].item.SetEquipStatus(false);
							SetGridItem(newIdx, items[newIdx].item);
						}
					}
				}
			} else {
				// check for free extra slot
				for (int i = 0; i < extraItems.Length; i++) {
					if (extraItems[i].item == null) {
						extraItems[i].item = items[highlightItem].item;
						
						Debug.Log("item  = " + extraItems[i].item.getDesc());
						
						SetExtraItem(i, extraItems[i].item);

						gd.AddEquippedCard(extraItems[i].item.type,itemNameInEnglish[highlightItem]);
						break;
					}
				}
			}
			
			// save
			gd.Save(null);
			
			SetGridItem(highlightItem, items[highlightItem].item);
			
			UpdateTotalDiamond();
			UpdateBuyButton(items[highlightItem].item);
			
			// UMeng notifications mainly for choices from the shop
			if (Application.platform == RuntimePlatform.Android) {
				AndroidPlugin.CallAndroidFunction("onUMengPurchaseEvent", itemNameInEnglish[highlightItem] + "," + 1);
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				UMengBinding.UMengOnEvent("purchase_item", itemNameInEnglish[highlightItem]);
			}
			
			SoundManager.PlaySound("buy");
		} else if (id == KMenuTopup) {
			// On Android the purchase dialog belongs to BackgroundService and this screen does not
			// lock. On iOS StartIOSTopup locks the screen until the store answers.
			if (Application.platform == RuntimePlatform.Android) {
				// invokes back ground service to launch the action menu.
				BackgroundService.GetInstance().ShowShopDialog();
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				StartIOSTopup();
			}
			
			SoundManager.PlaySound("button");
		}
	}
	
	private void StartIOSTopup() {
		// Only one purchase can be pending at once. When the device cannot pay, nothing changes.
		if (topupInProcess) {
			return;
		}
		
		bool canPayment = StoreKitBinding.canMakePayments();
		Debug.Log("Can make payment: " + canPayment);
		if (canPayment) {
			// The flag is set before the request so that input stays blocked until
			// OnPurchaseSuccessful or OnPurchaseFailed calls OnTopupResult.
			topupInProcess = true;
			string productId = "Diamond_1200";
			StoreKitBinding.purchaseProduct(productId, 1);
			UpdateTopupUI();
		}
	}
	
	private bool topupInProcess;
	
	/// <summary>
	/// While a top-up is pending, grid input is stopped and the mask fades to 0.7 alpha. The
	/// localised notice slides from y -6.5 to -5.0 as it fades in. Ending plays the reverse,
	/// leaving mask and notice active but faded out.
	/// </summary>
	private void UpdateTopupUI() {
		if (topupInProcess) {
			gridInventory.enabled = false;
			topupMask.gameObject.active = true;

			topupNotice.gameObject.active = true;
			topupNotice.GetComponent<TextMesh>().text = 
					GameData.GetInstance().GetLang() == GameData.LANG_CHN ?
							topupNoticeInChinese : topupNoticeInEnglish;
			
			topupMask.Fade(0, 0.7f, 0.2f, EaseMotionEffect.Linear, 0, WrapMode.ClampForever);
			
			topupNotice.Move(new Vector3(0, -6.5f, -0.1f), new Vector3(0, -5.0f, -0.1f), 
						0.3f, EaseMotionEffect.Linear, Vector3.zero, WrapMode.ClampForever);
			topupNotice.Fade(0, 1, 0.2f, EaseMotionEffect.Linear, 0, WrapMode.ClampForever);
		} else {
			topupMask.Fade(0.7f, 0, 0.2f, EaseMotionEffect.Linear, 0, WrapMode.ClampForever);

			topupNotice.Move(new Vector3(0, -5.0f, -0.1f), new Vector3(0, -6.5f, -0.1f), 
						0.3f, EaseMotionEffect.Linear, Vector3.zero, WrapMode.ClampForever);
			topupNotice.Fade(1, 0, 0.2f, EaseMotionEffect.Linear, 0, WrapMode.ClampForever);
			
			gridInventory.enabled = true;
		}
	}

}
