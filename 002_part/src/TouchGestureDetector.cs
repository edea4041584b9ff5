using UnityEngine;
using System.Collections;

/// <summary>
/// Records per-frame movement after a press so a release can tell a quick flick from a slow drag.
/// </summary>
public class TouchGestureDetector : MonoBehaviour {
	
	#region MonoBehavior Implementation
	private void Awake () {
		touchGesturePath = new ArrayList ();
	}
	
	#endregion
	
	#region Public Methods
	public void Reset () {
		touchGesturePath.Clear ();
		touchMoveBeginDir = Vector2.zero;
		touchBegin = false;
	}

	public void ResetGesture (Vector2 touchBeginPos) {
		Reset ();
		this.touchBeginPos = touchBeginPos;
		touchMoveCurPos = touchBeginPos;
		touchBegin = true;
	}
	
	public void RecordTouchPath (Vector2 curPos) {
		if (!touchBegin) return;
		
		if (touchGesturePath.Count == 0) {
			Vector2 touchDist = curPos - touchBeginPos;
			// To determine the gesture, we need a minimum touch move.
			if (touchDist.magnitude >= touchMoveThreshold) {
				// The dominant axis of the first significant movement fixes the gesture direction
				// for the rest of the touch.
				touchMoveBeginDir = (Mathf.Abs (touchDist.x) >= Mathf.Abs (touchDist.y)) ?
					new Vector2 (touchDist.x > 0 ? 1 : -1, 0) : new Vector2 (0, touchDist.y > 0 ? 1 : -1);
				touchGesturePath.Add (touchDist);
				touchMoveCurPos = curPos;
			}
		} else {
			touchGesturePath.Add (curPos - touchMoveCurPos);
			// Holds at most 8 steps, so only the newest movement counts.
			if (touchGesturePath.Count > KTouchGestureMaxItem) touchGesturePath.RemoveAt (0);
			touchMoveCurPos = curPos;
		}
	}
	
	public Vector2 GetFlyGestureIntense () {
		// Returns zero when no touch is active or the movement never passed touchMoveThreshold.
		if (!touchBegin || touchMoveBeginDir == Vector2.zero)
			return Vector2.zero;
		
		float averDist = 0.0f;
		bool flyGesture = true;
		int count = touchGesturePath.Count;
		if (count > 0) {
			float	moveDist = 0;
			for (int i = 0; i < count; i++) {
				Vector2 aPath = (Vector2) touchGesturePath[i];
				moveDist +=	(touchMoveBeginDir.x != 0 ? Mathf.Abs (aPath.x) : Mathf.Abs (aPath.y));
			}
			averDist = moveDist / count;
			if (count >= 2) {
				Vector2 curPath = (Vector2) touchGesturePath[count - 1];
				Vector2 lastPath = (Vector2) touchGesturePath[count - 2];
				float curDist = touchMoveBeginDir.x != 0 ? curPath.x : curPath.y;
				float lastDist = touchMoveBeginDir.x != 0 ? lastPath.x : lastPath.y;
				// Two last steps both below 60% of the average mean the motion slowed before
				// release, so it is not a flick.
				if (Mathf.Abs (curDist) < Mathf.Abs (averDist * 0.6f) &&
					Mathf.Abs (lastDist) < Mathf.Abs (averDist * 0.6f)) {
					flyGesture = false;
				}
			}
		}
		
		// Only the magnitude of the average step is used, along the initial direction, and it is
		// divided by the current frame time to give a speed.
		return flyGesture ? touchMoveBeginDir * averDist / Time.deltaTime : Vector2.zero;
	}
	#endregion

	#region Private Constants And Variables
	private const int KTouchGestureMaxItem = 8;
	
	private const float touchMoveThreshold = 0.4f;

	private ArrayList	touchGesturePath;
	
	// Touch variables.
	private Vector2 touchBeginPos;
	private Vector2 touchMoveBeginDir;
	private Vector2 touchMoveCurPos;
	private bool	touchBegin;
	#endregion
}
