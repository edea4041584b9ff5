/*
 * Places its own object at the right edge of an orthographic camera's view and another object near
 * the bottom; ReturnFun opens the Loading scene with the level name cj.
 */
using UnityEngine;

public class ReturnBtn : MonoBehaviour {
	public Camera camera;
	public GameObject fps;
	// Use this for initialization
	void Start () {
		Layout();
	}
	void Layout(){
		float ratio = ((float)Screen.width / (float)Screen.height);
		float screenHeight = camera.orthographicSize;
		float screenWidth = ratio * screenHeight;
	
		Vector3 pos = gameObject.transform.position;
		pos.x = screenWidth;
		pos.y = screenHeight * 0.1f;
		gameObject.transform.position = pos;
		
		pos = fps.transform.position;
		pos.x = 1.197917f;
		pos.y = -screenHeight * 0.8f;
		fps.transform.position = pos;
	}
	
	void ReturnFun() {
		LoadingScript.levelName = "cj";
		Application.LoadLevel("Loading");
	}
}
