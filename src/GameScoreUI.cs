/*
 * Builds and runs the end-of-level score screen: Awake works out the time, diamond, star and enemy
 * points for the finished level, adds them to the saved totals and lays the screen out once. It
 * reports the completion event for the platform, then spawns a row of digit sprites for each
 * value. Update redraws those digits every frame from the stored numbers. A diamond bonus, if any,
 * shows up two seconds later through a coroutine, and Start plays the score sound and pushes a new
 * best to Game Center on iPhone.
 */
using UnityEngine;
using System.Collections;

public class GameScoreUI : MonoBehaviour
{	
	public Camera camera;
	public GameObject timeIcon;
	public GameObject timeLabel;
	private GameObject[] timeDigit;
	public GameObject diamondIcon;
	public GameObject diamondLabel;
	private GameObject[] diamondDigit;
	public GameObject starIcon;
	public GameObject starLabel;
	private GameObject[] starDigit;
	public GameObject scoreIcon;
	public GameObject scoreLabel;
	private GameObject[] scoreDigit;
	public GameObject text;
	public GameObject numGroup;
	public GameObject num;
	
	/// <summary>
	/// Digit textures indexed 0 to 9, so a digit value selects its own sprite directly.
	/// </summary>
	private Texture2D[] blueDigit;
	private Texture2D[] redDigit;
	private Texture2D[] yellowDigit;
	
	private int gameTime;
	private int diamondNum;
	private int diamondBonus = 0;
	private int starScore;
	private int enemyScore;
	private int score;
	
	public Texture[] extraTex;
	
	public GameObject homeBtn;
	public GameObject replayBtn;
	public GameObject shopBtn;
	public GameObject nextBtn;
	
	void Awake()
	{		
		// Each colour is loaded from its own Resources folder; a missing file leaves that slot
		// null and shows no texture for that digit.
		blueDigit = new Texture2D[10];
		redDigit = new Texture2D[10];
		yellowDigit = new Texture2D[10];
		for(int i = 0; i < 10; i++)
		{
			blueDigit[i] = (Texture2D)Resources.Load("scoreui/besttime/" + i);
			redDigit[i] = (Texture2D)Resources.Load("scoreui/star/" + i);
			yellowDigit[i] = (Texture2D)Resources.Load("scoreui/score/" + i);
		}
		
		if( Application.platform == RuntimePlatform.Android){
			AndroidPlugin. CallAndroidFunction(AndroidPlugin. ANDROID_UMENG_EVENT_FUNCTION, "complete_level," + GameData.GetInstance().GetCurLevelIdx() ) ;
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			UMengBinding.UMengOnEvent( "complete_level", GameData.GetInstance().GetCurLevelIdx().ToString());
		}
		
		// Slot counts cap how many digits each row can show: 3 for time, 2 for diamonds, 4 for
		// stars, 5 for score.
		timeDigit = new GameObject[3];
		diamondDigit = new GameObject[2];
		starDigit = new GameObject[4];
		scoreDigit = new GameObject[5];
		for(int i = 0; i < timeDigit.Length; i++)
		{
			timeDigit[i] = (GameObject)Instantiate(Resources.Load("scoreDigit"));
		}
		for(int i = 0; i < diamondDigit.Length; i++)
		{
			diamondDigit[i] = (GameObject)Instantiate(Resources.Load("scoreDigit"));
		}
		for(int i = 0; i < starDigit.Length; i++)
		{
			starDigit[i] = (GameObject)Instantiate(Resources.Load("scoreDigit"));
		}
		for(int i = 0; i < scoreDigit.Length; i++)
		{
			scoreDigit[i] = (GameObject)Instantiate(Resources.Load("scoreDigit"));
		}
		
		GameLevelInfo curLevel = GameData.GetInstance().GetCurLevelInfo();
		
		gameTime = curLevel.GetCompleteTime();
		
		// The bonus is granted only when the diamonds collected reach the level's full diamond
		// count; otherwise diamondBonus keeps its default of 0.
		if( curLevel.GetDiamondNum() < GameData.GetInstance().GetCurLevelDiamondCount() ){
			diamondNum = curLevel.GetDiamondNum();
		}else
		{
			//calculate bonus diamonds
			bool isBought = GameData.GetInstance().GetEquippedCloth()==EquipmentInfo.TYPE_CLOTH_CLOWN ? true : false;
			diamondNum = curLevel.GetDiamondNum();
			// With the clown cloth equipped the bonus is scaled by 1.5 and rounded, so a bonus of
			// 4 becomes 6.
			diamondBonus = Mathf.RoundToInt( GameData.GetInstance().GetCurLevelDiamondBonus()* (isBought? 1.5f:1f)); //1.5x bonus diamonds if hero's suit is bought
		}
		
		starScore = curLevel.GetStarScore();
		enemyScore = curLevel.GetEnemyScore();
		// Example: 30 time, 4 diamonds, 250 star points and 100 enemy points give 150 + 400 + 250
		// + 100 = 900.
		score = gameTime*5 + diamondNum*100 + starScore + enemyScore;
				
		// SetBestScore reports whether this score beat the stored best, and only then is the score
		// total rebuilt.
		bool isNewBest = curLevel.SetBestScore(score);
		if( isNewBest ){
			GameData.GetInstance().InitScoreTotal();
		}
		
		
		int totalDiamond = GameData.GetInstance().GetDiamond();
		// The bonus counts toward the saved pool but not toward diamondNum, so it adds nothing to
		// score.
		totalDiamond += diamondNum + diamondBonus; //add diamond bonus to main diamond pool
		
		
		GameData.GetInstance().SetStarTotal( GameData.GetInstance().GetStarTotal() + starScore );
		GameData.GetInstance().SetDiamond(totalDiamond);
		// Save runs after both totals are set, so diamonds and stars are written together.
		GameData.GetInstance().Save( null );
		
		// local customized string 
		if( GameData.GetInstance().GetLang() == GameData.LANG_CHN ){
			// extraTex needs at least two entries: index 0 is the Chinese texture and index 1 the
			// one for every other language.
			GameObject.Find("/Extra Bonus Text").renderer.material.mainTexture = extraTex[0];
		}else
		{
			GameObject.Find("/Extra Bonus Text").renderer.material.mainTexture = extraTex[1];
		}
	
		// Layout must run after the digit objects exist, because it moves them.
		Layout();
	}
	
