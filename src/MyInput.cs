/*
 * Reduces pointer input to one static state and position per frame, so any script can poll
 * GetButtonDown, GetButton, GetButtonUp and GetButtonPosition without holding a reference. Start
 * chooses the mouse on Windows and macOS editors and players, and touch on other platforms. Update
 * then overwrites the state every frame.
 */
using UnityEngine;

public class MyInput : MonoBehaviour {

	public enum InputState{
		NoChange=0,GetButtonDown_m=1,GetButton_m=2,GetButtonUp_m=3,
	};
	//use myInput to shield the Null pointer reference or destroyObject exception during the sceneChange 
	public static InputState myInput = InputState.NoChange;
	int fingerId;
	bool useTouch = false;
	private static Vector2 touchPos;
	void Start()
	{
		if(Application.platform == RuntimePlatform.WindowsEditor||
			Application.platform ==RuntimePlatform.WindowsPlayer||
			Application.platform ==RuntimePlatform.WindowsWebPlayer || 
			Application.platform ==RuntimePlatform.OSXEditor ||
		    Application.platform ==RuntimePlatform.OSXPlayer)
		{
			useTouch = false;
		}
		else 
			useTouch = true;
	}
	
	void Update()
	{
		if(useTouch)
		{
			if (Input.touchCount > 0)
			{
				// Only the last touch in the list is read. Moved and Stationary phases both count
				// as held.
				touchPos = Input.GetTouch(Input.touchCount - 1).position;
				switch(Input.GetTouch(Input.touchCount - 1).phase)
				{
				case TouchPhase.Began:
					myInput = InputState.GetButtonDown_m;
					break;
				case TouchPhase.Ended:
					myInput = InputState.GetButtonUp_m;
					break;
				default:
					myInput = InputState.GetButton_m;
					break;
				}
			}
	//cant use "if(Input.GetTouch((Input.touchCount - 1)) ==null)"  to shield "0 Touch input"  the Input.GetTouch.fingerId can't be compare 	
			else 
			{
				myInput = InputState.NoChange;
			}
		}
		else 
		{
			touchPos = Input.mousePosition;
			// Down is tested before held because GetButton is also true on the press frame. This
			// ordering makes the first frame report Down.
			if (Input.GetButtonDown ("Fire1"))
			{
				myInput = InputState.GetButtonDown_m;
			}
			else if (Input.GetButton ("Fire1"))
			{
				myInput = InputState.GetButton_m;
			}
			else if (Input.GetButtonUp ("Fire1")) 
			{
				myInput = InputState.GetButtonUp_m;
			}
			else 
			{
				myInput = InputState.NoChange;
			}

		}
	}
	public static bool GetButtonDown()
	{
		if(myInput == InputState.GetButtonDown_m)
			return true;
		return false;
	}
	public static bool GetButtonUp()
	{
		if(myInput == InputState.GetButtonUp_m)
			return true;
		return false;
	}
	public static bool GetButton()
	{
		if(myInput == InputState.GetButton_m)
			return true;
		return false;
	}
	public static Vector2 GetButtonPosition()
	{
		return touchPos;
	}
}
