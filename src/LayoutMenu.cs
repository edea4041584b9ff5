/*
 * Arranges the main menu buttons from the camera's visible area, choosing a layout by whether
 * GameData reports any plays: with plays, continue shows above play and store; without, it is
 * hidden and play and store move up. Start slides the allComplete object to the camera's height
 * when every entry of GameState.levelComplete is true. Update raycasts on left-button release; a
 * hit on that object puts it back and opens a platform-specific page on Android or iPhone.
 */
using UnityEngine;

public class LayoutMenu : MonoBehaviour {

	private const int CONTINUE_ON = 0;
	private const int CONTINUE_OFF = 1;
	
	public GameObject continueBtn;
	public GameObject playBtn;
	public GameObject storeBtn;
	public GameObject infoBtn;
	public GameObject achieveBtn;
	public GameObject musicBtn;
	public GameObject aboutBackBtn;
	public GameObject aboutMask;
	public GameObject allComplete;
	
	public Camera camera;
	
	// Use this for initialization
	void Awake () {
		int playCount = GameData.GetInstance().GetPlayCount();
		
		Debug.Log("layout Menu awake playcount = "+playCount);
		
		// A play count of zero or less hides the continue button.
		if(playCount < 1){
			Layout(CONTINUE_OFF);
		}else{
			Layout(CONTINUE_ON);
		}
	}
	
	void Layout(int mode){
		float ratio = (float)Screen.width / (float)Screen.height;
		
		float screenHeight = camera.orthographicSize;
		float screenWidth = ratio * screenHeight;
		
		Vector3 pos = Vector3.zero;
		
		if(mode == CONTINUE_ON){
			pos = continueBtn.transform.position;
			// camera.x + screenWidth - 0.4 * screenWidth equals camera.x + 0.6 * screenWidth, e.g.
			// 5.33 right of centre when screenWidth is 8.89; all three right-column buttons share
			// it.
			pos.x = camera.transform.position.x + screenWidth - 0.4f*screenWidth;
			pos.y = camera.transform.position.y - 0.1f*screenHeight;
			continueBtn.transform.position = pos;
			continueBtn.renderer.enabled = true;
			
			pos = playBtn.transform.position;
			pos.x = camera.transform.position.x + screenWidth - 0.4f*screenWidth;
			pos.y = camera.transform.position.y - 0.4f*screenHeight;
			playBtn.transform.position = pos;
			playBtn.renderer.enabled = true;
			
			pos = storeBtn.transform.position;
			pos.x = camera.transform.position.x + screenWidth - 0.4f*screenWidth;
			pos.y = camera.transform.position.y - 0.7f*screenHeight;
			storeBtn.transform.position = pos;
			storeBtn.renderer.enabled = true;
			
		}else if(mode == CONTINUE_OFF){
			pos = continueBtn.transform.position;
			pos.x = camera.transform.position.x + screenWidth - 0.4f*screenWidth;
			pos.y = camera.transform.position.y - 0.1f*screenHeight;
			continueBtn.transform.position = pos;
			// Continue is still positioned but hidden, and play and store use offsets 0.3 and 0.6
			// instead of 0.4 and 0.7 to fill its slot.
			continueBtn.renderer.enabled = false;
			
			pos = playBtn.transform.position;
			pos.x = camera.transform.position.x + screenWidth - 0.4f*screenWidth;
			pos.y = camera.transform.position.y - 0.3f*screenHeight;
			playBtn.transform.position = pos;
			playBtn.renderer.enabled = true;
			
			pos = storeBtn.transform.position;
			pos.x = camera.transform.position.x + screenWidth - 0.4f*screenWidth;
			pos.y = camera.transform.position.y - 0.6f*screenHeight;
			storeBtn.transform.position = pos;
			storeBtn.renderer.enabled = true;
		}
		
		pos = achieveBtn.transform.position;
		pos.x = camera.transform.position.x - 0.75f * screenWidth;
		pos.y = camera.transform.position.y - 0.7f * screenHeight;
		achieveBtn.transform.position = pos;
		
		pos = musicBtn.transform.position;
		// musicBtn and infoBtn are chained 2.8 units apart from achieveBtn's new position, so
		// achieveBtn must be placed first.
		pos.x = achieveBtn.transform.position.x + 2.8f;
		pos.y = achieveBtn.transform.position.y;
		musicBtn.transform.position = pos;
		
		pos = infoBtn.transform.position;
		pos.x = musicBtn.transform.position.x + 2.8f ;
		pos.y = musicBtn.transform.position.y;
		infoBtn.transform.position = pos;
		
		pos = aboutBackBtn.transform.position;
		pos.x = camera.transform.position.x + 0.8f*screenWidth;
		pos.y = camera.transform.position.y - 0.75f*screenHeight;
		aboutBackBtn.transform.position = pos;
		
		Vector3 aboutMaskAngle = aboutMask.transform.eulerAngles;
		aboutMaskAngle.z = 90;
		
		aboutMask.transform.eulerAngles = aboutMaskAngle;
	}
	
	// Use this for initialization
	void Start () {
		bool allLevelComplete = true;
		// Any false entry clears the flag; an empty array counts as all complete.
		for(int i=0;i<GameState.levelComplete.Length;i++){
			if(!GameState.levelComplete[i]){
				allLevelComplete = false;
			}
		}
		if(allLevelComplete){
			// Only y is tweened, over one second after a one-second delay.
			iTween.MoveTo(allComplete,iTween.Hash("y",camera.transform.position.y,"time",1f,"delay",1f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonUp(0)){
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit)){
				// The match is by object name and needs the object to have a collider for the
				// raycast to hit.
				if(hit.transform.name.Equals("AllComplete")){
					// change mascot back
					Vector3 localPos = new Vector3(-3.745906f,20,-3.436392f);
					
					// Sets a fixed local position, undoing the move made in Start.
					allComplete.transform.localPosition = localPos;
			
					// Other platforms open nothing.
					if(Application.platform == RuntimePlatform.Android){
						Application.OpenURL("http://game-page.example/");
					}else if(Application.platform == RuntimePlatform.IPhonePlayer){
						Application.OpenURL("http://special-page.example/special.html");
					}
				}
			}
		}
	}
	
}
