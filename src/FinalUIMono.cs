/*
 * Builds a results screen that shows three saved totals as rows of digit sprites, a row of title
 * sprites and a dressed player model. Awake hides the two side objects, loads digit textures,
 * spawns digit objects and reads the diamond, star and score totals from GameData. It then calls
 * ChangeTex before Layout, because Layout shifts the positions ChangeTex has just set and places
 * digits relative to the score board. Start launches StartEx, which later moves the title sprites
 * back down by the 15 units Layout lifted them. Update spins the glow and sends the player to the
 * "Loading" scene on Escape or on a completed back-button tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FinalUIMono : MonoBehaviour {
	/// <summary>
	/// Id given to the back button's AnimBody in Awake.
	/// </summary>
	private const int KMenuBack = 1;
	/// <summary>
	/// -1 means no press is in progress; a mouse down stores the HitTest index here and every mouse
	/// up resets it to -1.
	/// </summary>
	private int pressedItem = -1;//当前按下的按钮id
	public GameObject backglow;
	public GameObject characterTong, characterGuan, characterLa, characterExclamation;
	public GameObject leftEvil, rightEvil;
	public GameObject leftParticle, rightParticle;
	public GameObject scoreBoard;
	public GameObject backButton;
	public GameObject bubbleBoard;
	
	/// <summary>
	/// Cached in Awake and used by AnimGlow.
	/// </summary>
	private AnimBody glowAnim;
	private AnimBody charTongAnim, charGuanAnim, charLaAnim, charExAnim;
	private AnimBody backBtn;
	
	
	
	/// <summary>
	/// One object per decimal place, so the array sizes 4, 6 and 8 cap how many digits each total
	/// can show.
	/// </summary>
	private GameObject[] diamondDigit;
	private GameObject[] starDigit;
	private GameObject[] scoreDigit;
	/// <summary>
	/// Ten textures per array, indexed by digit value 0 to 9.
	/// </summary>
	private Texture2D[] blueDigit, redDigit, yellowDigit;
	/// <summary>
	/// The three totals are read once in Awake and are not refreshed afterwards.
	/// </summary>
	private int diamondNum;
	private int starScore;
	private int score;
	private GameObject PlayerGameObject;
	/// <summary>
	/// Set in the inspector; ChangeTex reads indices 0 to 9, using even indices for Chinese and odd
	/// indices for other languages.
	/// </summary>
	public Texture[] tex;
	
	#region Awake and make UI
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() 
	{
		
		// Kept hidden until StartEx shows them 1.8 seconds after Start.
		leftEvil.SetActiveRecursively(false);
		rightEvil.SetActiveRecursively(false);
		// Set on the templates before StartEx instantiates copies of them.
		leftParticle.layer = 15;
		rightParticle.layer = 15;
		
		glowAnim = backglow.GetComponent<AnimBody>();
		
		charTongAnim = characterTong.GetComponent<AnimBody>();
		charGuanAnim = characterGuan.GetComponent<AnimBody>();
		charLaAnim = characterLa.GetComponent<AnimBody>();
		charExAnim = characterExclamation.GetComponent<AnimBody>();
		
		// Found by scene path, so renaming or moving the object breaks this lookup; the id is set
		// right after it is found.
		backBtn = GameObject.Find ("/FinalUI/Back Button").GetComponent<AnimBody>();
		backBtn.SetId (KMenuBack);
		
		blueDigit = new Texture2D[10];
		redDigit = new Texture2D[10];
		yellowDigit = new Texture2D[10];
		// Each pass loads one texture per colour set, for example "scoreui/star/7" for digit 7.
		for(int i=0;i<10;i++){
			blueDigit[i] = (Texture2D)Resources.Load("scoreui/besttime/"+ i);
			redDigit[i] = (Texture2D)Resources.Load("scoreui/star/" + i);
			yellowDigit[i] = (Texture2D)Resources.Load("scoreui/score/" + i);
		}

		diamondDigit = new GameObject[4];
		starDigit = new GameObject[6];
		scoreDigit = new GameObject[8];
		for(int i=0;i<diamondDigit.Length;i++)
		{
			// All three rows clone the same "scoreDigit" prefab; only the texture assigned in
			// Layout tells them apart.
			diamondDigit[i] = (GameObject)Instantiate(Resources.Load("scoreDigit"));
		}
		for(int i=0;i<starDigit.Length;i++)
		{
			starDigit[i] = (GameObject)Instantiate(Resources.Load("scoreDigit"));
		}
		for(int i=0;i<scoreDigit.Length;i++)
		{
			scoreDigit[i] = (GameObject)Instantiate(Resources.Load("scoreDigit"));
		}		
		
		
		diamondNum = GameData.GetInstance().GetDiamond();
		starScore = GameData.GetInstance().GetStarTotal();
		score = GameData.GetInstance().GetTotalScore();
		
		// ChangeTex must run before Layout, which adds 15 to the title positions set here and
		// reads the score board position.
		ChangeTex();
		Layout();
		
		
		// A separate root object placed at a fixed world position and uniform scale, not parented
		// to this UI.
		PlayerGameObject = (GameObject)Instantiate(Resources.Load("Player/Samll/ComboSquirrel"));
		
		PlayerGameObject.transform.position = new Vector3(-0.1392438f,-0.2184948f,-1.523753f);
		
		
		PlayerGameObject.transform.localScale = new Vector3(0.2395095f,0.2395095f,0.2395095f);

	
		bool isCn = (GameData.GetInstance().GetLang() == GameData.LANG_CHN);
		
		
		// Must come after the model is instantiated, since it walks that model's children.
		ChoosePlayerSuit();
	}
	
	/// <summary>
	/// Picks the score board, bubble and title sprite textures and transforms by language. Chinese
	/// uses tex 0, 8, 2, 4, 6 and shows the exclamation sprite; any other language uses tex 1, 9,
	/// 3, 5, 7 and hides it.
	/// </summary>
	private void ChangeTex()
	{
		if(GameData.GetInstance().GetLang() == GameData.LANG_CHN)//zh-cn
		{
			scoreBoard.transform.localPosition = new Vector3(0,-2.228875f,22.24451f);
			scoreBoard.transform.localScale = new Vector3(1.510417f,1f,1.083333f);
			scoreBoard.renderer.material.mainTexture = tex[0];
			bubbleBoard.transform.localPosition = new Vector3(0,0,1.192688f);
			bubbleBoard.transform.localScale = new Vector3(0.5052083f,1,0.2890625f);
			bubbleBoard.renderer.material.mainTexture = tex[8];
			characterTong.transform.localPosition = new Vector3(-1.225098f,0.1981483f,0.0002441406f);
			characterTong.transform.localScale = new Vector3(0.1536458f,1,0.171875f);
			characterTong.renderer.material.mainTexture = tex[2];
			characterGuan.transform.localPosition = new Vector3(0.07910156f,0.250988f,0.0002441406f);
			characterGuan.transform.localScale = new Vector3(0.1341146f,1,0.1640625f);
			characterGuan.renderer.material.mainTexture = tex[4];
			characterLa.transform.localPosition = new Vector3(1.321289f,0.09246945f,0.0002441406f);
			characterLa.transform.localScale = new Vector3(0.15625f,1,0.1614583f);
			characterLa.renderer.material.mainTexture = tex[6];
			characterExclamation.transform.localPosition = new Vector3(2.3125f,-0.1981485f,0.0002441406f);
			characterExclamation.transform.localScale = new Vector3(0.06119792f,1,0.109375f);
			characterExclamation.SetActiveRecursively(true);
		}
		else
		{
			scoreBoard.transform.localPosition = new Vector3(0,-2.228875f,22.24451f);
			scoreBoard.transform.localScale = new Vector3(1.510417f,1f,1.083333f);
			scoreBoard.renderer.material.mainTexture = tex[1];
			bubbleBoard.transform.localPosition = new Vector3(0,0,1.192688f);
			bubbleBoard.transform.localScale = new Vector3(0.5794271f,1,0.2916667f);
			bubbleBoard.renderer.material.mainTexture = tex[9];
			characterTong.transform.localPosition = new Vector3(0f,0.4439611f,0.0002441406f);
			characterTong.transform.localScale = new Vector3(0.4361979f,1,0.22005221f);
			characterTong.renderer.material.mainTexture = tex[3];
			characterGuan.transform.localPosition = new Vector3(-1.66626f,-0.4372873f,0.0002441406f);
			characterGuan.transform.localScale = new Vector3(0.2369792f,1,0.1210938f);
			characterGuan.renderer.material.mainTexture = tex[5];
			characterLa.transform.localPosition = new Vector3(1.223145f,-0.325412f,-0.119751f);
			characterLa.transform.localScale = new Vector3(0.3216145f,1,0.1679688f);
			characterLa.renderer.material.mainTexture = tex[7];
			characterExclamation.transform.localPosition = new Vector3(2.3125f,1f,0.0002441406f);
			characterExclamation.transform.localScale = new Vector3(0.06119792f,1,0.109375f);
			characterExclamation.SetActiveRecursively(false);
		}
		
	}
	
	
	/// <summary>
	/// Deactivates every child of the model, then reactivates and re-textures only the children
	/// named for the equipped outfit. A child whose name is not listed for that outfit stays
	/// hidden, and an outfit value that matches none of the four branches leaves the whole model
	/// hidden.
	/// </summary>
	private void ChoosePlayerSuit()
	{
		int cloth = GameData.GetInstance().GetEquippedCloth();
		GameObject go = null;
		for (int i=0;i<PlayerGameObject.transform.childCount;i++)
		{
			go = PlayerGameObject.transform.GetChild(i).gameObject;
			go.SetActiveRecursively(false);
		}
		
		
		// The normal outfit reuses the same head texture for both head and hair.
		if(cloth == EquipmentInfo.TYPE_CLOTH_NORAML)
		{
			for (int i=0;i<PlayerGameObject.transform.childCount;i++)
			{
				go = PlayerGameObject.transform.GetChild(i).gameObject;
				if(go.name.Equals("squrrel_body_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_body");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_head_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_hair_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_tail_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_joint"))
				{
					go.SetActiveRecursively(true);
				}
			}

		}
		else if(cloth == EquipmentInfo.TYPE_CLOTH_CLOWN)
		{
			for (int i=0;i<PlayerGameObject.transform.childCount;i++)
			{
				go = PlayerGameObject.transform.GetChild(i).gameObject;
				if(go.name.Equals("squrrel_body_clown_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_body_clown");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_head_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_hat_clown_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_hat_clown");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_tail_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_candy_clown_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_candy_clown");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_joint"))
				{
					go.SetActiveRecursively(true);
				}
			}
			
		}
		else if(cloth == EquipmentInfo.TYPE_CLOTH_COWBOY)
		{
			for (int i=0;i<PlayerGameObject.transform.childCount;i++)
			{
				go = PlayerGameObject.transform.GetChild(i).gameObject;
				if(go.name.Equals("squrrel_body_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_body_india");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_head_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_1_head_india");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_india_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_hat_india");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_tail_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_joint"))
				{
					go.SetActiveRecursively(true);
				}
			}				
			
		}
		else if(cloth == EquipmentInfo.TYPE_CLOTH_IRONMAN)
		{
			for (int i=0;i<PlayerGameObject.transform.childCount;i++)
			{
				go = PlayerGameObject.transform.GetChild(i).gameObject;
				if(go.name.Equals("squrrel_body_robot_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/squrrel_body_robot");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_head_robot_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/squrrel_head_robot");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_light_robot_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/squrrel_light_robot");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_tail_robot_mo"))
				{
					go.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/squrrel_tail_robot");
					go.SetActiveRecursively(true);
				}
				else if(go.name.Equals("squrrel_joint"))
				{
					go.SetActiveRecursively(true);
				}
			}				
		}
		
		
	}
	
	
	/// <summary>
	/// Lifts the four title sprites 15 units so that StartEx can drop them into view, places the
	/// back button and its hit rect, lays out three digit rows and assigns a texture to each digit.
	/// </summary>
	private void Layout()
	{
		characterTong.transform.localPosition += new Vector3(0,15,0);
		characterGuan.transform.localPosition += new Vector3(0,15,0);
		characterLa.transform.localPosition += new Vector3(0,15,0);
		characterExclamation.transform.localPosition += new Vector3(0,15,0);
		
		float aspect = (float)Screen.width / Screen.height;
		float visibleWidth = camera.orthographicSize * aspect;
		float visibleHeight = camera.orthographicSize;	
		Vector3 pos = Vector3.zero;
		
		//***布局返回按钮 Start***
		Utils.SetLocalTransformPosition( transform.Find("Back Button"), 0, Utils.CameraFovWidth()*.5f - 1.93f);
		// The 3.1 by 3.1 hit rect is taken from the button's world position at layout time and is
		// not updated if the button moves later.
		backBtn.SetHitRect(Utils.CreateRect((Vector2)backBtn.transform.position, 3.1f, 3.1f));
		//***布局返回按钮 End***
		
		
		for(int i=0;i<diamondDigit.Length;i++)
		{
			// The first digit is anchored at camera x + 0.8 and at a fixed offset from the score
			// board, one unit nearer in z. Each later digit sits one unit to the right of the
			// previous one, so with camera x at 0 the diamond row lands at 0.8, 1.8, 2.8 and 3.8.
			if(i == 0)
			{
				pos = diamondDigit[i].transform.position;
				pos.x = camera.transform.position.x + 0.8f;
				if(GameData.GetInstance().GetLang() == GameData.LANG_CHN)
				{
					pos.y = scoreBoard.transform.position.y + 0.6f;
				}
				else
				{
					pos.y = scoreBoard.transform.position.y + 0.6f;
				}
				pos.z = scoreBoard.transform.position.z - 1;
				diamondDigit[i].transform.position = pos;
			}
			else
			{
				pos = diamondDigit[i].transform.position;
				pos.x = diamondDigit[i-1].transform.position.x + 1;
				pos.y = diamondDigit[i-1].transform.position.y;
				pos.z = diamondDigit[i-1].transform.position.z;
				diamondDigit[i].transform.position = pos;
			}
		}
		
		// Same scheme as the diamond row, placed 1.55 below the score board.
		for(int i=0;i<starDigit.Length;i++)
		{
			if(i == 0)
			{
				pos = starDigit[i].transform.position;
				pos.x = camera.transform.position.x + 0.8f;
				if(GameData.GetInstance().GetLang() == GameData.LANG_CHN)
				{
					pos.y = scoreBoard.transform.position.y - 1.55f;
				}
				else
				{
					pos.y = scoreBoard.transform.position.y - 1.55f;
				}
				pos.z = scoreBoard.transform.position.z - 1;
				starDigit[i].transform.position = pos;
			}
			else
			{
				pos = starDigit[i].transform.position;
				pos.x = starDigit[i-1].transform.position.x + 1;
				pos.y = starDigit[i-1].transform.position.y;
				pos.z = starDigit[i-1].transform.position.z;
				starDigit[i].transform.position = pos;
			}
		}
		
		// Same scheme again, placed 3.65 below the score board.
		for(int i=0;i<scoreDigit.Length;i++)
		{
			if(i == 0)
			{
				pos = scoreDigit[i].transform.position;
				pos.x = camera.transform.position.x + 0.8f;
				if(GameData.GetInstance().GetLang() == GameData.LANG_CHN)
				{
					pos.y = scoreBoard.transform.position.y - 3.65f;
				}
				else
				{
					pos.y = scoreBoard.transform.position.y - 3.65f;
				}
				pos.z = scoreBoard.transform.position.z - 1;
				scoreDigit[i].transform.position = pos;
			}
			else
			{
				pos = scoreDigit[i].transform.position;
				pos.x = scoreDigit[i-1].transform.position.x + 1;
				pos.y = scoreDigit[i-1].transform.position.y;
				pos.z = scoreDigit[i-1].transform.position.z;
				scoreDigit[i].transform.position = pos;
			}
		}
		
		
		// Slot i shows digits[i]; slots past the digit count are hidden. For example, a two-digit
		// diamond total shows slots 0 and 1 and hides slots 2 and 3. Digits beyond the slot count
		// are never drawn.
		int[] digits = Utils.GetDigits(diamondNum);
		for(int i=0;i<diamondDigit.Length;i++)
		{
			// Re-enables the slot first so that a slot hidden on an earlier pass can show again.
			diamondDigit[i].renderer.enabled = true;
			if(i > digits.Length - 1)
			{
				diamondDigit[i].renderer.enabled = false;
				continue;
			}
			
			diamondDigit[i].renderer.material.mainTexture = blueDigit[digits[i]];
		}
		
		digits = Utils.GetDigits(starScore);
		for(int i=0;i<starDigit.Length;i++)
		{
			starDigit[i].renderer.enabled = true;
			if(i > digits.Length - 1)
			{
				starDigit[i].renderer.enabled = false;
				continue;
			}
			
			starDigit[i].renderer.material.mainTexture = yellowDigit[digits[i]];
		}
		
		digits = Utils.GetDigits(score);
		for(int i=0;i<scoreDigit.Length;i++)
		{
			scoreDigit[i].renderer.enabled = true;
			if(i > digits.Length - 1)
			{
				scoreDigit[i].renderer.enabled = false;
				continue;
			}
			
			scoreDigit[i].renderer.material.mainTexture = redDigit[digits[i]];
		}
	}
	#endregion
	
	#region Animation
	/// <summary>
	/// Randomized durations keep the looping fade and zoom out of step with each other.
	/// </summary>
	private void AnimGlow()
	{
		float z = Random.Range(5f,6f);
		float fadeTime = Random.Range(4f,5f);
		float zoomTime = Random.Range(3f,4f);
		
		glowAnim.Fade(0.4f,0.8f,fadeTime,EaseMotionEffect.BackAndForth,0f,WrapMode.Loop);
		glowAnim.Zoom(-1,0.8f,1f,zoomTime,EaseMotionEffect.BackAndForth,0f,WrapMode.Loop);
	}
	#endregion
	
	#region Start...Update
	// Use this for initialization
	void Start () {
		StartCoroutine(StartEx());
	}
	
	// Update is called once per frame
	void Update () {
		// Escape leaves at once without the button sound, going through the loading scene with
		// "cj" as the target.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			LoadingScript.levelName = "cj";
			Application.LoadLevel("Loading");
		}
		// Spins the glow around its own centre on the z axis at 12 degrees per second.
		backglow.transform.RotateAround(backglow.transform.position,Vector3.forward,12.0f * Time.deltaTime);

		if(Input.GetMouseButtonDown(0))
		{
			Vector2 mousePos = Utils.MapPoint(Input.mousePosition);
			// The same x offset is applied on press and on release, so both hit tests compare
			// against the same rectangle.
			Rect[] rects = new Rect[1];
			for(int i=0;i<rects.Length;i++)
			{
				rects[i] = backBtn.GetHitRect();
				rects[i].x += 5000;
			}
			pressedItem = Utils.HitTest(mousePos, rects);
			// Any hit index of 0 or more plays the button's click animation; leaving the screen
			// waits for the release.
			if(pressedItem >= 0)
			{
				backBtn.Click();
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			// Leaves the screen only when the release lands on the same item as the press, so
			// dragging off the button cancels the tap.
			if(pressedItem >= 0)
			{
				Vector2 mousePos = Utils.MapPoint(Input.mousePosition);
				Rect[] rects = new Rect[1];
				for(int i=0;i<rects.Length;i++)
				{
					rects[i] = backBtn.GetHitRect();
					rects[i].x += 5000;
				}
				int item = Utils.HitTest( mousePos, rects);
				
				if(item == pressedItem)
				{
					SoundManager.PlaySound ("button");
					LoadingScript.levelName = "cj";
					Application.LoadLevel("Loading");
				}
			}
			pressedItem = -1;
		}
		
	}
	
	/// <summary>
	/// Timeline after Start: at 1 s the glow animation starts and the particles spawn; at 1.8 s the
	/// side objects appear and the first title sprite drops, followed by the others at 2.0, 2.2 and
	/// 2.4 s. Each Move goes from the lifted position to 15 units lower, undoing Layout's offset,
	/// over 1 s with a bounce.
	/// </summary>
	IEnumerator StartEx()
	{
		yield return new WaitForSeconds(1f);
		AnimGlow();
		// The left particle spawns 10 units to the left of the left object; the right particle
		// spawns exactly on the right object.
		Instantiate(leftParticle,leftEvil.transform.position + new Vector3(-10,0,0),Quaternion.identity);
		Instantiate(rightParticle,rightEvil.transform.position,Quaternion.identity);
		yield return new WaitForSeconds(0.8f);
		leftEvil.SetActiveRecursively(true);
		rightEvil.SetActiveRecursively(true);
		charTongAnim.Move(characterTong.transform.localPosition,characterTong.transform.localPosition + new Vector3(0,-15,0),1f,EaseMotionEffect.Bounce,new Vector3(0,0.8f,0),WrapMode.Once);
		yield return new WaitForSeconds(0.2f);
		charGuanAnim.Move(characterGuan.transform.localPosition,characterGuan.transform.localPosition + new Vector3(0,-15,0),1f,EaseMotionEffect.Bounce,new Vector3(0,0.8f,0),WrapMode.Once);
		yield return new WaitForSeconds(0.2f);
		charLaAnim.Move(characterLa.transform.localPosition,characterLa.transform.localPosition + new Vector3(0,-15,0),1f,EaseMotionEffect.Bounce,new Vector3(0,0.8f,0),WrapMode.Once);
		yield return new WaitForSeconds(0.2f);
		charExAnim.Move(characterExclamation.transform.localPosition,characterExclamation.transform.localPosition + new Vector3(0,-15,0),1f,EaseMotionEffect.Bounce,new Vector3(0,0.8f,0),WrapMode.Once);
	}
	#endregion
}
