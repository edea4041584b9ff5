/*
 * Lays out a grid of row by col cells that extends right and down from gridTL, relative to the
 * transform. It lets the user press, click and drag items, and drag-scroll the grid along one
 * axis, then snaps the scroll to whole cells. Init must run first, and SetScrollVar comes before
 * SetScrollBarVar because the bar uses scrollH. Update polls mouse button 0: a press hit-tests the
 * visible view, holding the button drives the scroll and item-drag thresholds, and releasing it
 * either starts an animated realignment or reports a click. scrollPos is the shared offset that
 * every position calculation adds, and the listener receives each change.
 */
using UnityEngine;

public class ScrollGridLayout : MonoBehaviour {
	
	#region MonoBehavior Implementation


	/// <summary>
	/// Outlines each cell in cyan at its scrolled position; rows run downward, so a cell's bottom
	/// edge is originGrid.y minus one cell height minus y row pitches.
	/// </summary>
	private void OnDrawGizmos () {
		// Begin draw components.
		Gizmos.color = new Color (0f, 1f, 1f, 1f);
		Vector2 originGrid = gridTL + scrollPos + (Vector2) transform.position;
		for (int y = 0; y < row; y++) {
			for (int x = 0; x < col; x++) {
			Rect curGrid = new Rect (
				originGrid.x + x * (gridWidth + gridSpacingH),
				originGrid.y - gridHeight - y *	(gridHeight + gridSpacingV),
				gridWidth, gridHeight);
			
			Gizmos.DrawLine (new Vector2 (curGrid.x, curGrid.y), new Vector2 (curGrid.x, curGrid.y + curGrid.height));
			Gizmos.DrawLine (new Vector2 (curGrid.x + curGrid.width, curGrid.y), new Vector2 (curGrid.x + curGrid.width, curGrid.y + curGrid.height));
			Gizmos.DrawLine (new Vector2 (curGrid.x, curGrid.y), new Vector2 (curGrid.x + curGrid.width, curGrid.y));
			Gizmos.DrawLine (new Vector2 (curGrid.x, curGrid.y + curGrid.height), new Vector2 (curGrid.x + curGrid.width, curGrid.y + curGrid.height));
			}
		}
		
		if (scrollBar) {
			Gizmos.DrawLine (
			new Vector2 (transform.position.x + 9, transform.position.y + scrollBarScrollPos),
			new Vector2 (transform.position.x + 9, transform.position.y + scrollBarScrollPos - scrollBarSize));
		}
	}

	private void Awake () {
		// Cached components, improve performance
		gesture = GetComponent (typeof (TouchGestureDetector)) as TouchGestureDetector;
	}
	
