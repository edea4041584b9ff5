/*
 * Positions its own object near the top right of the camera view and the fps object at bottom
 * centre once at Start, as absolute coordinates from the orthographic size and screen aspect.
 */
using UnityEngine;

public class LayoutLevelBtn : MonoBehaviour {

	public Camera camera;
	public GameObject fps;
	// Use this for initialization
	void Start () {
		Layout ();
	}
	
	void Layout(){
		float ratio = (float)Screen.width / (float)Screen.height;
		
		float screenHeight = camera.orthographicSize;
		float screenWidth = ratio * screenHeight;
		
		Vector3 pos = this.gameObject.transform.position;
		
		pos.x = screenWidth * 0.9f;
		pos.y = screenHeight * 0.9f;
		
		this.gameObject.transform.position = pos;
		
		pos = fps.transform.position;
		pos.x = 0;
		pos.y = -screenHeight * 0.9f;
		fps.transform.position = pos;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
