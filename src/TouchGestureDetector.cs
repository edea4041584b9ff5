/*
 * Records a drag as a rolling list of frame-to-frame movement deltas and turns it into a flick
 * velocity at release. Call ResetGesture on press, RecordTouchPath each frame while held, and
 * GetFlyGestureIntense on release. The first delta past 0.4 units fixes the main axis, and only
 * the last eight deltas are kept.
 */
using UnityEngine;
using System.Collections;

public class TouchGestureDetector : MonoBehaviour {	
	private const int KTouchGestureMaxItem = 8;
	private const float touchMoveThreshold = 0.4f;
	
	private ArrayList touchGesturePath;
	private Vector2 touchBeginPos;
	private Vector2 touchMoveBeginDir;
	private Vector2 touchMoveCurPos;
	private bool touchBegin;
	
	void Awake() {
		touchGesturePath = new ArrayList();
	}
	
	public void Reset() {
		touchGesturePath.Clear();
		touchMoveBeginDir = Vector2.zero;
		
		touchBegin = false;
	}
	
	public void ResetGesture(Vector2 touchBeginPos) {
		Reset();
		
		this.touchBeginPos = touchBeginPos;
		touchMoveCurPos = touchBeginPos;
		
		touchBegin = true;
	}
	
	public void RecordTouchPath(Vector2 curPos) {
		if(!touchBegin) {
			return;
		}
		
		if(touchGesturePath.Count == 0) {
			Vector2 moveDelta = curPos - touchBeginPos;
			if(moveDelta.magnitude >= touchMoveThreshold) {
				// Picks the dominant axis and its sign; a tie goes to x.
				touchMoveBeginDir = Mathf.Abs(moveDelta.x) >= Mathf.Abs(moveDelta.y) ? new Vector2(moveDelta.x > 0 ? 1.0f : -1.0f, 0) : new Vector2(0, moveDelta.y > 0 ? 1.0f : -1.0f);
				touchGesturePath.Add(moveDelta);
				touchMoveCurPos = curPos;
			}
		} else {
			touchGesturePath.Add(curPos - touchMoveCurPos);
			// Dropping the oldest entry keeps the velocity based on the last moments of the drag.
			if(touchGesturePath.Count > KTouchGestureMaxItem) {
				touchGesturePath.RemoveAt(0);
			}
			
			touchMoveCurPos = curPos;
		}
	}
	
	public Vector2 GetFlyGestureIntense() {
		if(!touchBegin || touchMoveBeginDir == Vector2.zero) {
			return Vector2.zero;
		}
		
		float intense = 0;
		bool keptMoving = true;
		
		int itemCount = touchGesturePath.Count;
		if(itemCount > 0) {
			float moveDeltaAcc = 0;
			for(int index = 0; index < itemCount; index++) {
				Vector2 touchMoveDelta = (Vector2)touchGesturePath[index];
				moveDeltaAcc += touchMoveBeginDir.x != 0 ? Mathf.Abs(touchMoveDelta.x) : Mathf.Abs(touchMoveDelta.y);
			}
			
			// Mean absolute movement along the main axis per frame; dividing by Time.deltaTime at
			// return gives units per second, so 0.5 per frame at 0.02 seconds is 25.
			intense = moveDeltaAcc / itemCount;
			
			if(itemCount >= 2) {
				Vector2 lastDelta = (Vector2)touchGesturePath[itemCount - 1];
				Vector2 lastDeltaSec = (Vector2)touchGesturePath[itemCount - 2];
				
				float lastDeltaVal = touchMoveBeginDir.x != 0 ? lastDelta.x : lastDelta.y;
				float lastDeltaValSec = touchMoveBeginDir.x != 0 ? lastDeltaSec.x : lastDeltaSec.y;
				
				// If both of the last two deltas fall below 60% of the mean, the finger paused
				// before release, so no flick is reported.
				if(Mathf.Abs(lastDeltaVal) < Mathf.Abs(intense * 0.6f) && Mathf.Abs(lastDeltaValSec) < Mathf.Abs(intense * 0.6f)) {
					keptMoving = false;
				}
			}
		}
		
		return keptMoving ? (touchMoveBeginDir * intense / Time.deltaTime) : Vector2.zero;//如果在中间位置停顿，视为无滑动
	}
}