	private void Update () {
		// Disabling touch skips only input handling; the alignment tween and scroll bar below
		// still update.
		if (touchActionEnabled) {
			if (Input.GetMouseButtonDown (0)) {
			// Touch begin.pressed
			float viewWidth = CalItemSize (vcol, gridWidth, gridSpacingH);
			float viewHeight = CalItemSize (vrow, gridHeight, gridSpacingV);
			Rect viewRect = new Rect (
				transform.position.x + gridTL.x, transform.position.y + gridTL.y - viewHeight,
				viewWidth, viewHeight);
			Vector2 touchPos = Utils.MapPoint (Input.mousePosition);
			
			if (viewRect.Contains (touchPos)) {
				// Touch within the containing rect, mark as pressed.
				pressed				= true;
				touchBeginScrollPos	= scrollPos;
				touchBeginPos		= touchPos;
				// Holds the snapped form of the current position; on release a mismatch forces
				// realignment even without a drag, e.g. after an interrupted tween.
				targetScrollPos		= CalAlignedScrollPos (scrollPos);
				scrollDragged		= false;
				// Stops any running tween so the content stays under the finger.
				scrollToAlign		= false;
				
				pressedItem			= GetItemAt (touchPos);
				itemDragged			= false;
				if (pressedItem >= 0) NotifyItemPressed (pressedItem);
				
				if (gesture != null) gesture.ResetGesture (touchBeginPos);
			}
		} else if (Input.GetMouseButton (0)) {
			if (pressed) {
				Vector2 curTouchPos = Utils.MapPoint (Input.mousePosition);
				
				if (scrollable) {
				// Drag scroll.
				Vector2 scroll = scrollH
					? new Vector2 (curTouchPos.x - touchBeginPos.x, 0)
					: new Vector2 (0, curTouchPos.y - touchBeginPos.y);
				
				// Scrolling starts only once the finger moves at least 0.3 along the scroll axis;
				// until then scrollPos is unchanged.
				if (!scrollDragged) { // Scroll drag not begin, check threshold.
					if (Mathf.Abs (scroll.x) >= KScrollDragBeginThreshold || Mathf.Abs (scroll.y) >= KScrollDragBeginThreshold) {
					scrollDragged = true;
					
					// Scroll beyond scrollable bounds then bounce.
					Vector2 beyondScroll = CalBeyondScrollSize (touchBeginScrollPos + scroll);
					if (beyondScroll != Vector2.zero) {
						// Rubber band: only half the overshoot past the range is applied. For
						// example, a vertical maximum of 10 with a drag to 14 gives an overshoot
						// of 4 and a scrollPos of 12.
						scrollPos = touchBeginScrollPos + scroll - beyondScroll * 0.5f;
					} else {
						scrollPos = touchBeginScrollPos + scroll;
					}
					
					NotifyScrollBegin ();
					NotifyLayoutUpdated ();
					}
				} else if (scroll != Vector2.zero) {
					// On drag scroll.
					// Scroll beyond scrollable bounds then bounce.
					Vector2 beyondScroll = CalBeyondScrollSize (touchBeginScrollPos + scroll);
					if (beyondScroll != Vector2.zero) {
						scrollPos = touchBeginScrollPos + scroll - beyondScroll * 0.5f;
					} else {
						scrollPos = touchBeginScrollPos + scroll;
					}
					
					NotifyLayoutUpdated ();
				}	
				}
				
				// Item drag.
				if (pressedItem >= 0 && !itemDragged) {
				// Item drag checks both axes against 0.5, separately from scrolling, so one press
				// can both scroll and start an item drag.
				if (Mathf.Abs (curTouchPos.x - touchBeginPos.x) >= KItemDragBeginThreshold ||
					Mathf.Abs (curTouchPos.y - touchBeginPos.y) >= KItemDragBeginThreshold) {
					// Drag begin threshold arrived.
					itemDragged = true;
					NotifyItemBeginDragged (pressedItem, curTouchPos);
				}
				}
				
				// Records the path so a fling can be measured on release.
				if (gesture != null) gesture.RecordTouchPath (curTouchPos);
			}
		} else if (Input.GetMouseButtonUp (0)) {
			if (pressed) {
				Vector2 curTouchPos = Utils.MapPoint (Input.mousePosition);
				
				if (scrollDragged || targetScrollPos != scrollPos) { // Scroll realignment.
					// Additional scroll on flying gesture.
					Vector2 extraScroll = Vector2.zero;
					if (gesture != null) {
					Vector2 gestureIntense = gesture.GetFlyGestureIntense ();
					// A fling stronger than 20 on the scroll axis adds two cell pitches in its
					// direction before snapping; for example, width 2 and spacing 0.5 add 5.
					if (scrollH && Mathf.Abs (gestureIntense.x) > 20.0f) {
						float offsetUnit = (gridWidth + gridSpacingH) * 2;
						extraScroll = new Vector2 (gestureIntense.x < 0 ? -offsetUnit : offsetUnit, 0);
					} else if (!scrollH && Mathf.Abs (gestureIntense.y) > 20.0f) {
						float offsetUnit = (gridHeight + gridSpacingV) * 2;
						extraScroll = new Vector2 (0, gestureIntense.y < 0 ? -offsetUnit : offsetUnit);
					}
					}
					
					targetScrollPos = CalAlignedScrollPos (scrollPos + extraScroll);
					scrollToAlign = true;
					NotifyScrollToAlign ();
				} else { // Item click.
					// The release position is hit-tested again, so releasing over a different cell
					// clicks that cell, not pressedItem.
					int clickedItem = GetItemAt (curTouchPos);
					if (clickedItem >= 0) NotifyItemClicked (clickedItem);
				}
			}
			
			pressed = false;
		}
		}
		
		// Scroll tween.
		if (scrollToAlign && targetScrollPos != scrollPos) {
			if ((scrollH && Mathf.Abs (targetScrollPos.x - scrollPos.x) > 0.01f) ||
				(!scrollH && Mathf.Abs (targetScrollPos.y - scrollPos.y) > 0.01f)) {
				// Each frame moves a deltaTime*8 fraction of the remaining gap, about 0.13 at 60
				// fps; within 0.01 on the scroll axis it snaps exactly and stops.
				scrollPos = Vector2.Lerp (scrollPos, targetScrollPos, Time.deltaTime * 8);
			} else {
				scrollPos = targetScrollPos;
				scrollToAlign = false;
			}
			NotifyLayoutUpdated ();
		}
		
		// ScrollBar.
		if (scrollBar) {
			float minScrollRange = 0f;
			// The horizontal range is negative because scrolling right moves content left.
			float maxScrollRange = scrollH
				? -(col - vcol) * (gridWidth + gridSpacingH)
				: (row - vrow) * (gridHeight + gridSpacingV);
			
			// Maps the scroll position on the scroll axis from 0 to the range onto the bar's free
			// travel (scrollBarScrollSize minus scrollBarSize), moving the bar from its start; with
			// nothing to scroll (a zero range) the bar stays at its start.
			if (maxScrollRange != 0)
				scrollBarScrollPos = scrollBarStartPos -
					((scrollH ? scrollPos.x : scrollPos.y) - minScrollRange) *
					(scrollBarScrollSize - scrollBarSize) / maxScrollRange;
			// Sent every frame while the bar is enabled, even if nothing moved.
			NotifyScrollBarUpdated ();
		}
	}
	
