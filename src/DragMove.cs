/*
 * Pans an orthographic camera along x with one-finger drags, keeps some inertia after the finger
 * stops moving, and eases the camera back inside the band between originalLeftPoint.x and
 * originalRightPoint.x. Start shifts the camera by the screen aspect first and then records that
 * position as the left bound. originalRightPoint is not assigned in this class. Update reads touch
 * 0 each frame. maxX carries the drag speed between frames, and xVelocity carries the SmoothDamp
 * state.
 */
using UnityEngine;

public class DragMove : MonoBehaviour
{
	public Camera camera;
	private float touchDeltaPositionX;
	private float touchDeltaPositionY;
	private float maxX = 0.0f;
	private float maxY = 0.0f;
	private float targetX;
	private float targetY;
	private float newPositionX;
	private float newPositionY;
	private float xVelocity = 0.0f;
	public Vector3 originalLeftPoint ;
	public Vector3 originalRightPoint ;
    float screenWidth;
    float screenHeight;
    float ratio;
    float initialX = 12.473523f;


	void Start ()
	{
		Layout();
		// Runs after Layout, so the left bound is the shifted position and not the scene position.
		originalLeftPoint = camera.transform.position;
	}

	void Layout() {
        screenHeight = camera.orthographicSize;
        ratio = (float)Screen.width / (float)Screen.height;
        // screenWidth is the visible half width. For orthographicSize 10 on 1920x1080, ratio ≈
        // 1.778 and screenWidth ≈ 17.78, so newX ≈ 17.78 − 12.47 = 5.31.
        screenWidth = ratio * screenHeight;

        Debug.Log("width = " + Screen.width + " height = " + Screen.height);
        Debug.Log("screen height  = " + screenHeight + "screen width =" + screenWidth + " ratio = " + ratio);
        var newX = screenWidth - initialX;
        var newY = camera.transform.localPosition.y;
        var newZ = camera.transform.localPosition.z;

        camera.transform.localPosition = new Vector3(newX, newY, newZ);
    }

	void Update ()
	{
		if(Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			touchDeltaPositionX = Input.GetTouch(0).deltaPosition.x;
			touchDeltaPositionY = Input.GetTouch(0).deltaPosition.y;
			// maxX keeps the largest absolute delta seen since the last reset. Mathf.Abs lets a
			// negative value left from the previous frame be replaced.
			maxX = Mathf.Max(maxX, Mathf.Abs(touchDeltaPositionX));
			maxY = Mathf.Max(maxY, Mathf.Abs(touchDeltaPositionY));

			if(touchDeltaPositionX < 0)
			{
				// Gives the speed the sign of this frame's drag, so the camera moves opposite to
				// the finger.
				maxX = -maxX;
			}

			float newX = camera.transform.position.x + -maxX * Time.deltaTime;
			if(newX >= originalLeftPoint.x && newX <= originalRightPoint.x)
			{
				camera.transform.Translate(-maxX * Time.deltaTime*0.5f, 0, 0 );
			}
			else
			{
				// Outside the band the speed is cleared and the camera eases to the nearest bound.
				// xVelocity persists between calls, as SmoothDamp requires.
				maxY = 0f;
				maxX = 0f;
				targetX = camera.transform.position.x;
				if( camera.transform.position.x > originalRightPoint.x)
				{
					targetX = originalRightPoint.x;
				}

				if( camera.transform.position.x < originalLeftPoint.x)
				{
					targetX = originalLeftPoint.x;
				}
				newPositionX = Mathf.SmoothDamp(camera.transform.position.x, targetX, ref xVelocity, 0.05f);
				camera.transform.position = new Vector3(newPositionX, camera.transform.position.y, camera.transform.position.z);
			} 
		}
		else
		{
			if(camera.transform.position.x >= originalLeftPoint.x && camera.transform.position.x <= originalRightPoint.x)
			{
				if (!Mathf.Approximately (maxX, 0.0f)) {
					// Inertia decays by 0.6 per frame, not per second, so a speed of 3 stops after
					// five frames.
					maxX = Mathf.MoveTowards(maxX, 0.0f,0.6f);
				}
				float newX =camera.transform.position.x + -maxX * Time.deltaTime;
				if(newX >= originalLeftPoint.x && newX <= originalRightPoint.x)
				{
					camera.transform.Translate(-maxX * Time.deltaTime*0.5f, 0, 0 );
				}
			}
			else
			{
				maxY = 0f;
				maxX = 0f;
				targetX = camera.transform.position.x;
				if( camera.transform.position.x > originalRightPoint.x)
				{
					targetX = originalRightPoint.x;
				}
				
				if( camera.transform.position.x < originalLeftPoint.x)
				{
					targetX = originalLeftPoint.x;
				}
				newPositionX = Mathf.SmoothDamp(camera.transform.position.x, targetX, ref xVelocity, 0.05f);
				camera.transform.position = new Vector3(newPositionX, camera.transform.position.y, camera.transform.position.z);
			}
		}


	}
}
