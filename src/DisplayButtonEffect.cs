/*
 * Moves an on-screen button graphic toward the touch on virtual key 0, or on key 1 if key 0 is not
 * held, and eases it back to its local origin when neither key is held. The key list comes from
 * the Player-tagged object's VirtualKeys and is read once in Start.
 */
using UnityEngine;

public class DisplayButtonEffect : MonoBehaviour {
	
	public Camera selfCamera;
	public Transform button;
	public float limit;
	public Texture[] jump;
	public Material mat;

	VirtualKeys virtualKeys;
	// Use this for initialization
	void Start () {
			virtualKeys = GameObject.FindWithTag("Player").GetComponent<Player>().virtualKeys;
	}
	
	// Update is called once per frame
	void Update () {
		if(virtualKeys.virtualKey[0].GetButton())
		{
			Vector3 pos = Vector3.zero;
			// The touch is placed 18 units in front of the camera. After easing toward it, the
			// local offset is clamped, so with limit 2 a local x of 3.5 becomes 2, and y and z are
			// forced to 0.
			pos = selfCamera.ScreenToWorldPoint(new Vector3 (virtualKeys.virtualKey[0].ReturnPosition().x,virtualKeys.virtualKey[0].ReturnPosition().y,18));
			button.position = Vector3.Lerp(button.position,pos,Time.deltaTime * 10);
			pos = button.localPosition;
			pos.x= Mathf.Clamp(pos.x,-limit,limit);
			pos.y = 0;
			pos.z = 0;
			button.localPosition = pos;
		}
		else if(virtualKeys.virtualKey[1].GetButton())
		{
			Vector3 pos = Vector3.zero;
			pos = selfCamera.ScreenToWorldPoint(new Vector3 (virtualKeys.virtualKey[1].ReturnPosition().x,virtualKeys.virtualKey[1].ReturnPosition().y,18));
			button.position = Vector3.Lerp(button.position,pos,Time.deltaTime * 10);
			pos = button.localPosition;
			pos.x= Mathf.Clamp(pos.x,-limit,limit);
			pos.y = 0;
			pos.z = 0;
			button.localPosition = pos;
		}
		else 
		{
			button.localPosition = Vector3.Lerp(button.localPosition,Vector3.zero,Time.deltaTime * 10);
		}
	
	}
}
