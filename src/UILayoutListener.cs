/*
 * Base listener for the layouts, in which every callback is an empty virtual method, so a subclass
 * overrides only the events it needs. Each layout passes itself as the first argument.
 */
using UnityEngine;

public class UILayoutListener : MonoBehaviour {
	public virtual void OnGridScrollBegin (Object c) {
	}

	public virtual void OnGridLayoutUpdated (Object c, Vector2[] coor) {
	}
	
	public virtual void OnGridScrollBarUpdated (Object c, bool showScrollBar, float scrollBarSize, float scrollBarScrollPos) {
	}
	
	public virtual void OnGridScrollToAlign (Object c) {
	}
	
	public virtual void OnGridItemPressed (Object c, int idx) {
	}

	public virtual void OnGridItemBeginDragged (Object c, int idx, Vector2 pos) {
	}

	public virtual void OnGridItemClicked (Object c, int idx) {
	}
	
	public virtual void OnDragItemOver (Object c, Vector2 pos) {
	}
	
	public virtual void OnDragItemRelease (Object c, Vector2 pos) {
	}
}