	void Layout()
	{
		// orthographicSize is half the view height, so cameraWidth is half the view width; with
		// size 10 at 16:9 it is about 17.8, which puts icons near x = -7.1 and first digits near x
		// = 3.6 relative to the camera.
		float aspect = (float)Screen.width / (float)Screen.height;
		float cameraWidth = camera.orthographicSize * aspect;
		float cameraHeight = camera.orthographicSize;
		
		Vector3 pos = Vector3.zero;
		
		bool isChinese = GameData.GetInstance().GetLang() == GameData.LANG_CHN ;
		
		// Rows stack downward from the diamond row at 30% of the half-height: stars 1.9 lower,
		// time 2 below stars, score 2 below time.
		pos = diamondIcon.transform.position;
		pos.x = camera.transform.position.x - cameraWidth * 0.4f;
		pos.y = 0.3f * cameraHeight;
		pos.z = timeIcon.transform.position.z;
		diamondIcon.transform.position = pos;
		pos = diamondLabel.transform.position;
		// Label offsets differ by language so the text clears the icon.
		pos.x = diamondIcon.transform.position.x + (isChinese? 3.25f : 2.75f);
		pos.y = diamondIcon.transform.position.y;
		pos.z = diamondIcon.transform.position.z;
		diamondLabel.transform.position = pos;
		for(int i = 0; i < diamondDigit.Length; i++)
		{
			if(i == 0)
			{
				pos = diamondDigit[i].transform.position;
				pos.x = camera.transform.position.x + cameraWidth * 0.2f;
				pos.y = diamondIcon.transform.position.y;
				pos.z = diamondIcon.transform.position.z;
				diamondDigit[i].transform.position = pos;
				
				// The bonus text and number group are placed from the first diamond digit's
				// position, so they follow it when it moves.
				if( diamondBonus > 0 )
				{
					if(text != null)
					{
						text.transform.position = new Vector3(pos.x + 2.5f, pos.y + 2f, pos.z);
					}
				
					if(numGroup != null)
					{
						numGroup.transform.position = new Vector3(pos.x + 6.4f, pos.y - 0.5f, pos.z);
						// The animation starts only when numGroup exists, while the text can still
						// be placed without it.
						StartCoroutine( DisplayDiamondBonus() );
					}
				}
				else
				{
					if(text != null)
						text.active = false;
				
					if(numGroup != null)
						numGroup.SetActiveRecursively(false);
				}
				
				
			}
			else
			{
				pos = diamondDigit[i].transform.position;
				// Each later digit sits one unit right of the previous one, so slot order is
				// left-to-right reading order.
				pos.x = diamondDigit[i - 1].transform.position.x + 1f;
				pos.y = diamondIcon.transform.position.y;
				pos.z = diamondIcon.transform.position.z;
				diamondDigit[i].transform.position = pos;
			}
		}
		
		pos = starIcon.transform.position;
		pos.x = diamondIcon.transform.position.x;
		pos.y = diamondIcon.transform.position.y - 1.9f;
		pos.z = diamondIcon.transform.position.z;
		starIcon.transform.position = pos;
		pos = starLabel.transform.position;
		pos.x = starIcon.transform.position.x + (isChinese? 3.2f : 3);
		pos.y = starIcon.transform.position.y - 0.1f;
		pos.z = starIcon.transform.position.z;
		starLabel.transform.position = pos;
		for(int i = 0; i < starDigit.Length; i++)
		{
			if(i == 0)
			{
				pos = starDigit[i].transform.position;
				pos.x = camera.transform.position.x + cameraWidth * 0.2f;
				pos.y = starIcon.transform.position.y - 0.1f;
				pos.z = starIcon.transform.position.z;
				starDigit[i].transform.position = pos;
			}
			else
			{
				pos = starDigit[i].transform.position;
				pos.x = starDigit[i - 1].transform.position.x + 1f;
				pos.y = starIcon.transform.position.y - 0.1f;
				pos.z = starIcon.transform.position.z;
				starDigit[i].transform.position = pos;
			}
		}
		
		pos = timeIcon.transform.position;
		pos.x = camera.transform.position.x - cameraWidth * 0.4f;
		pos.y = starIcon.transform.position.y - 2f;
		pos.z = starIcon.transform.position.z;
		timeIcon.transform.position = pos;
		pos = timeLabel.transform.position;
		pos.x = timeIcon.transform.position.x + (isChinese? 3.25f : 2.75f);
		pos.y = timeIcon.transform.position.y;
		timeLabel.transform.position = pos;
		for(int i = 0; i < timeDigit.Length; i++)
		{
			if(i == 0)
			{
				pos = timeDigit[i].transform.position;
				pos.x = camera.transform.position.x + cameraWidth * 0.2f;
				pos.y = timeIcon.transform.position.y;
				pos.z = timeIcon.transform.position.z;
				timeDigit[i].transform.position = pos;
			}
			else
			{
				pos = timeDigit[i].transform.position;
				pos.x = timeDigit[i - 1].transform.position.x + 1f;
				pos.y = timeDigit[i - 1].transform.position.y;
				pos.z = timeIcon.transform.position.z;
				timeDigit[i].transform.position = pos;
			}
		}
		
		pos = scoreIcon.transform.position;
		pos.x = timeIcon.transform.position.x;
		pos.y = timeIcon.transform.position.y - 2f;
		pos.z = timeIcon.transform.position.z;
		scoreIcon.transform.position = pos;
		pos = scoreLabel.transform.position;
		pos.x = scoreIcon.transform.position.x + (isChinese? 3.2f : 3);
		pos.y = scoreIcon.transform.position.y;
		pos.z = scoreIcon.transform.position.z;
		scoreLabel.transform.position = pos;
		for(int i = 0; i < scoreDigit.Length; i++)
		{
			if(i == 0)
			{
				pos = scoreDigit[i].transform.position;
				pos.x = camera.transform.position.x + cameraWidth * 0.2f;
				pos.y = scoreIcon.transform.position.y;
				pos.z = scoreIcon.transform.position.z;
				scoreDigit[i].transform.position = pos;
			}
			else
			{
				pos = scoreDigit[i].transform.position;
				pos.x = scoreDigit[i - 1].transform.position.x + 1f;
				pos.y = scoreIcon.transform.position.y;
				pos.z = scoreIcon.transform.position.z;
				scoreDigit[i].transform.position = pos;
			}
		}
		
		
		
		// Buttons share one row 7.5 units below the camera centre: replay and shop 2 units either
		// side, home and next 4 further out.
		pos = replayBtn.transform.position;
		pos.x = camera.transform.position.x - 2f;
		pos.y = camera.transform.position.y - 7.5f;
		replayBtn.transform.position = pos;
		
		pos = shopBtn.transform.position;
		pos.x = camera.transform.position.x + 2f;
		pos.y = replayBtn.transform.position.y;
		shopBtn.transform.position = pos;
		
		
		pos = homeBtn.transform.position;
		pos.x = replayBtn.transform.position.x - 4f;
		pos.y = replayBtn.transform.position.y;
		homeBtn.transform.position = pos;
		
		pos = nextBtn.transform.position;
		pos.x = shopBtn.transform.position.x + 4f;
		pos.y = replayBtn.transform.position.y;
		nextBtn.transform.position = pos;		
	}

	
	// This function plays the anim to display the diamond bonus!
	IEnumerator DisplayDiamondBonus(){		
		// The group stays hidden for the 2-second wait so the bonus appears only after the main
		// figures.
		numGroup.SetActiveRecursively(false);
		yield return new WaitForSeconds(2f);
		
		//activate number group
		numGroup.SetActiveRecursively(true);
		
		//play anim
		GameObject.Find("bonus num").GetComponent<TextMesh>().text = string.Empty+diamondBonus;
		
		// ScaleFrom starts each object at the given scale and animates back to its current scale
		// over half a second.
		iTween.ScaleFrom(GameObject.Find("bonus num"), new Vector3(1.55f,0.5f,1f ), 0.5f);
		iTween.ScaleFrom(GameObject.Find("diamond bonus bg"),new Vector3(2f, 1f, 0.6f), 0.5f );
		
	}
	
