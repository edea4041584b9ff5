/*
 * Turns button renderers into touch areas. Start projects the left, right and jump bounds through
 * GUICamera into screen rectangles in virtualKey[0], [1] and [3], so the list needs at least four
 * entries, and then hides the left and right buttons. Each VirtualKey tests Input.touches against
 * keyArea and stores the matching finger and position for ReturnPosition.
 */
using UnityEngine;
using System.Collections.Generic;
public class VirtualKeys : MonoBehaviour {
	
	public Renderer leftButton;
	public Renderer rightButton;
	public Renderer attackButton;
	public Renderer jumpButton;
	
	
	public Camera GUICamera;
	
	

	public List<VirtualKey> virtualKey = new List<VirtualKey>();

	Vector3 jumpAreaMargin = new Vector3(1.5f,0,0);
	void Start () 
	{
		Vector3 lowerCorner = GUICamera.WorldToScreenPoint(leftButton.bounds.center - (leftButton.bounds.extents));
		Vector3 upperCorner = GUICamera.WorldToScreenPoint(leftButton.bounds.center + (leftButton.bounds.extents));
		// Flips y to a top-left origin: corners at (100,50) and (180,130) on an 800-high screen
		// give Rect(100,670,80,80). The touch tests flip y the same way.
		virtualKey[0].keyArea = new Rect(lowerCorner.x,(Screen.height - upperCorner.y),upperCorner.x - lowerCorner.x,upperCorner.y - lowerCorner.y);
		
		
		lowerCorner = GUICamera.WorldToScreenPoint( rightButton.bounds.center - (rightButton.bounds.extents));
		upperCorner = GUICamera.WorldToScreenPoint( rightButton.bounds.center + (rightButton.bounds.extents));
		virtualKey[1].keyArea = new Rect(lowerCorner.x,Screen.height - upperCorner.y,upperCorner.x - lowerCorner.x,upperCorner.y - lowerCorner.y);
		
		// The margin widens the jump area by 1.5 world units on each side along x.
		lowerCorner = GUICamera.WorldToScreenPoint(jumpButton.bounds.center - (jumpButton.bounds.extents) - jumpAreaMargin);
		upperCorner = GUICamera.WorldToScreenPoint(jumpButton.bounds.center + (jumpButton.bounds.extents) + jumpAreaMargin);
		virtualKey[3].keyArea = new Rect(lowerCorner.x,Screen.height - upperCorner.y,upperCorner.x - lowerCorner.x,upperCorner.y - lowerCorner.y);
		
		
		
		
		leftButton.gameObject.SetActiveRecursively(false);
		rightButton.gameObject.SetActiveRecursively(false);
			}
	


}


[System.Serializable]
public class VirtualKey
{
	
	public Rect keyArea ;
	public int fingerID = -1;
	public Vector2 touchPosition = Vector2.zero;
	
	public void Reset()
	{
		fingerID = -1;
	}
	
	public void LatchedFinger(int fingerId)
	{
	}
	
	
	
	
	public bool GetButtonDown()
	{
		Touch[] touches = Input.touches;
		foreach(Touch touch in touches)
		{
			if(touch.phase == TouchPhase.Began)
			{
				if(keyArea.Contains(new Vector2(touch.position.x,Screen.height - touch.position.y)))
				{
					fingerID = touch.fingerId;
					touchPosition = touch.position;
					return true;
				}
			}
			
		}
		return false;
	}
	
	/// <summary>
	/// Accepts a touch in any phase, Began and Ended included, and stops at the first touch inside
	/// the area.
	/// </summary>
	public bool GetButton()
	{

		Touch[] touches = Input.touches;
		foreach(Touch touch in touches)
		{
			{
				if(keyArea.Contains(new Vector2(touch.position.x,Screen.height - touch.position.y)))
				{
					fingerID = touch.fingerId;
					touchPosition = touch.position;
					return true;
				}
			}
			
		}
		return false;
	}
	
	public bool GetButtonUp()
	{
		Touch[] touches = Input.touches;
		foreach(Touch touch in touches)
		{
			if(touch.phase == TouchPhase.Ended)
			{
				if(keyArea.Contains(new Vector2(touch.position.x,Screen.height - touch.position.y)))
				{
					fingerID = touch.fingerId;
					touchPosition = touch.position;
					return true;
				}
			}
			
		}
		return false;
	}
	
	public Vector2 ReturnPosition()
	{
		return touchPosition;
	}
}
