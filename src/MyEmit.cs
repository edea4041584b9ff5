/*
 * Whenever more than `time` seconds have passed, adds a child copy of the prefab.
 */
using UnityEngine;

public class MyEmit : MonoBehaviour {

	public GameObject particle;
	public float time;
	float lastSpawnTime = 0;
	void Update () {
		if(lastSpawnTime + time < Time.time)
		{
			lastSpawnTime = Time.time;
			GameObject copy = (GameObject)Instantiate (particle,transform.position,Quaternion.Euler(new Vector3(0,0,270)));
			copy.transform.parent = transform;
			// This overrides the rotation given at spawn, so the copy matches this object's
			// rotation.
			copy.transform.rotation = transform.rotation;
		}
	}
}
