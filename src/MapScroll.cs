/*
 * Drives a horizontally scrolling level map. Start fits the camera to the screen, fixes a 40-unit
 * scroll range from that position, finds the 15 green and 15 desert level markers and textures
 * each by its level status. Update turns the left mouse button into drags, flicks and taps. A drag
 * moves the camera within the range. On release, a fast flick measured by TouchGestureDetector
 * glides it further with iTween. A tap raycasts to a level star: it selects that star, or loads
 * its level if the star is already selected.
 */
using UnityEngine;

public class MapScroll : MonoBehaviour {
	public Camera camera;
	private Vector3 leftPosition;
	private Vector3 RightPosition;
	private bool scrollStart;
	private Vector3 pressedPos;
	private Vector3 scrollStartPos;
	private Vector3 scrollCurPos;
	private Vector3 cameraPos;
	private TouchGestureDetector gesture;
	private float screenWidth;
	private float screenHeight;
	private float ratio;
	private int levelPassed;
	private GameObject[] greenhills;
	private GameObject[] desertLs;
	public Texture redTex;
	public Texture startTex;
	public Texture graystarTex;
	public Texture playTex;
	private Texture2D lockTexture;
	private GameObject lastItem;
	private bool bFisrtClick;
	
	/// <summary>
	/// Layout subtracts this from the visible half-width to get the camera's starting x.
	/// </summary>
	private float initialX = 12.473523f;
	//屏幕坐标到世界坐标的转换因子
	private float KScreenToWorldRatio = 0.0182f;
	/// <summary>
	/// 相邻关卡之间的间距
	/// </summary>
	private float distance = 40;
	
	private GameLevelInfo[] levels;
	/// <summary>
	/// checkStatus fills this with the names of non-locked markers, such as "green1". It stays null
	/// when no level is open or Start returns early, and then no tap selects anything.
	/// </summary>
	private string[] clickableGoName;

