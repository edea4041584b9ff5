using UnityEngine;

[RequireComponent(typeof(MyInput))]
public class GameGizmos : MonoBehaviour {

	public CameraTrack cameraTrack;

	public GameObject player;
	public float triggerDistance = 10;
	void Awake()
	{
	}
	// Use this for initialization
	void Start ()
	{
	}
	void OnDrawGizmosSelected()
	{
		// Renames this object in the editor whenever it is selected, so the name always reads
		// "InputandGizmos" after a selection.
		if(transform.name !="InputandGizmos")
		{
			transform.name = "InputandGizmos";
		}

	}

	void OnDrawGizmos () {
		// Both references must be set, or nothing is drawn; cameraattribute is not checked here.
		if(cameraTrack != null && cameraTrack.target != null)
			DrawCameraZone(cameraTrack.cameraattribute.cameraMoveLimit,cameraTrack.target.position.z);
	}

	// Draw the rectangle zone where the camera can move
	void DrawCameraZone(Rect rect,float posz)
	{
		Gizmos.color = Color.green;
		Gizmos.DrawLine(new Vector3(rect.xMin, rect.yMin , posz),new Vector3(rect.xMax,rect.yMin,posz));
		Gizmos.DrawLine(new Vector3(rect.xMin, rect.yMin , posz),new Vector3(rect.xMin,rect.yMax,posz));
		Gizmos.DrawLine(new Vector3(rect.xMax, rect.yMin, posz),new Vector3(rect.xMax,rect.yMax,posz));
		Gizmos.DrawLine(new Vector3(rect.xMin, rect.yMax, posz),new Vector3(rect.xMax,rect.yMax,posz));
	}

	// Draw the horizontal line that the platform will use to generate the platform
	void DrawPlatformZone(Vector3 origin,float distance,float posz)
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(origin,origin + new Vector3(distance,0,0));
	}


}
