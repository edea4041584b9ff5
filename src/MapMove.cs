/*
 * Pans a camera object along x between 0 and 45 with iTween moves while a single finger drags
 * horizontally, and snaps it back into that range once it leaves. Move tracks one touch through
 * its phases. Began stores the start point and the camera position. Moved locks a direction and
 * follows the finger. Ended reads the optional gesture detector's fling strength into
 * rotatingTarget. bComplete limits each snap-back tween to one start.
 */
using UnityEngine;

public class MapMove : MonoBehaviour {
    /// <summary>
    /// World units the camera moves per pixel of drag.
    /// </summary>
    const float draggingScaleFactor = 0.05f;
    const float rotatingScaleFactor = 0.05f;
    const float rotatingTimeFactor = 2.0f;
    const float minRotatingAngleX = 0.2f;
    const float rotatingBeginThreshold = 0.3f;   // 开始移动due临界距离（像素）

    bool touchBegin = false;
    int activeIdleIndex;
    GameObject[] idles;
    public GameObject camera;
    float rotatingTarget;
    int rotatingDir;
    Vector2 touchBeginPos;
    Vector3 rotatingBeginPos;
    public TouchGestureDetector gesture;
    public Vector3 originalLeftPoint;
    public Vector3 originalRightPoint;
    int dragSign;
    bool bComplete = false;


    void Start() {
		
    }

    void Awake() {
    }

    // Update is called once per frame
    void Update() {
        if (Input.touchCount == 1) {
            Move();
        }
        // While a finger is down, Move clears bComplete every frame, so this tween can restart
        // each frame. After release it fires only once.
        if(camera.transform.position.x < 0 && !bComplete) {
            iTween.MoveTo(camera, iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.easeInCubic));
            bComplete = true;
        }
        if(camera.transform.position.x > 45 && !bComplete) {
            iTween.MoveTo(camera, iTween.Hash("x", 45f, "time", 0.5f, "easetype", iTween.EaseType.easeInCubic));
            bComplete = true;
        }
    }

    void Move() {
        Touch touch = Input.touches[0];
        bComplete = false;
        touchBegin = true;
        if (Input.touches[0].phase == TouchPhase.Began) {
            Debug.Log("mouse began......");
            touchBegin = true;
			if (gesture != null) {
				gesture.ResetGesture(touch.position);
			}
			touchBeginPos = touch.position;
            rotatingDir = 0;
            rotatingTarget = 0;
            rotatingBeginPos = camera.transform.position;
        }
        else if (Input.touches[0].phase == TouchPhase.Moved && touchBegin) {
			Debug.Log("mouse drag......");
			Vector2 currentTouchPos = touch.position;
            // The direction locks once the finger has moved past the threshold: 1 for mostly
            // horizontal, 2 for mostly vertical. A vertical lock moves nothing.
            if (rotatingDir == 0) {
                if (Vector2.Distance(currentTouchPos, touchBeginPos) > rotatingBeginThreshold) {
                    rotatingDir = Mathf.Abs(currentTouchPos.x - touchBeginPos.x)
                                          > Mathf.Abs(currentTouchPos.y - touchBeginPos.y) ? 1 : 2;
                }
            }
            else if(rotatingDir == 1) {
                Vector3 targetPos = camera.transform.position;
                // The camera moves opposite to the finger, measured from the touch start. From x
                // 20, a 100 pixel drag to the right gives 20 − 100 × 0.05 = 15.
                targetPos.x = rotatingBeginPos.x - (currentTouchPos.x - touchBeginPos.x)
                    * draggingScaleFactor;
                if(targetPos.x < 0) {
                    targetPos.x = 0;
                }
                if(targetPos.x >45f) {
                    targetPos.x = 45f;
                }
                // Each Moved frame restarts a linear tween lasting minRotatingAngleX, which is 0.2
                // seconds.
                iTween.MoveTo(camera, iTween.Hash("x", targetPos.x, "time", minRotatingAngleX, "easetype", iTween.EaseType.linear));
            }
			
			if (gesture != null) {
				gesture.RecordTouchPath(currentTouchPos);
			}
			// Records the last drag direction; an x offset of zero counts as −1.
			dragSign = currentTouchPos.x - touchBeginPos.x > 0 ? 1 : -1;
        }
        else if (Input.touches[0].phase == TouchPhase.Ended ||
            Input.touches[0].phase == TouchPhase.Canceled){
			Debug.Log("mouse up......");
			if(rotatingDir == 1 && gesture != null)
			{
				Vector2 flyIntense = gesture.GetFlyGestureIntense();
				if(Mathf.Abs(flyIntense.x) > 15f)
				{
					// Only a fling stronger than 15 in x sets a target, which is then given the
					// sign of the last drag direction.
					rotatingTarget = flyIntense.x * rotatingScaleFactor;
				}
			}

            rotatingTarget = dragSign * Mathf.Abs(rotatingTarget);
            rotatingDir = 0;
			if (gesture != null) {
				gesture.Reset();
			}
			touchBegin = false;
        }
    }
}