	// Must be called before all other functions!
	public void Init (int row, int col, float vrow, float vcol, Vector2 gridTL,
		float gridWidth, float gridHeight, float gridSpacingH, float gridSpacingV) {
		this.row = row;
		this.col = col;
		// vrow and vcol are floats, so the view can show part of a cell.
		this.vrow = vrow;
		this.vcol = vcol;
		this.gridTL = gridTL;
		this.gridWidth = gridWidth;
		this.gridHeight = gridHeight;
		this.gridSpacingH = gridSpacingH;
		this.gridSpacingV = gridSpacingV;
		
		// Sets the scroll back to zero, so re-initialising also discards any scrolling.
		Reset ();
	}
	
	public void SetListener (UILayoutListener listener) {
		this.listener = listener;
	}
	
	public void SetScrollVar (bool scrollable, bool scrollH) {
		this.scrollable = scrollable;
		this.scrollH = scrollH;

		// Changing the scroll settings also resets the scroll to its origin.
		Reset ();
	}
	
	public void SetScrollBarVar (bool scrollBar) {
		// The scrolling length of scroll bar reside on the length of the grids without bounds.
		float startPos = scrollH ? gridTL.x : gridTL.y;
		float length = scrollH
			? CalItemSize (vcol, gridWidth, gridSpacingH)
			: CalItemSize (vrow, gridHeight, gridSpacingV);
			
		SetScrollBarVar (scrollBar, startPos, length);
	}
	
