using UnityEngine;

public class EmitModle : MonoBehaviour {
	public GameObject fastparticle;
	float lastSpawnTime = .1f;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		// Spawns a child particle about every 0.2 s, since lastSpawnTime holds the last spawn time.
		if(Time.time - .1f > lastSpawnTime)
		{
			GameObject copy = (GameObject)Instantiate(fastparticle,transform.position,transform.rotation);
			copy.transform.parent = transform;
			lastSpawnTime = Time.time ;
		}
	}
}
