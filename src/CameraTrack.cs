using UnityEngine;

/// <summary>
/// The side-scrolling camera. It sits minDistance in front of its target along z, offsetWidth ahead
/// of it in the direction it runs, and never leaves cameraMoveLimit (world x/y of the camera's own
/// position). lowestPoint and highestPoint are the world y of the bottom and top of the view at
/// the target's depth.
/// </summary>
public class CameraTrack : MonoBehaviour
{
	public Transform target;
	public CameraAttribute cameraattribute = new CameraAttribute();
	
	public float lowestPoint;
	public float highestPoint;
	
	// How fast the camera closes on the point it tracks, per second.
	private float followSpeed = 5f;
	private Vector3 trackPos;
	private float lastTargetX;
	private float runDirection = 1f;
	private float shakeTime;
	
	void Start()
	{
		trackPos = transform.position;
		lastTargetX = target.position.x;
		cameraattribute.ResetPos();
	}
	
	void LateUpdate()
	{
		Vector3 targetPos = target.position;
		// The look-ahead turns with the way the target last moved along x.
		if (Mathf.Abs(targetPos.x - lastTargetX) > 0.001f)
		{
			runDirection = Mathf.Sign(targetPos.x - lastTargetX);
		}
		lastTargetX = targetPos.x;
		
		Rect limit = cameraattribute.cameraMoveLimit;
		Vector3 goal = new Vector3(
			Mathf.Clamp(targetPos.x + cameraattribute.offsetWidth * runDirection, limit.xMin, limit.xMax),
			Mathf.Clamp(targetPos.y, limit.yMin, limit.yMax),
			targetPos.z - cameraattribute.minDistance);
		
		if (cameraattribute.resetPos)
		{
			// ResetPos puts the camera straight onto its place.
			cameraattribute.resetPos = false;
			trackPos = goal;
		}
		else if (cameraattribute.normalTrack)
		{
			trackPos = Vector3.Lerp(trackPos, goal, Time.deltaTime * followSpeed);
		}
		else
		{
			trackPos = goal;
		}
		
		Vector3 pos = trackPos;
		if (shakeTime > 0)
		{
			shakeTime -= Time.deltaTime;
			pos = pos + Random.insideUnitSphere * 0.3f;
			pos.z = trackPos.z;
		}
		transform.position = pos;
		
		float halfHeight;
		if (camera.orthographic)
		{
			halfHeight = camera.orthographicSize;
		}
		else
		{
			halfHeight = (targetPos.z - pos.z) * (float)System.Math.Tan(camera.fieldOfView * 0.5f * System.Math.PI / 180.0);
		}
		lowestPoint = trackPos.y - halfHeight;
		highestPoint = trackPos.y + halfHeight;
	}
	
	/// <summary>
	/// A short shake when the player is hurt.
	/// </summary>
	public void ShowInjuredEffect()
	{
		shakeTime = 0.3f;
	}
}

/// <summary>
/// The tunable part of CameraTrack. Player lowers cameraMoveLimit.yMin with the ground ahead and
/// dies 10 units below it; ChangeCamDis zones change minDistance; flying widens offsetWidth.
/// </summary>
[System.Serializable]
public class CameraAttribute
{
	public float minDistance = 18f;
	public Rect cameraMoveLimit = new Rect(-10000f, -10000f, 20000f, 20000f);
	/// <summary>
	/// true: the camera eases after its target; false: it sits on its place every frame.
	/// </summary>
	public bool normalTrack = true;
	public float offsetWidth = 6f;
	
	internal bool resetPos;
	
	/// <summary>
	/// The camera jumps to its place on the next frame instead of easing there.
	/// </summary>
	public void ResetPos()
	{
		resetPos = true;
	}
}