	public void SetScrollBarVar (bool scrollBar, float scrollBarStartPos, float scrollBarScrollSize) {
		this.scrollBar = scrollBar;
		this.scrollBarStartPos = scrollBarStartPos;
		this.scrollBarScrollSize = scrollBarScrollSize;
		
		if (scrollBar) {
			scrollBarScrollPos = scrollBarStartPos;
			float viewLength = scrollH
				? CalItemSize (vcol, gridWidth, gridSpacingH)
				: CalItemSize (vrow, gridHeight, gridSpacingV);
			float totalLength = scrollH
				? col * gridWidth + (col - 1) * gridSpacingH
				: row * gridHeight + (row - 1) * gridSpacingV;
			// The thumb is sized by the view's share of the grid; with 10 rows of height 1, no
			// spacing and vrow 4, it fills 0.4 of the track.
			scrollBarSize = scrollBarScrollSize * viewLength / totalLength;
		}
	}
	
	public void EnableTouchAction (bool enable) {
		touchActionEnabled = enable;
	}
	
	public int GetRow () {
		return row;
	}
	
	public int GetCol () {
		return col;
	}
	
	/// <summary>
	/// Returns the world center of cell idx in row-major order; with col 4, idx 6 is row 1, column
	/// 2. This works whether or not the cell is visible.
	/// </summary>
	public Vector2 GetItemPos (int idx) {
		Vector2 originGrid = gridTL + scrollPos + (Vector2) transform.position;
		int y = idx / col;
		int x = idx % col;
		return new Vector2 (
			originGrid.x + x * (gridWidth + gridSpacingH) + gridWidth * 0.5f,
			originGrid.y - y * (gridHeight + gridSpacingV) - gridHeight * 0.5f
		);
	}
	
	public int GetItemIdxAtPos (Vector2 pos) {
		return GetItemAt (pos);
	}
	
	public void Relayout () {
		// Discards the scroll offset and press state, then republishes the positions.
		Reset ();
		
		NotifyLayoutUpdated ();
		NotifyScrollBarUpdated ();
	}
	
	/// <summary>
	/// Cancels the current press without a click and snaps to the nearest aligned position.
	/// </summary>
	public void InvalidateTouch () {
		pressed = false;
		targetScrollPos = CalAlignedScrollPos (scrollPos);
		scrollToAlign = true;
	}
	
	/// <summary>
	/// Sets an absolute, unclamped target given in cells; the horizontal target is negated to match
	/// the sign of the horizontal range.
	/// </summary>
	public void Scroll (int grid) {
		if (scrollH) {
			targetScrollPos = new Vector2 ((gridWidth + gridSpacingH) * -grid, scrollPos.y);
		} else {
			targetScrollPos = new Vector2 (scrollPos.x, (gridHeight + gridSpacingV) * grid);
		}
		
		scrollToAlign = true;
	}
	
	public int GetTargetScrollGrid () {
		if (scrollH) {
			// The inverse of Scroll: the target offset converted back to a whole, unsigned cell
			// count.
			return Mathf.Abs (Mathf.RoundToInt (targetScrollPos.x / (gridWidth + gridSpacingH)));
		} else {
			return Mathf.Abs (Mathf.RoundToInt (targetScrollPos.y / (gridHeight + gridSpacingV)));
		}
	}
	#endregion

	#region Privite Methods
	/// <summary>
	/// Clears only transient state; the geometry, settings and listener are kept.
	/// </summary>
	private void Reset () {
		pressed				= false;
		scrollDragged		= false;
		scrollToAlign		= false;
		
		pressedItem			= -1;
		itemDragged			= false;
		
		scrollPos					= Vector2.zero;
		scrollBarScrollPos			= scrollBarStartPos;
		targetScrollPos				= Vector2.zero;
		touchBeginScrollPos			= Vector2.zero;
		touchBeginPos				= Vector2.zero;
	}

	private void NotifyItemPressed (int item) {
		if (listener != null) listener.OnGridItemPressed (this, item);
	}
	
	private void NotifyItemBeginDragged (int item, Vector2 pos) {
		if (listener != null) listener.OnGridItemBeginDragged (this, item, pos);
	}

	private void NotifyScrollBegin () {
		if (listener != null) listener.OnGridScrollBegin (this);
	}
	
