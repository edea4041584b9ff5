using UnityEngine;

public class LayoutMono : MonoBehaviour {
	// all gameObject calculate by camera 's orthographic value and open resulution
	public Camera camera;
	
	public GameObject leftupPart;
	public GameObject rightupPart;
	
	public GameObject pauseBtn;
	public GameObject pauselayer;
	
	public GameObject arrowPart;
	public GameObject jumpBtn;
	
	private float screenwidth;
	private float screenheight;
	private float ratio;
	
	void Awake(){
		Layout();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	private void Layout(){
		// calcute screenwitdh and screenheight
		screenheight = camera.orthographicSize;
		ratio = (float)Screen.width / (float)Screen.height;
		screenwidth = ratio * screenheight;
		
		// pause btn layout
		float temp_x = screenwidth - 2f; 
		float temp_y = screenheight - 1.5f;
		float temp_z = pauseBtn.transform.localPosition.z;
		
		pauseBtn.transform.localPosition = new Vector3(temp_x,temp_y,temp_z);
		
		
		// left parts layout
		// 10f to make sure it can be layout left far
		temp_x = - screenwidth + 3f - 10f;
		temp_y = screenheight - 2.5f;
		temp_z = leftupPart.transform.localPosition.z;
		
		leftupPart.transform.localPosition = new Vector3(temp_x,temp_y,temp_z);
		
		// right parts layout
		temp_x = screenwidth - 2f + 10f;
		temp_y = screenheight - 2.5f;
		temp_z = rightupPart.transform.localPosition.z;
		
		rightupPart.transform.localPosition = new Vector3(temp_x,temp_y,temp_z);
		
		// pause layer layout
		temp_x = -3.5f;
		temp_y = 20.5f;
		temp_z = pauselayer.transform.localPosition.z;
		
		pauselayer.transform.localPosition = new Vector3(temp_x,temp_y,temp_z);
		
		// layout arrowpart
		Vector3 pos = arrowPart.transform.position;
		pos.x = camera.transform.position.x - screenwidth*0.7f;
		arrowPart.transform.position = pos;
		
		// layout jumpbutton
		pos = jumpBtn.transform.position;
		pos.x = camera.transform.position.x + screenwidth*0.7f;
		jumpBtn.transform.position = pos;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
