/*
 * Tracks one mouse drag that begins with an outside call to StartDrag and reports each position to
 * a listener. While a drag is active, Update polls mouse button 0 every frame. Holding the button
 * reports the current position, relative to the transform, as drag-over. Releasing it reports the
 * final position as drag-release, then Reset ends the drag. OnDrawGizmos outlines the current drag
 * point in the editor.
 */
using UnityEngine;

public class DragAndDropLayout : MonoBehaviour {
	
	#region MonoBehavior Implementation

	/// <summary>
	/// Draws a red 2 by 2 square around dragPos, adding the transform position back to turn the
	/// local point into world space; nothing is drawn between drags.
	/// </summary>
	private void OnDrawGizmos () {
		// Begin draw components.
		if (dragBegin) {
		Gizmos.color = new Color (1f, 0f, 0f, 1f);
		float wheelSize = 2f;
		Vector2 wheelPos = dragPos + (Vector2) transform.position;
		Rect wheelRect = new Rect (wheelPos.x - wheelSize * 0.5f, wheelPos.y - wheelSize * 0.5f, wheelSize, wheelSize);
		Gizmos.DrawLine (new Vector2 (wheelRect.x, wheelRect.y), new Vector2 (wheelRect.x, wheelRect.y + wheelRect.height));
		Gizmos.DrawLine (new Vector2 (wheelRect.x + wheelRect.width, wheelRect.y), new Vector2 (wheelRect.x + wheelRect.width, wheelRect.y + wheelRect.height));
		Gizmos.DrawLine (new Vector2 (wheelRect.x, wheelRect.y), new Vector2 (wheelRect.x + wheelRect.width, wheelRect.y));
		Gizmos.DrawLine (new Vector2 (wheelRect.x, wheelRect.y + wheelRect.height), new Vector2 (wheelRect.x + wheelRect.width, wheelRect.y + wheelRect.height));
		}
	}

	private void Awake () {
		// Clears the drag state, so no drag is active until StartDrag runs.
		Reset ();
	}
	
	private void Update () {
		if (dragBegin) {
			if (Input.GetMouseButton (0)) {
			Vector2 touchPos = Utils.MapPoint ((Vector2) Input.mousePosition);
			// Subtracting the transform position makes dragPos local: a mapped point (5,3) with
			// the object at (2,1) gives (3,2).
			dragPos = touchPos - (Vector2) transform.position;
			
			NotifyDragOver (dragPos);
			} else if (Input.GetMouseButtonUp (0)) {
			Vector2 touchPos = Utils.MapPoint ((Vector2) Input.mousePosition);
			
			NotifyDragRelease (touchPos - (Vector2) transform.position);
			
			// Reset comes after the release notification, so later frames skip polling until
			// StartDrag is called again.
			Reset ();
			}
		}
	}
	
	#endregion
	
	#region Public Methods
	
	public void SetListener (UILayoutListener listener) {
		this.listener = listener;
	}

	public void StartDrag (Vector2 dragBeginPos) {
		// The start position goes to the listener exactly as given, with no transform offset
		// removed.
		this.dragBeginPos = dragBeginPos;
		dragBegin = true;
		NotifyDragOver (dragBeginPos);
	}
	#endregion

	private void Reset () {
		dragBegin = false;
		dragBeginPos = Vector2.zero;
		dragPos = Vector2.zero;
	}

	private void NotifyDragOver (Vector2 pos) {
		if (listener != null) listener.OnDragItemOver (this, pos);
	}
	
	private void NotifyDragRelease (Vector2 pos) {
		if (listener != null) listener.OnDragItemRelease (this, pos);
	}

	private UILayoutListener	listener;
	
	// Transient state.
	// Drag info.
	private Vector2 dragBeginPos;
	private Vector2 dragPos;
	private bool dragBegin;
}