	private void NotifyLayoutUpdated () {
		if (listener != null) {
			Vector2 originGrid = gridTL + scrollPos + (Vector2) transform.position;
			// A new array is built on every call, holding cell centers in the order used by
			// GetItemPos.
			Vector2[] coor = new Vector2[row * col];
			for (int i = 0; i < row; i++) {
			for (int j = 0; j < col; j++) {
			coor[i * col + j].x = originGrid.x + j * (gridWidth + gridSpacingH) + gridWidth * 0.5f;
			coor[i * col + j].y = originGrid.y - i * (gridHeight + gridSpacingV) - gridHeight * 0.5f;
			}
			}
			
			listener.OnGridLayoutUpdated (this, coor);
		}
	}
	
	private void NotifyScrollToAlign () {
		if (listener != null) listener.OnGridScrollToAlign (this);
	}

	private void NotifyItemClicked (int item) {
		if (listener != null) listener.OnGridItemClicked (this, item);
	}
	
	private void NotifyScrollBarUpdated () {
		if (listener != null)
			listener.OnGridScrollBarUpdated (
			this, scrollBar, scrollBarSize, (scrollH ? transform.position.x : transform.position.y) + scrollBarScrollPos);
	}
	
	private int GetItemAt (Vector2 pos) {
		// Converts pos to offsets from the scrolled grid corner, with x growing right and y
		// growing down, then divides by the pitch.
		float itemX = pos.x - scrollPos.x - transform.position.x - gridTL.x;
		float itemY = transform.position.y + gridTL.y - pos.y + scrollPos.y;
		int row = Mathf.FloorToInt (itemY / (gridHeight + gridSpacingV));
		int col = Mathf.FloorToInt (itemX / (gridWidth + gridSpacingH));
		
		if (row >= 0 && row < this.row && col >= 0 && col < this.col) {
			Rect	selRect = new Rect (
				transform.position.x + gridTL.x + scrollPos.x + col * (gridWidth + gridSpacingH),
				transform.position.y + gridTL.y + scrollPos.y - row * (gridHeight + gridSpacingV) - gridHeight,
				gridWidth, gridHeight);
			// Rejects the gaps between cells; with width 2 and spacing 0.5, x offset 4.8 gives
			// column 1, but that cell spans 2.5 to 4.5.
			if (selRect.Contains (pos)) return row * this.col + col;
			else return -1;
		} else {
			return -1;
		}
	}
	
	/// <summary>
	/// Snaps to a whole pitch within range, or to the last page if the view passes scrollableLength
	/// by more than half a pitch. For example, with 10 rows, vrow 4, height 1 and no spacing: 3.4
	/// gives 3, and 5.8 overshoots 9 by 0.8, giving 6.
	/// </summary>
	private Vector2 CalAlignedScrollPos (Vector2 scroll) {
		bool	backToLastIfBeyondHalf = false;
		float	gridNum;
		
		float	scrollableLength = scrollH ?
					CalItemSize (col - 1, gridWidth, gridSpacingH) :
					CalItemSize (row - 1, gridHeight, gridSpacingV);
		float	viewLength = scrollH ?
					CalItemSize (vcol, gridWidth, gridSpacingH) :
					CalItemSize (vrow, gridHeight, gridSpacingV);
		if (scrollH) {
			if (-scroll.x + viewLength > scrollableLength)
				backToLastIfBeyondHalf = (-scroll.x + viewLength - scrollableLength >
						(gridWidth + gridSpacingH) * 0.5f);
			if (backToLastIfBeyondHalf) gridNum = vcol - col;
			else {
				float maxScroll = 0f;
				float minScroll = (vcol - col) * (gridWidth + gridSpacingH);
				gridNum = Mathf.RoundToInt (
				Mathf.Clamp (scroll.x, minScroll, maxScroll) / (gridWidth + gridSpacingH));
			}
		
			return new Vector2 (gridNum * (gridWidth + gridSpacingH), scroll.y);
		} else {
			if (scroll.y + viewLength > scrollableLength)
				backToLastIfBeyondHalf = (scroll.y + viewLength - scrollableLength >
						(gridHeight + gridSpacingV) * 0.5f);
			if (backToLastIfBeyondHalf) gridNum = row - vrow;
			else {
				float minScroll = 0f;
				float maxScroll = (row - vrow) * (gridHeight + gridSpacingV);
				gridNum = Mathf.RoundToInt (
				Mathf.Clamp (scroll.y, minScroll, maxScroll) / (gridHeight + gridSpacingV));
			}
					
			return new Vector2 (scroll.x, gridNum * (gridHeight + gridSpacingV));
		}
	}
	
