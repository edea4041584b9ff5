using System;
using UnityEngine;



/*
	Save Player Profile Data using PlayerPrefs API
	
	GameData
	- PlayCount
	- CurLevel
	- Diamond
	- starTotal
	- scoreTotal
	- GameLevelInfo[]
	- EquipmentInfo[]
*/

public class GameData
{
    private const int KCurrentVersion = 1;
	
	public const int LANG_ENG = 0;
	public const int LANG_CHN = 1;
	
	public const int SUIT_NORMAL = 0;
	public const int SUIT_CLOWN = 1;
	public const int SUIT_COWBOY = 2;
	public const int SUIT_IRONMAN = 3;

	
	private int[] equipNoneTopupPrice 
		= new int[]{80, 140, 240, 20, 320, 120, 5, 3, 5, 4, 5, 10, 8, 6};
	
	private int[] equipTopupPrice 
		= new int[]{210, 350, 600, 50, 800, 300, 6, 3, 8, 10, 5, 25, 20, 15};
		
	private int langType = -1;

	private string language = string.Empty;

	private int curLevelIndex = (-1);
	private GameLevelInfo curLevel;
	private string curLevelName;
	
	private GameLevelInfo[] allLevels = null;
	
	private int version;
	private int playCount;
	
	private int diamond;
	
	private int starTotal;
	private int scoreTotal;
	
	private EquipmentInfo[] allEquipments;
	
	private int[] equipmentId 
	    = new int[]{1, 2, 3, 4, 5, 6};
	private int[] equipmentType 
				= new int[]{0, 101, 1, 103, 2, 102};
	private int[] equipmentPrice 
		        = new int[]{100, 100, 100, 200, 100, 500};
	private string[] name 
		= {"Clown",
			"Lucky Loto",
			"Cowboy", 
			"Attack",
			"Iron Man",
			"Unlock"};
		
	private string[] chineseName
		= {"小丑装",
		    "幸运六号",
		    "牛仔装",
		    "跳跃杀死",
		    "钢铁侠装", 
		    "解锁关卡"};
	
	private string[] desp = {
			"Clown style clothing.",
			"Rolling Pane displayed $$ every time that the $$ player died.",
			"Cowboy style clothing.",
			"Player can attack $$ enemy when pressed $$ jump button twice in $$ short time.",
			"Iron man style clothing.",
			"Unlock all levels."};
			
	private string[] chineseDesp = {
			"显示小丑帽和小丑鞋",
			"显示的幸运六号被玩者死亡时,该装备就能有效进入CD时间",
			"显示牛仔帽，牛仔裤和小靴子",
			"玩者能攻击2个敌人当在跳起按钮时,是有效在一短时间内",
			"显示钢铁侠装",
			"能解锁游戏"};

	private int iSfxSound = 1;
	private int iBgSound = 1;
		
	private static string[] levelNames = new string[] {
	    "Desert_030", //1
	    "Desert_019", //2
	    "Desert_027", //3
	    "Desert_023", //4
	    "Desert_016", //5
	    "Desert_018", //6
	    "Desert_026", //7
	    "Desert_017", //8
	    "Desert_022", //9
	    "Desert_029", //10
		"Desert_028", //11
	    "Desert_024", //12
		"Desert_020", //13
	    "Desert_025", //14
		"Desert_021", //15
		"Desert_001", //16
	    "Desert_005", //17
		"Desert_009", //18
	    "Desert_007", //19
	    "Desert_011", //20
		"Desert_012", //21
		"Desert_004", //22
		"Desert_015", //23
		"Desert_010", //24
	    "Desert_003", //25
		"Desert_013", //26
	    "Desert_006", //27
	    "Desert_014", //28
	    "Desert_008", //29
	    "Desert_002", //30
	};
			