	void Start()
	{		
		SoundManager.PlayScoreSound();
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			GameLevelInfo curLevel = GameData.GetInstance().GetCurLevelInfo();
			// The Game Center total is sent only for a new best and only with a logged-in player.
			if( curLevel.IsLastScoreNewBest() && GameCenterManager.IsLoggedIn())
				GameData.GetInstance().UpdateGameCenterTotalScore();
		}
	}
	
	void Update()
	{
		// Every frame each slot is switched on first, then hidden if the value has fewer digits
		// than the row has slots, so short numbers leave trailing slots blank; digits beyond the
		// slot count are not drawn.
		int[] diamondDigits = Utils.GetDigits(diamondNum);
		for(int i = 0; i < diamondDigit.Length; i++)
		{
			diamondDigit[i].renderer.enabled = true;
			if(i > diamondDigits.Length - 1)
			{
				diamondDigit[i].renderer.enabled = false;
				continue;
			}
			diamondDigit[i].renderer.material.mainTexture = blueDigit[diamondDigits[i]];
		}
		int[] starDigits = Utils.GetDigits(starScore);
		for(int i = 0; i < starDigit.Length; i++)
		{
			starDigit[i].renderer.enabled = true;
			if(i > starDigits.Length - 1)
			{
				starDigit[i].renderer.enabled = false;
				continue;
			}
			starDigit[i].renderer.material.mainTexture = blueDigit[starDigits[i]];
		}
		int[] timeDigits = Utils.GetDigits(gameTime);
		for(int i = 0; i < timeDigit.Length; i++)
		{
			timeDigit[i].renderer.enabled = true;
			if(i > timeDigits.Length - 1)
			{
				timeDigit[i].renderer.enabled = false;
				continue;
			}
			// Time is the only row drawn with the yellow set; diamonds, stars and score use blue.
			timeDigit[i].renderer.material.mainTexture = yellowDigit[timeDigits[i]];
		}
		int[] scoreDigits = Utils.GetDigits(score);
		for(int i = 0; i < scoreDigit.Length; i++)
		{
			scoreDigit[i].renderer.enabled = true;
			if(i > scoreDigits.Length - 1)
			{
				scoreDigit[i].renderer.enabled = false;
				continue;
			}
			scoreDigit[i].renderer.material.mainTexture = blueDigit[scoreDigits[i]];
		}
	}
}
