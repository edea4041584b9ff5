using UnityEngine;

public class MyEmit : MonoBehaviour {

	public GameObject particle;
	public float time;
	float timeTime = 0;
	void Update () {
		// Spawns at most once per time seconds; the parented copy takes this rotation, overriding
		// the 270 degree z.
		if(timeTime + time < Time.time)
		{
			timeTime = Time.time;
			GameObject temp = (GameObject)Instantiate (particle,transform.position,Quaternion.Euler(new Vector3(0,0,270)));
			temp.transform.parent = transform;
			temp.transform.rotation = transform.rotation;
		}
	}
}