	private static int[] levelDiamondCounts = new int[] {
		5, //1
		5, //2
		5, //3
		10, //4
		10, //5
		10, //6
		10, //7
		10, //8
		10, //9
		10, //10
		10, //11
		10,//12
		10,//13
		10,//14
		10,//15
		10,//16
		10,//17
		10,//18
		10,//19
		10,//20
		15,//21
		15,//22
		15,//23
		15,//24
		15,//25
		15,//26
		15,//27
		15,//28
		15,//29
		15,//30
	};
	private static int[] levelDiamondBonus = new int[] {
		2, //1
		2, //2
		2, //3
		3, //4
		3, //5
		3, //6
		3, //7
		3, //8
		3, //9
		4, //10
		4, //11
		4,//12
		4,//13
		4,//14
		4,//15
		4,//16
		5,//17
		5,//18
		5,//19
		5,//20
		5,//21
		5,//22
		5,//23
		5,//24
		6,//25
		6,//26
		6,//27
		6,//28
		6,//29
		6,//30
	};
	

	private static GameData instance;
	public static GameData GetInstance()
	{
		if (instance == null)
		{
			instance = new GameData();
			if (instance.Load())
			{
				instance.Save("GameData");
			}
			else
			{
				instance.Initialize();
				instance.Save(null);
			}
		}
		return instance;
	}
	
	private void Initialize()
	{
		version = KCurrentVersion;
		
		diamond = 0;
		
		playCount = 0;
		
		playerSuitIndex = 0;
		iSfxSound = 1;
		iBgSound = 1;
		
		allLevels = new GameLevelInfo[GameData.levelNames.Length];
		
		for (int i = 0; i < this.allLevels.Length; i++)
		{
			if(i < 1){
				allLevels[i] = new GameLevelInfo(0,0,0,0,0,0,0,2, levelNames[i]);
			}else {
				allLevels[i] = new GameLevelInfo(0,0,0,0,0,0,0,0, levelNames[i]);
			}
			
		}
		
		// using the first level as current level
		curLevelIndex = 0;
		curLevel = allLevels[curLevelIndex];
		curLevelName = curLevel.GetLevelName();

		
		bool topupEnabled = IsTopupEnabled();

		allEquipments = new EquipmentInfo[14];
		allEquipments[0]
					= new EquipmentInfo(0, EquipmentInfo.TYPE_CLOTH_CLOWN, 
				              !topupEnabled?equipNoneTopupPrice[0]:equipTopupPrice[0], 
		                      "", ""
					);	
		
		allEquipments[1]
					= new EquipmentInfo(1, EquipmentInfo.TYPE_ROLLINGPANE,
			                    !topupEnabled?equipNoneTopupPrice[1]:equipTopupPrice[1],
		                        "", "");
				
		allEquipments[2]
					= new EquipmentInfo(2, EquipmentInfo.TYPE_CLOTH_COWBOY, 
			                    !topupEnabled?equipNoneTopupPrice[2]:equipTopupPrice[2],
		                        "", "");	
		
		allEquipments[3]
					= new EquipmentInfo(3, EquipmentInfo.TYPE_JUMPATTACK,
			                    !topupEnabled?equipNoneTopupPrice[3]:equipTopupPrice[3],
		                        "", "");	
		
		allEquipments[4]
					= new EquipmentInfo(4, EquipmentInfo.TYPE_CLOTH_IRONMAN,
			                    !topupEnabled?equipNoneTopupPrice[4]:equipTopupPrice[4],
		                        "", "");	
		
		allEquipments[5]
					= new EquipmentInfo(5, EquipmentInfo.TYPE_UNLOCKALLLEVEL,
			                    !topupEnabled?equipNoneTopupPrice[5]:equipTopupPrice[5],
		                        "", "");	
		
		allEquipments[6]
					= new EquipmentInfo(6, EquipmentInfo.TYPE_EXTRA_FULLBLOOD,
			                    !topupEnabled?equipNoneTopupPrice[6]:equipTopupPrice[6],
		                        "", "");	
		
		allEquipments[7]
					= new EquipmentInfo(7, EquipmentInfo.TYPE_EXTRA_HALFBLOOD,
			                    !topupEnabled?equipNoneTopupPrice[7]:equipTopupPrice[7],
		                        "", "");	
		
		allEquipments[8]
					= new EquipmentInfo(8, EquipmentInfo.TYPE_EXTRA_SPEEDUP,
			                    !topupEnabled?equipNoneTopupPrice[8]:equipTopupPrice[8],
		                        "", "");	
		
		allEquipments[9]
					= new EquipmentInfo(9, EquipmentInfo.TYPE_EXTRA_CITIE,
			                    !topupEnabled?equipNoneTopupPrice[9]:equipTopupPrice[9],
		                        "", "");	
		
		allEquipments[10]
					= new EquipmentInfo(10, EquipmentInfo.TYPE_EXTRA_TANHUA,
			                    !topupEnabled?equipNoneTopupPrice[10]:equipTopupPrice[10],
		                        "", "");	
		
		allEquipments[11]
					= new EquipmentInfo(11, EquipmentInfo.TYPE_EXTRA_WUDI,
			                    !topupEnabled?equipNoneTopupPrice[11]:equipTopupPrice[11],
		                        "", "");	
		
		allEquipments[12]
					= new EquipmentInfo(12, EquipmentInfo.TYPE_EXTRA_IRON,
			                    !topupEnabled?equipNoneTopupPrice[12]:equipTopupPrice[12],
		                        "", "");	
		
		allEquipments[13]
					= new EquipmentInfo(13, EquipmentInfo.TYPE_EXTRA_SCALE,
			                    !topupEnabled?equipNoneTopupPrice[13]:equipTopupPrice[13],
		                        "", "");			
	}
	
	
	
