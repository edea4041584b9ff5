using UnityEngine;

public class EmitModle : MonoBehaviour {
	public GameObject fastparticle;
	float delay = .1f;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		// Spawns a child particle about every 0.2 s, since delay holds the last spawn time.
		if(Time.time - .1f > delay)
		{
			GameObject temp = (GameObject)Instantiate(fastparticle,transform.position,transform.rotation);
			temp.transform.parent = transform;
			delay = Time.time ;
		}
	}
}
