/*
 * Stops every listed emitter 0.5 s after spawn so that live particles can fade, and destroys the
 * object at 1.5 s.
 */
using UnityEngine;

public class MonsterDead : MonoBehaviour {

	public ParticleEmitter[] paritcleEmitters;
	// Use this for initialization
	void Start () {
		Invoke("StopEmit",0.5f);
		Invoke("Dead",1.5f);
	}
	
	void StopEmit(){
		foreach (ParticleEmitter pe in paritcleEmitters) {
			pe.emit = false;
		}
	}
	
	void Dead(){
		Destroy (gameObject);
	}
}