	/// <summary>
	/// Returns the signed amount past the scroll range, or zero inside it; horizontally the range
	/// runs from 0 down to a negative limit.
	/// </summary>
	private Vector2 CalBeyondScrollSize (Vector2 scroll) {
		if (scrollH) {
			float minScroll = 0f;
			float maxScroll = -(col - vcol) * (gridWidth + gridSpacingH);
			
			if (scroll.x < maxScroll) return new Vector2 (scroll.x - maxScroll, 0f);
			else if (scroll.x > minScroll) return new Vector2 (scroll.x - minScroll, 0f);
			else return Vector2.zero;
		} else {
			float minScroll = 0f;
			float maxScroll = (row - vrow) * (gridHeight + gridSpacingV);
			
			if (scroll.y < minScroll) return new Vector2 (0f, scroll.y - minScroll);
			else if (scroll.y > maxScroll) return new Vector2 (0f, scroll.y - maxScroll);
			else return Vector2.zero;
		}
	}
	
	/// <summary>
	/// Length of number cells with spacing between whole cells, plus a fraction of a pitch; 2.5
	/// cells of width 2 and spacing 0.5 give 4 + 0.5 + 1.25 = 5.75.
	/// </summary>
	private float CalItemSize (float number, float itemLength, float itemSpacing) {
		float integerNum = Mathf.Floor (number);
		float floatNum = number - integerNum;
		return integerNum * itemLength + (integerNum - 1) * itemSpacing +
			floatNum * (itemLength + itemSpacing);
	}
	#endregion

	// UIListener reference for notification.
	private UILayoutListener	listener;
	
	// Constant component variables.
	private int		row;
	private int		col;
	private float	vrow;
	private float	vcol;
	/// <summary>
	/// Top-left corner of the grid, relative to the transform.
	/// </summary>
	private Vector2	gridTL;
	private float	gridWidth;
	private float	gridHeight;
	private float	gridSpacingH;
	private float	gridSpacingV;
	
	// Scroll variables.
	private bool	scrollable;
	private bool	scrollH;

	// ScrollBar variables
	private bool	scrollBar;
	/// <summary>
	/// The track start and track length are measured along the scroll axis, relative to the
	/// transform.
	/// </summary>
	private float	scrollBarStartPos;
	private float	scrollBarScrollSize;
	/// <summary>
	/// The thumb's leading end; the gizmo draws the thumb from here down by scrollBarSize.
	/// </summary>
	private float	scrollBarScrollPos;
	private float	scrollBarSize;

	// Transient state variables.
	// Scroll variables.
	private bool	pressed;
	private bool	scrollDragged;
	private bool	scrollToAlign;
	
	// Item pressed information.
	private int		pressedItem;
	private bool	itemDragged;
	
	/// <summary>
	/// Horizontal scrolling runs from 0 to -(col - vcol) pitches; vertical scrolling runs from 0 to
	/// (row - vrow) pitches.
	/// </summary>
	private Vector2	scrollPos;
	private Vector2	touchBeginScrollPos;
	private Vector2	targetScrollPos;
	private Vector2	touchBeginPos;
	
	// Gesture
	private TouchGestureDetector gesture;
	
	// Constant value.
	private float	KScrollDragBeginThreshold = 0.3f;
	/// <summary>
	/// Both thresholds are in the mapped touch units.
	/// </summary>
	private float	KItemDragBeginThreshold = 0.5f;
	
	// Value variable.
	private bool	touchActionEnabled = true;
}