	private bool Load()
	{
		try
		{
			version = PlayerPrefs.GetInt("Version", -1);
			
			Debug.Log("Version " + version);
			
			if (version < 0)
			{
				return false;
			}
			
			playCount = PlayerPrefs.GetInt("Play Count", -1);
			
			if (playCount < 0)
			{
				return false;
			}
			
			iTipKnowPressed = PlayerPrefs.GetInt("TipKnowPressed", -1);
			if (iTipKnowPressed < 0)
			{
				return false;
			}
			
			iSfxSound = PlayerPrefs.GetInt("iSfxSound", -1);
			if (iSfxSound < 0)
			{
				return false;
			}
			
			iBgSound =  PlayerPrefs.GetInt("iBgSound", -1);
			
			if (iBgSound < 0)
			{
				return false;
			}
			diamond = PlayerPrefs.GetInt("Diamond", -1);
			if (diamond < 0)
			{
				return false;
			}
			
			starTotal = PlayerPrefs.GetInt("StarTotal", -1);
			if (starTotal < 0)
			{
				return false;
			}
			
			scoreTotal = PlayerPrefs.GetInt("ScoreTotal", -1);
			if (scoreTotal < 0)
			{
				return false;
			}
								
			curLevelIndex = PlayerPrefs.GetInt("Cur Quest Level", -1);
			if (curLevelIndex < 0)
			{
				return false;
			}
			
			playerSuitIndex = PlayerPrefs.GetInt("Player Suit Index");
			if (playerSuitIndex < 0)
			{
				return false;
			}
			this.allLevels = new GameLevelInfo[GameData.levelNames.Length];
			for (int i = 0; i < GameData.levelNames.Length; i++)
			{
				GameLevelInfo quest = GameLevelInfo.UnpackLevelInfoFromString(
					PlayerPrefs.GetString("Quest Level "  + (i + 1), null), "$$");
				
				if (quest == null)
				{
					return false;
				}
				
				allLevels[i] = quest;
			}
			allEquipments = new EquipmentInfo[14];
			for (int i = 0; i < 14; i++)
			{
				EquipmentInfo goods = EquipmentInfo.UnpackEquipInfoFromString(
					PlayerPrefs.GetString("Equipment "  + (i + 1), null), "$$");
				
				if (goods == null)
				{
					return false;
				}
				
				allEquipments[i] = goods;
			}
			//Load equippedCards array
			for(int i=0; i<equippedCards.Length; i++)
			{
				equippedCards[i] = PlayerPrefs.GetInt("equippped card "+i,-1);
			}
			//Load equippedCardNames array
			for(int i=0; i<equippedCardNames.Length; i++)
			{
				equippedCardNames[i] = PlayerPrefs.GetString("equippped card "+i+" name","");
			}
			
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
	
	public void Save(string type)
	{
		try
		{
			{
				if (type == null || type.Equals("GameData"))
				{
					PlayerPrefs.SetInt("Version", version);
				}
				
				if (type == null || type.Equals("GameData"))
				{
					PlayerPrefs.SetInt("Play Count", playCount);
				}
				
				if (type == null || type.Equals("Game Data"))
				{
					PlayerPrefs.SetInt("TipKnowPressed", iTipKnowPressed);
				}
				
				if (type == null || type.Equals("Game Data"))
				{
					PlayerPrefs.SetInt("iSfxSound", iSfxSound);
				}
				
				if (type == null || type.Equals("Game Data"))
				{
					PlayerPrefs.SetInt("iBgSound", iBgSound);
				}
				
				if (type == null 
					|| type.Equals("GameData")
					|| type.Equals("Diamond"))
				{
					PlayerPrefs.SetInt("Diamond", diamond);
				}
			
				if (type == null
					|| type.Equals("GameData")
					|| type.Equals("StarTotal"))
				{
					PlayerPrefs.SetInt("StarTotal", starTotal);
				}
				
				if (type == null
					|| type.Equals("GameData")
					|| type.Equals("ScoreTotal"))
				{
					PlayerPrefs.SetInt("ScoreTotal", scoreTotal);
				}
							
				if (type == null || type.Equals("GameData"))
				{
					PlayerPrefs.SetInt("Cur Quest Level", this.curLevelIndex);	
				}
				
				if (type == null || type.Equals("GameData"))
				{
					PlayerPrefs.SetInt("Player Suit Index", this.playerSuitIndex);	
				}
				
				// Save equippedCards[]
				if(type == null || type.Equals("GameData"))
				{
					for(int i=0; i<equippedCards.Length; i++)
					{
						PlayerPrefs.SetInt("equippped card "+i,equippedCards[i]);
					}
				}
				
				// Save equippedCardNames[]
				if(type == null || type.Equals("GameData"))
				{
					for(int i=0; i<equippedCardNames.Length; i++)
					{
						PlayerPrefs.SetString("equippped card "+i+" name",equippedCardNames[i]);
					}
				}
				
				if(type == null)
				{
					int len = GameData.levelNames.Length;
					for (int i = 0; i < len; i++)
					{
						PlayerPrefs.SetString("Quest Level "  + (i + 1), GameLevelInfo.PackLevelInfoToString(allLevels[i], "$$"));
					}
				}
				
				if(type == null)				
				{
					for (int i = 0; i < 14; i++)
					{
						PlayerPrefs.SetString("Equipment "  + (i + 1), EquipmentInfo.PackEquipInfoToString(allEquipments[i], "$$"));
					}
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("Save failed: " + e.Message);
		}
	}
	
	private static int[] equippedCards = new int[3];
	private static string[] equippedCardNames = new string[3];
	public int GetEquippedCard(int arrayIdx) {
		if(arrayIdx>=0 && equippedCards.Length>arrayIdx) {
			return equippedCards[arrayIdx];
		} else {
			return -1;
		}
	}
	public string GetEquippedCardName(int arrayIdx) {
		if(arrayIdx>=0 && equippedCardNames.Length>arrayIdx) {
			return equippedCardNames[arrayIdx];
		} else {
			return null;
		}
	}
	public bool AddEquippedCard(int cardIdx, string name) {
		Debug.Log("cardIdx = " + cardIdx);
		for(int i=0; i<equippedCards.Length; i++) {
			if(equippedCards[i]<=0) {
				equippedCards[i] = cardIdx;
				equippedCardNames[i] = name;
				return true;
			}
		}
		return false; // no empty place for more card to equip
	}
	public void DelEquippedCard(int arrayIdx) {
		if(arrayIdx>=0 && equippedCards.Length>arrayIdx) {
			equippedCards[arrayIdx] = -1;
			equippedCardNames[arrayIdx] = null;
			Save(null);
		}
	}
	public void DelEmptyInEquippedCardArray()
	{
		for(int i=0; i<equippedCards.Length-1; i++) {
			for(int j=0; j<equippedCards.Length-1; j++) {
				if(equippedCards[j]<0 && equippedCards[j+1]>=0) {
					int temp = equippedCards[j];
					equippedCards[j] = equippedCards[j+1];
					equippedCards[j+1] = temp;	
					
					string tempStr = equippedCardNames[j];
					equippedCardNames[j] = equippedCardNames[j+1];
					equippedCardNames[j+1] = tempStr;
				}
			}
		}
	}
	public int GetnEquippedCardsCount()
	{
		return GameData.equippedCards.Length;
	}
	public int GetDiamond()
	{			
		return this.diamond;
	}
	
	public void SetDiamond(int diamond)
	{
		this.diamond = diamond;
	}
	
	public int GetStarTotal()
	{
		return starTotal;
	}
	
	public void SetStarTotal(int starTotal)
	{
		this.starTotal = starTotal;
	}
	
	public void InitScoreTotal()
	{
		int scoreTotal = 0;
		
		for (int i = 0; i < allLevels.Length; i++)
		{
			scoreTotal += allLevels[i].GetBestScore();
		}
		
		this.scoreTotal = scoreTotal;
	}
	
	public void SetScoreTotal(int scoreTotal)
	{
		this.scoreTotal = scoreTotal;
	}
	
	public int GetTotalScore()
	{
		return scoreTotal;
	}
	
	public bool IsRollingSold()
	{
		bool result = false;
		
		{
			result = false;
		}
		
		return result;
	}
	
	public bool IsTopupEnabled()
	{
		bool result = false;

		if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
		{
			result = true;
		}
		
		return result;
	}
	
	public bool IsKnowPressed()
	{
		return iTipKnowPressed == 1;
	}
	
	public bool IsSfxSoundEnable()
	{
		return iSfxSound == 1;
	}
	
	public bool IsBgSoundEnable()
	{
		return iBgSound == 1;
	}
	
	public void SetBgSound(int i)
	{
		iBgSound = i;
	}
	
	public void SetSfxSound(int i)
	{
		iSfxSound = i;
	}
	
	public GameLevelInfo GetGameLevelInfo(int idx)
	{
		return allLevels[idx];
	}
	
	public GameLevelInfo GetCurLevelInfo()
	{
		return allLevels[curLevelIndex];
	}
	
	public int GetCurLevelDiamondCount()
	{
		return levelDiamondCounts[curLevelIndex];
	}
	
	public int GetLevelDiamondCount(int idx)
	{
		return levelDiamondCounts[idx];
	}
	
	public int GetCurLevelDiamondBonus()
	{
		return levelDiamondBonus[curLevelIndex];
	}
	
	public int GetCurLevelIdx()
	{
		return curLevelIndex;
	}
	
	public GameLevelInfo[] GetAllGameLevelInfos()
	{
		return allLevels;
	}
	
	public void SetCurLevelIndex(int idx)
	{
		curLevelIndex = idx;
	}
	
	public void SetCurLevelName(string name)
	{
		curLevelName = name;
	}
	
	public int GetPlayCount()
	{
		return playCount;
	}
	
	public void accumulatePlayGameCount()
	{
		playCount = playCount + 1;
	}
	
	public void CurQuestLevelComplete()
	{			
		GameData.GetInstance().GetCurLevelInfo().SetStatus(1);
		
		int nextIdx = this.curLevelIndex + 1;
		
		//　unlock the next level info
		if (nextIdx < allLevels.Length)
		{
			GameLevelInfo lvl = GetGameLevelInfo(nextIdx);
			
			if (lvl.GetStatus() == 0)
			{
				lvl.SetStatus(2);
			}
		}

	}
	
	public void AdvanceQuestLevel()
	{
		curLevelIndex = Mathf.Min(curLevelIndex + 1, allLevels.Length - 1);
	}

	public int GetPlayerSuitIndex()
	{
		return this.playerSuitIndex;
	}
	
	
	private int playerSuitIndex = 0;

	public int iTipKnowPressed = 0;


	
	public EquipmentInfo[] GetAllShopItems()
	{
		return allEquipments;
	}
	
	
	public int[] GetExclusiveItems(int type)
	{
		if (type == EquipmentInfo.TYPE_CLOTH_CLOWN)
		{
			return new int[] {GetShopItemIdByType(EquipmentInfo.TYPE_CLOTH_COWBOY), GetShopItemIdByType(EquipmentInfo.TYPE_CLOTH_IRONMAN)};
		}
		
		if (type == EquipmentInfo.TYPE_CLOTH_COWBOY)
		{
			return new int[] {GetShopItemIdByType(EquipmentInfo.TYPE_CLOTH_CLOWN), GetShopItemIdByType(EquipmentInfo.TYPE_CLOTH_IRONMAN)};
		}
		
		if (type == EquipmentInfo.TYPE_CLOTH_IRONMAN)
		{
			return new int[] {GetShopItemIdByType(EquipmentInfo.TYPE_CLOTH_CLOWN), GetShopItemIdByType(EquipmentInfo.TYPE_CLOTH_COWBOY)};
		}
		
		return null;
	}
	
	public int GetEquippedCloth()
	{
		int suitId = -1;
		
		for(int i = 0; i < allEquipments.Length; i++)
		{
			if(allEquipments[i].IsCostume() && allEquipments[i].IsEquipped())
			{
				if (allEquipments[i].type == EquipmentInfo.TYPE_CLOTH_CLOWN)
				{
					suitId = 0;
				}
				else if(allEquipments[i].type == EquipmentInfo.TYPE_CLOTH_COWBOY)
				{
					suitId = 1;
				}
				else if(allEquipments[i].type == EquipmentInfo.TYPE_CLOTH_IRONMAN)
				{
					suitId = 2;
				}
			}
		}
		
		return suitId;
	}
	
	
	public bool IsRollingEquipped()
	{
		bool isEquipped = false;
		
		for(int i = 0; i < allEquipments.Length; i++)
		{
			if(allEquipments[i].type == EquipmentInfo.TYPE_ROLLINGPANE
				&& allEquipments[i].IsObtained())
			{
				isEquipped = true;
			}
		}
		
		return isEquipped;
	}
	public bool IsJumpAttackEquipped()
	{
		bool isEquipped = false;
		
		for(int i = 0; i < allEquipments.Length; i++)
		{
			if(allEquipments[i].type == EquipmentInfo.TYPE_JUMPATTACK
				&& allEquipments[i].IsObtained())
			{
				isEquipped = true;
			}
		}
		
		return isEquipped;
	}
	
	public bool IsLevelAllUnclocked()
	{
		bool isEquipped = false;
		
		for(int i = 0; i < allEquipments.Length; i++)
		{
			if(allEquipments[i].type == EquipmentInfo.TYPE_UNLOCKALLLEVEL
				&& allEquipments[i].IsObtained())
			{
				isEquipped = true;
			}
		}
		
		return isEquipped;
	}
	
	
	public void UpdateGameCenterTotalScore()
	{
#if UNITY_IOS
		if(GameCenterManager.IsLoggedIn())
		{
			int score = 0;
			
			for (int i = 0; i < allLevels.Length; i++)
			{
				score += allLevels[i].GetBestScore();
			}
			
			GameCenterManager.UpdateScore(
					GameCenterManager.KTotalScoreKey,
					score, 
					true);
		}
#endif
	}
	
	public int GetLang()
	{
		if (langType < 0)
		{
            if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
			{
				string lanStr = Utils.GetPhoneLanguage();
				
				
				if (lanStr.StartsWith("zh-",  System.StringComparison.OrdinalIgnoreCase))
				{
					langType = GameData.LANG_CHN;
				}
				else
				{
					langType = GameData.LANG_ENG;
				}
			}
			else if(UnityEngine.Application.platform == RuntimePlatform.Android)
			{
				if(UnityEngine.Application.systemLanguage == SystemLanguage.Chinese)
				{
					langType = GameData.LANG_CHN;
				}
				else
				{
					langType = GameData.LANG_ENG;
				}
			}
			else
			{
				langType = GameData.LANG_CHN;
			}
		}
		
		return langType;
	}
	
	private int GetShopItemIdByType(int type)
	{
		int id = -1;
		
		foreach (EquipmentInfo info in allEquipments)
		{
			
			if (info.type == type)
			{
				id = info.id;
				break;
			}
		}
		
		return id;
	}
	
	//GPS
	//Sets the Latitude and Longitude string to be stored locally.
	private static string latlng = null;
	public void SetLatLngString(string latlngStr){
		latlng = latlngStr;
		if(latlng!=null && PlayerPrefs.GetString("latlng",null) == null){
			PlayerPrefs.SetString("latlng",latlng);
		}
	}
	
	//Returns a locally stored Latitude and Longitude string.
	public string GetLatLngString(){
		if(latlng == null){
			latlng = PlayerPrefs.GetString("latlng",null);
		}
		return latlng;
	}
	
	//Sets the country by inputting the country string.
	//Stores locally if string is not equal to null.
	private static string country = null;
	public void SetCountry(string countryStr){
		country = countryStr;
		if(country != null && PlayerPrefs.GetString("country",null) == null){ 
			PlayerPrefs.SetString("country",country);
		}
	}
	
	//Returns locally stored county string.
	public string GetCountry(){
		if(country == null){
			country = PlayerPrefs.GetString("country",null);
		}
		return country;
	}
	
	//Sets the provice by inputting the province string.
	//stored locally is string is not equal to null.
	private static string province = null;
	public void SetProvince(string provinceStr){
		province = provinceStr;
		if(province!=null && PlayerPrefs.GetString("province",null)==null){
			PlayerPrefs.SetString("province",province);
		}
	}
	
	//Returns locally stored province string.
	public string GetProvince(){
		if(province == null){
			province = PlayerPrefs.GetString("province",null);
		}
		return province;
	}
	
	//Does exactly the same as above, but with the city.
	private static string city = null;
	public void SetCity(string cityStr){
		city = cityStr;
		if(city!=null && PlayerPrefs.GetString("city",null)==null){
			PlayerPrefs.SetString("city",city);
		}
	}
	public string GetCity(){
		if(city == null){
			city = PlayerPrefs.GetString("city",null);
		}
		return city;
	}
	
	//The MAC Address is stored locally when it is not null.
	private static string macAddress = null;
	public string GetMacAddress(){
		if(macAddress == null){
			macAddress = PlayerPrefs.GetString("macaddress",null);
		}
		return macAddress;
	}
	public void SetMacAddress(string macAddressStr){
		macAddress = macAddressStr;
		if(macAddress!=null){
			PlayerPrefs.SetString("macaddress",GetMacAddress());
		}
	}
	
	//Friendly name of the device that the player is playing on.
	//This method will overwrite any locally stored phone name - intentional.
	private static string phoneName = null;
	public string GetPhoneName(){
		if(phoneName == null){
			phoneName = PlayerPrefs.GetString("phonename",null);
		}
		return phoneName;
	}
	public void SetPhoneName(string phoneNameStr){
		phoneName = phoneNameStr;
		if(phoneName!=null){
			PlayerPrefs.SetString("phonename",GetPhoneName());
		}
	}
}
