/*
 * Rises at 15 units per second with random jitter while particle size grows from 0 to 3 over the
 * first second. Once a random 1 to 1.5 s has passed, it spawns the burst prefab, stops emitting
 * and removes only this script.
 */
using UnityEngine;

public class FireWorks : MonoBehaviour {

	public GameObject particle;
	float startTime;
	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	void FixedUpdate () {
		transform.Translate(Vector3.up * Time.deltaTime * 15 + Random.insideUnitSphere * Random.Range(0,2),Space.World);
		GetComponent<ParticleEmitter>().minSize = Mathf.Lerp(0,3,Time.time - startTime);
		GetComponent<ParticleEmitter>().maxSize = Mathf.Lerp(0,3,Time.time - startTime);
		if(Time.time - Random.Range(1.0f,1.5f) >startTime)
		{
			Instantiate(particle,transform.position,Quaternion.identity);
			GetComponent<ParticleEmitter>().emit = false;
			Destroy(this);
		}
	}
}
