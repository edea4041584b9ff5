/*
 * Turns this object about z toward the Player rigidbody's velocity and eases in at deltaTime*5.
 * Vector3.Angle is unsigned (0 to 180), so the angle is negated for downward velocity.
 */
using UnityEngine;

public class RotatetoVelocity : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		float angle = Vector3.Angle(GameObject.FindWithTag("Player").GetComponent<Rigidbody>().velocity,Vector3.right);
		if(GameObject.FindWithTag("Player").GetComponent<Rigidbody>().velocity.y < Vector3.right.y)
			angle = -angle;

		Quaternion targetRotation = Quaternion.AngleAxis(angle,Vector3.forward);
		transform.rotation = Quaternion.Lerp(transform.rotation,targetRotation,Time.deltaTime * 5);
	
	}
}
