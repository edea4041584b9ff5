/*
 * Drives the in-game HUD: a countdown clock, gem and star counters, and a row of heart icons for
 * the player's life. Awake spawns three text meshes from the "score" resource, places the icons
 * from the camera's visible area and adds an AnimBody to the gem and star icons. Start puts each
 * text beside its icon and builds three full and three half hearts under lifePoint. Each frame
 * Update counts duration down, writes the whole seconds to GameState.gameTime and kills the player
 * at zero; otherwise it refreshes the counters from GameState and the hearts from Player.life,
 * calling Click on an icon whose count changed.
 */
using UnityEngine;

public class GameInfoMono : MonoBehaviour {
	public GameObject gemIcon;
	public GameObject ClockIcon;
	public GameObject starIcon;
	public GameObject lifePoint;
	public GameObject progressBar;
	public float duration;
	public int curTime;
	
	private GameObject timeScore;
	private GameObject starScore;
	private GameObject gemScore;
	private GameObject scorePrefab;
	
	private TextMesh timeMesh;
	private TextMesh starMesh;
	private TextMesh gemMesh;
	
	public GameObject bloodPrefab;
	public GameObject halfBloodPrefab;
	private GameObject[] bloodGos;
	private GameObject[] halfBloodGos;
	
	
	private Player player;
	public Camera camera;
	
	private GameObject gameGUI;
	private GameObject pauseGroup;
	
	private AnimBody starAnim;
	private AnimBody diamondAnim;
	/// <summary>
	/// Last counts shown; Start seeds them so counts already nonzero at load do not trigger Click
	/// on the first frame.
	/// </summary>
	private int preStarCount;
	private int preDiamondCount;
		
	void Awake () {
		duration = GameState.duration;
		
		bloodGos = new GameObject[3];
		halfBloodGos = new GameObject[3];
		
		scorePrefab = (GameObject)Resources.Load("score");
		
		// All three texts spawn at this object's position; Start moves them next to their icons
		// once layout has placed the icons.
		timeScore = (GameObject)Instantiate(scorePrefab,transform.position,Quaternion.identity);
		starScore = (GameObject)Instantiate(scorePrefab,transform.position,Quaternion.identity);
		gemScore = (GameObject)Instantiate(scorePrefab,transform.position,Quaternion.identity);
		
		timeMesh = timeScore.GetComponent<TextMesh>();
		starMesh = starScore.GetComponent<TextMesh>();
		gemMesh = gemScore.GetComponent<TextMesh>();
		
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
		
		layout();
		GameObject fps = (GameObject)Instantiate(Resources.Load("FPS"));
		
		GameData.GetInstance().Save(null);
		
		diamondAnim = gemIcon.AddComponent<AnimBody>();
		starAnim = starIcon.AddComponent<AnimBody>();
		
	}
	
	void Start () {
		GameState.gameTime = 0;
		gemScore.transform.position = gemIcon.transform.position + new Vector3(1.2f,0.4f,0);
		timeScore.transform.position = ClockIcon.transform.position + new Vector3(1.2f,0.5f,0);
		starScore.transform.position = starIcon.transform.position + new Vector3(1.2f,0.5f,0);
		
		for(int i=0;i<bloodGos.Length;i++){
			bloodGos[i] = (GameObject)Instantiate(bloodPrefab);
			if(i ==0){
				bloodGos[i].transform.position = lifePoint.transform.position;
			}
			else{
				// Each heart sits 1.4 units right of the previous one, e.g. lifePoint at x = -10
				// gives -10, -8.6 and -7.2.
				bloodGos[i].transform.position = bloodGos[i-1].transform.position + new Vector3(1.4f,0,0);
			}
			bloodGos[i].transform.parent = lifePoint.transform;
		}
		
		for(int i=0;i<halfBloodGos.Length;i++){
			halfBloodGos[i] = (GameObject)Instantiate(halfBloodPrefab);
			if(i == 0){
				halfBloodGos[i].transform.position = lifePoint.transform.position;
				// Half hearts start hidden; Update decides which one, if any, to show.
				halfBloodGos[i].renderer.enabled = false;
			}
			else{
				halfBloodGos[i].transform.position = halfBloodGos[i-1].transform.position + new Vector3(1.4f,0,0);
				halfBloodGos[i].renderer.enabled = false;
			}
			halfBloodGos[i].transform.parent = lifePoint.transform;
		}
		
		preStarCount = GameState.starCount;
		preDiamondCount = GameState.gemCount;
	}
	
	void layout(){
		// layout: progressbar position
		float ratio = (float)Screen.width / Screen.height;
		float halfHeight = camera.orthographicSize;
		float halfWidth = ratio * halfHeight;
		float offset = halfWidth * 0.15f;
			
		Vector3 scale = progressBar.transform.GetChild(0).localScale;
		scale.x = ratio;
		progressBar.transform.GetChild(0).localScale = scale*0.7f;
		
		Vector3 pos = progressBar.transform.position;
		pos.x = camera.transform.position.x;
		progressBar.transform.position = pos;
		
		pos = lifePoint.transform.position;
		pos.x = camera.transform.position.x - halfWidth*0.9f;
		lifePoint.transform.position = pos;
		
		pos = ClockIcon.transform.position;
		pos.x = camera.transform.position.x - halfWidth*0.9f;
		ClockIcon.transform.position = pos;
		
		pos = gemIcon.transform.position;
		pos.x = camera.transform.position.x+halfWidth*0.45f;
		gemIcon.transform.position = pos;
		
		pos = starIcon.transform.position;
		pos.x = camera.transform.position.x+halfWidth*0.45f;
		starIcon.transform.position = pos;
		
	}
	
	void Update () {

		// The cast truncates and reads duration before this frame's subtraction, so 2.7 shows 2.
		curTime = (int)duration;
		duration -= Time.deltaTime;
		GameState.gameTime = curTime;
		
		if(curTime>=0){
			timeMesh.text = curTime.ToString();
		}
		
		
		// With time up and the level not over, PlayerDead runs once thanks to the isDead check,
		// and the early return freezes counters and hearts.
		if(curTime <= 0 && !player.CurLevelIsOver()){
			if(!player.isDead){
				player.PlayerDead();
			}
			return;
		}
		
		gemMesh.text = GameState.gemCount.ToString();
		if(GameState.gemCount != preDiamondCount){
			diamondAnim.Click();
			preDiamondCount = GameState.gemCount;
		}
		starMesh.text = GameState.starCount.ToString();
		if(GameState.starCount != preStarCount){
			starAnim.Click();
			preStarCount = GameState.starCount;
		}
		
		// life counts half hearts: life 5 gives 2 full and a remainder of 1, so hearts 0 and 1
		// show full and heart 2 shows half; any value of 6 or more shows three full hearts.
		int fullBlood = player.life / 2;
		int halfBlood = player.life % 2;
		bool hasHalf = false;
		if(halfBlood != 0){
			hasHalf = true;
		}
		
		for(int i = 0;i<bloodGos.Length;i++){
			if(i<fullBlood){
				bloodGos[i].renderer.enabled = true;
				halfBloodGos[i].renderer.enabled = false;
			}else if(i ==fullBlood && hasHalf){
				bloodGos[i].renderer.enabled = false;
				halfBloodGos[i].renderer.enabled = true;
			}else{
				bloodGos[i].renderer.enabled = false;
				halfBloodGos[i].renderer.enabled = false;
			}
		}
	}
}
