/*
 * Tracks the tagged Player's world x between the "StartPoint" and "EndPointForProgress" tagged
 * objects and moves the indicator by the same fraction between the starPosInBar and endPosInBar
 * markers each frame. Start caches both world ends, the two bar ends' distance and the player
 * transform, so all these objects must exist by then. GetProgress turns the same fraction into a
 * whole percent.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
	//进度条总长度403
	const int barPixelW = 403;
	public GameObject land;
	public GameObject indicator;
	
	Vector3 startPosInWorld;
	Vector3 endPosInWorld;
	
	public GameObject starPosInBar;
	public GameObject endPosInBar;

	float screenWidth;
	float screenHeight;
	float ratio;
	
	float barWidth;
	
	public Camera camera;
	
	float widthInWorld;
	float widthInBar;
	
	Transform targetInWorld;
	
	// Use this for initialization
	void Start ()
	{
		GameObject startPoint = GameObject.FindGameObjectWithTag("StartPoint");
		GameObject endPoint = GameObject.FindGameObjectWithTag("EndPointForProgress");
		startPosInWorld = startPoint.transform.position;
		endPosInWorld = endPoint.transform.position;
		
		//orthographicSize 表示摄影机视角高度的一半，例如，视角高度为10个单位，则orthographicSize为5
		screenHeight = camera.orthographicSize * 2;
		ratio = (float)Screen.width / Screen.height;
		//自动匹配的场景宽度
		screenWidth = ratio * screenHeight;
		//根据进度条实际宽度和场景宽度的比率转换
		barWidth = barPixelW * screenWidth / Screen.width;
		
		widthInWorld = endPosInWorld.x - startPosInWorld.x;
		widthInBar = endPosInBar.transform.position.x - starPosInBar.transform.position.x;
		
		targetInWorld = GameObject.FindWithTag("Player").transform;
	}
	
	void OnDrawGizmos ()
	{
	}
	
	void Update ()
	{
		float complete = targetInWorld.transform.position.x - startPosInWorld.x;
		// Scales world distance into bar distance by the ratio of the two spans, e.g. widthInBar
		// 4, widthInWorld 200, complete 50 gives 1.0 bar units past the start marker.
		float complete_in_bar = widthInBar*complete / widthInWorld;
		float pos_x_in_bar = starPosInBar.transform.position.x + complete_in_bar;
		
		Vector3 pos = indicator.transform.position;
		
		pos.x = pos_x_in_bar;
		
		// Once the player passes the world end point the indicator is pinned 0.15 units short of
		// the end marker instead of running past it.
		if(targetInWorld.transform.position.x > endPosInWorld.x)
		{
			pos.x = endPosInBar.transform.position.x - 0.15f;
		}
		
		indicator.transform.position = pos;
	}
	
	public int GetProgress()
	{
		float complete = targetInWorld.transform.position.x - startPosInWorld.x;
		
		// Floors the percent and keeps it in 0..99, so 150 of 200 gives 75, a point behind the
		// start gives 0, and reaching the end never reports 100.
		return Mathf.Clamp(Mathf.FloorToInt(complete*100/widthInWorld), 0, 99); 
	}
}