	void Awake () {
		// Loaded in Awake so the level list is ready before Start calls checkStatus.
		levels = GameData.GetInstance().GetAllGameLevelInfos();
	}
	// Use this for initialization
	void Start () {
		Layout();
		// Read after Layout so the bounds start from the fitted camera position; the right bound
		// is 40 world units further right.
		leftPosition = camera.transform.localPosition;
		Debug.Log("leftPosition x = " + leftPosition.x);
		RightPosition = new Vector3 (leftPosition.x + 40f, leftPosition.y, leftPosition.z);
		gesture = GetComponent(typeof(TouchGestureDetector)) as TouchGestureDetector;
		
		levelPassed = GameState.level;
		// With no level passed, markers are neither found nor textured and clickableGoName stays
		// null, so taps do nothing.
		if (levelPassed < 1) {
			return;	
		}
		
		lockTexture = Resources.Load("lock_1") as Texture2D;
		greenhills = new GameObject[15];
		desertLs = new GameObject[15];
		// Markers are found by name, green1 to green15 and desert1 to desert15; checkStatus maps
		// level indices 0 to 14 to green and 15 to 29 to desert.
		for (int i = 0; i < 15; ++i) {
			string name = "green" + (i+1); 
			greenhills[i] = GameObject.Find(name);
			name = "desert" + (i+1);
			desertLs[i] = GameObject.Find(name);
		}

		checkStatus();
		lastItem = GameObject.FindGameObjectWithTag("Map");
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 curPos = Input.mousePosition; 
		if(Input.GetMouseButtonDown(0)) {
			scrollStart = false;
			
			// Converts the pixel position to world units from the screen centre; at 800 pixels
			// wide and 0.02 per pixel, x = 500 gives (500 - 400) * 0.02 = 2.
			pressedPos = new Vector3((curPos.x - Screen.width*0.5f)*KScreenToWorldRatio, (curPos.y - Screen.height*0.5f)*KScreenToWorldRatio, 0);
			
			Vector3 camPos = camera.transform.position;
			scrollStartPos = new Vector3(camPos.x, 0, 0);
			
			if(gesture != null) {
				gesture.ResetGesture(pressedPos);
			}
		}
		else if(Input.GetMouseButton(0)) {
			Vector3 curScreenPos = new Vector3((curPos.x - Screen.width*0.5f)*KScreenToWorldRatio, (curPos.y - Screen.height*0.5f)*KScreenToWorldRatio, 0);
			
			// Horizontal movement under 0.3 world units still counts as a tap on release.
			if(!scrollStart && Mathf.Abs(curScreenPos.x - pressedPos.x) >= 0.3f) {
				scrollStart = true;
			}
			
			if(scrollStart) {	
				// Camera x is the start x minus how far the finger has moved, so the map follows
				// the finger; start 0, pressed 2, now 3 gives 0 - 3 + 2 = -1 before clamping.
				scrollCurPos = ClampScrollPos(scrollStartPos - curScreenPos + pressedPos);
				Vector3 camPos = camera.transform.localPosition;
				Vector3 pos = new Vector3(scrollCurPos.x, camPos.y, camPos.z);
				camera.transform.position = pos;
				
				if(gesture != null) {
					gesture.RecordTouchPath(curScreenPos);
				}
			}
		}
		else if(Input.GetMouseButtonUp(0)) {
			if(scrollStart) {
				int dir = 0;
				float intense = 0;
				if(gesture != null) {
					Vector2 gestureIntence = gesture.GetFlyGestureIntense();
					intense = Mathf.Abs(gestureIntence.x);
					// Flick speed is in world units per second along the first drag axis; only
					// above 20 does the camera keep moving, opposite to the finger like the drag.
					if(Mathf.Abs(gestureIntence.x) > 20) {
						dir = gestureIntence.x > 0 ? -1 : 1;
					}
				}
				
				if(dir != 0) {			
					// Glides 8 units past the drag end, clamped to the range: with the left bound
					// at 0, 35 + 8 = 43 becomes 40.
					float endTo = scrollCurPos.x + 8f * dir;
					if(endTo < leftPosition.x) {
						endTo = leftPosition.x;	
					}else if(endTo > RightPosition.x){
						endTo = RightPosition.x;	
					}
					
					Vector3 camPos = camera.transform.localPosition;
					Vector3 pos = new Vector3(endTo, camPos.y, camPos.z);
					iTween.MoveTo (camera.gameObject, iTween.Hash ("x", endTo, "time", 0.5f, "delay", 0.0f));
				}
			} else {
				// No drag happened, so treat the release as a tap on whatever the ray hits.
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit)) {
					Debug.Log(hit.transform.name);
					
					// Only the StarGray child reacts; its parent's name names the level.
					if (hit.transform.name.Equals("StarGray")) {
						Debug.Log(hit.transform.parent.gameObject.name);
						string goName = hit.transform.parent.gameObject.name;
						bool bClickable = false;
						if(clickableGoName != null) {
							for(int i = 0; i < clickableGoName.Length; i++) {
								if(goName.Equals(clickableGoName[i])) {
									bClickable = true;	
								}
							}
						}
						if(bClickable) {
							// Choosing a different marker stops every iTween, restores the old
							// marker's status texture and scale, then gives the new one the play
							// texture and a looping punch-scale pulse.
							if(lastItem != null && !lastItem.transform.parent.gameObject.name.Equals(goName)) {
								iTween.Stop();
								Vector3 size = new Vector3(0.2858583f, 0.2858583f, 0.2858583f);
								if(lastItem.renderer) {
									GameLevelInfo levelInfo = null;
									if(lastItem.transform.parent.gameObject.name.StartsWith("green")) {
										// Substring strips the prefix to leave the 1-based number;
										// desert numbers add 15, so "desert3" gives index 3 - 1 +
										// 15 = 17.
										int index = int.Parse(lastItem.transform.parent.gameObject.name.Substring(5));
										levelInfo = GameData.GetInstance().GetGameLevelInfo(index-1);
									} else if(lastItem.transform.parent.gameObject.name.StartsWith("desert")) {
										int index = int.Parse(lastItem.transform.parent.gameObject.name.Substring(6));
										levelInfo = GameData.GetInstance().GetGameLevelInfo(index-1+15);
									}
									if(levelInfo.GetStatus() == 2) {
										lastItem.renderer.material.mainTexture = graystarTex;
									} else if (levelInfo.GetStatus() == 1) {
										lastItem.renderer.material.mainTexture = startTex;	
									}
									lastItem.transform.localScale = size;
								}
								hit.transform.gameObject.renderer.material.mainTexture = playTex;
								
								hit.transform.localScale = new Vector3(0.24f, 2.886035f, 0.24f);
								hit.transform.gameObject.renderer.material.mainTexture = playTex;
								
								iTween.PunchScale(hit.transform.gameObject, iTween.Hash("x", 0.3f, "z", 0.3f, "time", 1f, "looptype", iTween.LoopType.loop));
								
								lastItem = hit.transform.gameObject;
							} else {
								// Tapping the selected marker sets the current level, hands its
								// name to LoadingScript and opens the Loading scene.
								if(goName.StartsWith("green")) {
									int index = int.Parse(goName.Substring(5));
									GameData.GetInstance().SetCurLevelIndex(index-1);
									GameLevelInfo levelInfo = GameData.GetInstance().GetCurLevelInfo();
									string levelName = levelInfo.GetLevelName();
									Debug.Log("levelname = " + levelName);
									LoadingScript.levelName = levelName;
									Application.LoadLevel("Loading");
								} else if(goName.StartsWith("desert")) { 
									int index = int.Parse(goName.Substring(6));
									// Only desert taps set GameState.curLevel, to number + 15; for
									// "desert3" that is 18, while the level index is 17.
									GameState.curLevel = index+15;
									GameData.GetInstance().SetCurLevelIndex(index-1+15);
									GameLevelInfo levelInfo = GameData.GetInstance().GetCurLevelInfo();
									string levelName = levelInfo.GetLevelName();
									Debug.Log("levelname = " + levelName);
									LoadingScript.levelName = levelName;
									Application.LoadLevel("Loading");
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 布局摄像机
	/// </summary>
	void Layout(){
	    // orthographicSize is half the view height in world units; multiplying by the aspect ratio
	    // gives half the width, such as 5 * 1.333 = 6.667 at 1024 by 768.
	    screenHeight = camera.orthographicSize;
	    
	    ratio = ((float)Screen.width / (float)Screen.height);  
	    screenWidth = ratio * screenHeight;  
	    
	    Debug.Log("width = " + Screen.width + " height = " + Screen.height);
	    Debug.Log("screen height  = " + screenHeight + "screen width =" + screenWidth + " ratio = "+ ratio);	  
	    
	    //设置摄像机
	    float camPosX = screenWidth - initialX;
	    float camPosY = camera.transform.localPosition.y;
	    float camPosZ = camera.transform.localPosition.z;
	    camera.transform.localPosition = new Vector3(camPosX, camPosY, camPosZ);
		
		//设置关卡间的距离
		KScreenToWorldRatio = screenHeight * 2 / Screen.height;
		// Scales a 1005-pixel gap, based on a 768-pixel-wide screen, to the current width, then
		// converts it to world units.
		float levelDistance = 1005.0f * Screen.width/768;
		distance = levelDistance * KScreenToWorldRatio;
		Debug.Log("distance = " + distance);
	}
	
	/// <summary>
	/// Only x is clamped, between the left and right bounds set in Start; y and z pass through
	/// unchanged.
	/// </summary>
	Vector3 ClampScrollPos(Vector3 pos) {
		Vector3 leftBound = leftPosition;
		Vector3 rightBound = RightPosition;

		if(pos.x < leftBound.x) {
			return new Vector3(leftBound.x, pos.y, pos.z);
		} else if(pos.x > rightBound.x) {
			return new Vector3(rightBound.x, pos.y, pos.z);
		} else {
			return pos;
		}
	}
	
	/// <summary>
	/// Texture pass: status 2 shows the gray star and status 1 the start texture, and both count as
	/// clickable. Any other status shows the lock texture and shrinks the star. The last block then
	/// collects the clickable names in level order.
	/// </summary>
	void checkStatus() {
		Vector3 size = new Vector3(0.1302986f, 2.684584f, 0.142283f);
		int clickNum = 0;
		for(int i = 0; i < levels.Length; i++) {
			if(i > 14) {
				GameLevelInfo levelInfo = levels[i];
				if(levelInfo.GetStatus() == 2) {
					// Child 3 of each marker is its star, the object that taps hit and that is
					// re-textured.
					desertLs[i-15].transform.GetChild(3).gameObject.renderer.material.mainTexture = graystarTex;
					clickNum++;
				} else if(levelInfo.GetStatus() == 1) {
					desertLs[i-15].transform.GetChild(3).gameObject.renderer.material.mainTexture = startTex;
					clickNum++;
				} else {
					desertLs[i-15].transform.GetChild(3).gameObject.renderer.material.mainTexture = lockTexture;
					desertLs[i-15].transform.GetChild(3).gameObject.transform.localScale = size;
				}
			} else {
				GameLevelInfo levelInfo = levels[i];
				if(levelInfo.GetStatus() == 2) {
					greenhills[i].transform.GetChild(3).gameObject.renderer.material.mainTexture = graystarTex;
					clickNum++;
				} else if(levelInfo.GetStatus() == 1) {
					greenhills[i].transform.GetChild(3).gameObject.renderer.material.mainTexture = startTex;
					clickNum++;
				} else {
					greenhills[i].transform.GetChild(3).gameObject.renderer.material.mainTexture = lockTexture;
					greenhills[i].transform.GetChild(3).gameObject.transform.localScale = size;
				}
			}
		}
		//初始化可点击对象的name
		if(clickNum != 0) {
			int index = 0;
			clickableGoName = new string[clickNum];
			for(int i = 0; i < levels.Length; i++) {
				if(i < 15) {
					GameLevelInfo levelInfo = levels[i];
					if(levelInfo.GetStatus() != 0) {
						clickableGoName[index] = "green" + (i+1);
						index++;
					}
				} else {
					GameLevelInfo levelInfo = levels[i];
					if(levelInfo.GetStatus() != 0) {
						clickableGoName[index] = "desert" + ((i-15)+1);
						index++;
					}
				}
			}
		}
	}
	
	
}
