using UnityEngine;

public class LayoutLevelBtn : MonoBehaviour {

	public Camera camera;
	public GameObject fps;
	// Use this for initialization
	void Start () {
		Layout ();
	}
	
	/// <summary>
	/// Places this object near the top right corner and the fps display at the bottom centre, both
	/// at 90% of the visible half extent.
	/// </summary>
	void Layout(){
		float ratio = (float)Screen.width / (float)Screen.height;
		
		float screenHeight = camera.orthographicSize;
		float screenWidth = ratio * screenHeight;
		
		Vector3 temp = this.gameObject.transform.position;
		
		// Uses world coordinates from the origin, so this assumes the camera is centred at x and y
		// zero.
		temp.x = screenWidth * 0.9f;
		temp.y = screenHeight * 0.9f;
		
		this.gameObject.transform.position = temp;
		
		temp = fps.transform.position;
		temp.x = 0;
		temp.y = -screenHeight * 0.9f;
		fps.transform.position = temp;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
